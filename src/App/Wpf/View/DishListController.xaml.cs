/*
 * Shows a list of order dishes in a fixed number of rows and drives a show-more button panel and
 * status colours from dependency properties. Assigning DishList computes three values from the
 * item count, CountVisibilityElements and HeightElement: the full list height, the visible height
 * and the number of hidden rows. The hidden count then controls ButtonPanel. OrderStatus sets the
 * background and foreground brushes. HeightElement and CountVisibilityElements are read when
 * DishList is assigned, so they need to be set before it for the heights to use them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Model;
using Plugin.Extension.Log;

namespace CancelPlugin.App.Wpf.View {
    /// <summary>
    /// Логика взаимодействия для DishListController.xaml
    /// </summary>
    public partial class DishListController : UserControl {
        public static readonly DependencyProperty DishListProperty = DependencyProperty.Register("DishList",
            typeof(ObservableCollection<OrderDishDto>), typeof(DishListController),
            new PropertyMetadata(null,
                (o, args) => {
                    // The heights are computed only when a new non-null collection is assigned. No
                    // CollectionChanged handler is attached, so items added to the same collection
                    // later do not rerun this. A null assignment leaves the earlier heights in
                    // place.
                    if (o is DishListController controller && args.NewValue != null) {
                        controller.DishList = (ObservableCollection<OrderDishDto>) args.NewValue;
                        // For example, 5 dishes at HeightElement 10 give a MaxHeightList of 50.
                        controller.MaxHeightList = controller.DishList.Count * controller.HeightElement;

                        // The visible height is capped at CountVisibilityElements rows. With 5
                        // dishes, 3 visible rows and height 10 it is 30. With 2 dishes it is 20.
                        controller.ActualHeightList = controller.DishList.Count > controller.CountVisibilityElements
                            ? controller.CountVisibilityElements * controller.HeightElement
                            : controller.DishList.Count * controller.HeightElement;

                        // With 5 dishes and 3 visible rows, 2 rows are hidden. With 3 or fewer
                        // dishes the value is 0.
                        controller.CountHideElements = controller.DishList.Count <= controller.CountVisibilityElements
                            ? 0
                            : controller.DishList.Count - controller.CountVisibilityElements;

                        // This is set here as well as in the CountHideElements callback, because
                        // that callback does not run when the hidden count stays the same.
                        controller.ButtonPanel.Visibility = controller.CountHideElements==0?Visibility.Collapsed:Visibility.Visible;

                    }
                }));

        public DishListController() {
            // This is logged every time a control instance is constructed.
            PluginContext.Logger.Information("Rebuild dish list");
            InitializeComponent();
            // Each flip button hides itself and shows the other, so only one of them is visible at
            // a time. This handler changes nothing else.
            ButtonFlipDown.Click += (sender, args) => {
                ButtonFlipUp.Visibility = Visibility.Visible;
                ButtonFlipDown.Visibility = Visibility.Collapsed;
                
            };
            ButtonFlipUp.Click += (sender, args) => {
                ButtonFlipUp.Visibility = Visibility.Collapsed;
                ButtonFlipDown.Visibility = Visibility.Visible;
            };
        }

        public ObservableCollection<OrderDishDto> DishList {
            get => (ObservableCollection<OrderDishDto>) GetValue(DishListProperty);
            set => SetValue(DishListProperty, value);
        }


        public static readonly DependencyProperty HeightElementProperty = DependencyProperty.Register(
            "HeightElement", typeof(double), typeof(DishListController),
            new PropertyMetadata(10D, (o, args) => {
                if (o is DishListController controller) {
                    controller.HeightElement = (double) args.NewValue;
                }
            })
        );

        public double HeightElement {
            get => (double) GetValue(HeightElementProperty);
            set => SetValue(HeightElementProperty, value);
        }

        public static readonly DependencyProperty CountVisibilityElementsProperty = DependencyProperty.Register(
            "CountVisibilityElements", typeof(int), typeof(DishListController),
            new PropertyMetadata(3, (o, args) => {
                if (o is DishListController controller) {
                    controller.CountVisibilityElements = (int) args.NewValue;
                    // The visible height is recomputed as min(visible rows, dish count) times the
                    // row height. A null DishList counts as 0 dishes. For example, 6 visible rows
                    // with 5 dishes at height 10 gives 50.
                    controller.ActualHeightList = System.Math.Min(controller.CountVisibilityElements, controller.DishList?.Count ?? 0) * controller.HeightElement;
                }
            })
        );

        public int CountVisibilityElements {
            get => (int) GetValue(CountVisibilityElementsProperty);
            set => SetValue(CountVisibilityElementsProperty,value);
        }

        public static readonly DependencyProperty ActualHeightListProperty = DependencyProperty.Register(
            "ActualHeightList", typeof(double), typeof(DishListController),
            new PropertyMetadata(0D, (o, args) => {
                if (o is DishListController controller) {
                    controller.ActualHeightList = (double) args.NewValue;
                }
            }));

        public double ActualHeightList {
            get => (double) GetValue(ActualHeightListProperty);
            set => SetValue(ActualHeightListProperty, value);
        }

        
        public static readonly DependencyProperty MaxHeightListProperty = DependencyProperty.Register(
            "MaxHeightList", typeof(double), typeof(DishListController),
            new PropertyMetadata(0D, (o, args) => {
                if (o is DishListController controller) {
                    controller.MaxHeightList = (double) args.NewValue;
                }
            }));

        public double MaxHeightList {
            get => (double) GetValue(MaxHeightListProperty);
            set => SetValue(MaxHeightListProperty, value);
        }
        
                
        public static readonly DependencyProperty CountHideElementsProperty = DependencyProperty.Register(
            "CountHideElements", typeof(int), typeof(DishListController),
            new PropertyMetadata(0, (o, args) => {
                if (o is DishListController controller) {
                    controller.CountHideElements = (int) args.NewValue;
                    // The button panel is collapsed when no rows are hidden and shown otherwise.
                    controller.ButtonPanel.Visibility = (int) args.NewValue==0?Visibility.Collapsed:Visibility.Visible;
                }
            }));

        public int CountHideElements {
            get => (int) GetValue(CountHideElementsProperty);
            set => SetValue(CountHideElementsProperty, value);
        }


        public static readonly DependencyProperty OrderStatusProperty = DependencyProperty.Register(
            "OrderStatus", typeof(DeliveryOrderStatus), typeof(DishListController),
            new PropertyMetadata(DeliveryOrderStatus.New, (o, args) => {
                if (o is DishListController controller) {
                    var status = (DeliveryOrderStatus) args.NewValue;
                    if (status == DeliveryOrderStatus.New) {
                        controller.Background = ColorBrush.White;
                        controller.Foreground = ColorBrush.Black;
                    }

                    if (status == DeliveryOrderStatus.Pending) {
                        controller.Background = ColorBrush.Orange;
                        controller.Foreground = ColorBrush.White;
                    }

                    if (status == DeliveryOrderStatus.Overdue) {
                        controller.Background = ColorBrush.Red;
                        controller.Foreground = ColorBrush.White;
                    }
                }
            })
        );

        public DeliveryOrderStatus OrderStatus {
            get => (DeliveryOrderStatus) GetValue(OrderStatusProperty);
            set => SetValue(OrderStatusProperty, value);
        }
    }
}
