/*
 * Provides a settings window that builds its own view model from the passed view manager and binds
 * it as DataContext while the window is active. It also forwards left-button clicks on the named
 * text boxes to the view model, split by field type.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CancelPlugin.App.Wpf.ViewModel;
using Resto.Front.Api.UI;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View {
    /// <summary>
    /// Логика взаимодействия для WidgetSettingsView.xaml
    /// </summary>
    public partial class WidgetSettingsView : Window, IViewFor<WidgetSettingsViewModel> {
        /// <summary>
        /// The view model is assigned once in the constructor. Outside code can replace it only
        /// through the IViewFor interfaces.
        /// </summary>
        public WidgetSettingsViewModel ViewModel { get; private set; }

        object IViewFor.ViewModel {
            get => ViewModel;
            // A value of any other type throws InvalidCastException.
            set => ViewModel = (WidgetSettingsViewModel) value;
        }

        WidgetSettingsViewModel IViewFor<WidgetSettingsViewModel>.ViewModel {
            get { return ViewModel; }
            set { ViewModel = value; }
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
            typeof(WidgetSettingsViewModel),
            typeof(WidgetSettingsView),
            new PropertyMetadata(null));

        public WidgetSettingsView(IViewManager viewManager) {
            InitializeComponent();

            // The view model is created before activation, so the first binding pass already has a
            // value.
            ViewModel = new WidgetSettingsViewModel(viewManager);

            this.WhenActivated(dispose => {
                // DataContext follows every later ViewModel change. The subscription is disposed
                // when the window is deactivated.
                this.WhenAnyValue(x => x.ViewModel).BindTo(this, x=> x.DataContext).DisposeWith(dispose);
            });


            // The final argument true is needed because TextBox marks MouseLeftButtonDown as
            // handled itself. Without it these handlers would not run.
            MinutesToChangeStatus.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent),  true) ;
            YandexSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent),true);
            DeliveryClubSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent),true);
            OwnDeliverySourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent),true);
            OtherSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent),true);
            StepTimeTransferDelivery.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent),true);
            StepTimeTransferPreorder.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent),true);
            
            
        }

        private void StringInputEvent(object sender, MouseButtonEventArgs e) {
            if (sender is TextBox source) {
                // The control's x:Name is what tells the view model which source field was
                // clicked, so renaming a text box in XAML changes the value passed here.
                ViewModel.InsertDeliverySource(source.Name);
            }
        }
        
        private void NumbInputEvent(object sender, MouseButtonEventArgs e) {
            if (sender is TextBox source) {
                // The numeric fields pass their x:Name in the same way, so the names must stay
                // consistent with what InsertMinutes receives.
                ViewModel.InsertMinutes(source.Name);
                    
            }
        }
    }
}
