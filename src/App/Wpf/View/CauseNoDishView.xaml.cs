/*
 * Connects the no-dish cause screen's controls to its view model through ReactiveUI bindings that
 * live only while the control is activated: the view model becomes the DataContext, two buttons
 * run its back-navigation and cancel-order commands, and the order number text box is bound both
 * ways.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View {
    /// <summary>
    /// Логика взаимодействия для CauseNoDishView.xaml
    /// </summary>
    public partial class CauseNoDishView : UserControl, IViewFor<CauseNoDishViewModel> {
        public CauseNoDishViewModel ViewModel { get; set; }

        object IViewFor.ViewModel {
            get => ViewModel;
            // Assigning an object of another type through the non-generic interface throws
            // InvalidCastException.
            set => ViewModel = (CauseNoDishViewModel) value;
        }

        public CauseNoDishView() {
            InitializeComponent();
            this.WhenActivated(disposable => {
                this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(disposable);

                this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.ButtonBackNavigate).DisposeWith(disposable);

                this.Bind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text).DisposeWith(disposable);

                this.BindCommand(ViewModel, vm => vm.CancelOrderCommand, v => v.ButtonCancelOrder).DisposeWith(disposable);
            });
        }
    }
}
