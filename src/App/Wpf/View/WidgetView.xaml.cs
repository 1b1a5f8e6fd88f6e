/*
 * Hosts the widget window and keeps its side pane in step with a view model created in the
 * constructor. While the window is active, ReactiveUI pushes each ViewModel value into DataContext
 * and ties WidgetIsVisibility to the pane's open state in both directions. Both bindings end when
 * the window deactivates.
 */
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;

namespace CancelPlugin.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для WidgetView.xaml
    /// </summary>
    public partial class WidgetView : Window, IViewFor<WidgetViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(WidgetViewModel), typeof(WidgetView), new PropertyMetadata(null));

        public WidgetViewModel ViewModel { get; private set; }

        WidgetViewModel IViewFor<WidgetViewModel>.ViewModel
        {
            get => ViewModel;
            set => ViewModel = value;
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not a WidgetViewModel fails the cast and throws
            // InvalidCastException; null passes through.
            set => ViewModel = (WidgetViewModel)value;
        }

        public WidgetView()
        {
            InitializeComponent();
            ViewModel = new WidgetViewModel(null);

            this.WhenActivated(d => {
                this.WhenAnyValue(x => x.ViewModel)
                    .BindTo(this, x => x.DataContext).DisposeWith(d);

                this.Bind(this.ViewModel,
                        vm => vm.WidgetIsVisibility,
                        v => v.WidgetPanel.IsPaneOpen)
                    .DisposeWith(d);
            });
        }
    }
}
