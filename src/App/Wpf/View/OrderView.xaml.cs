/*
 * Binds the order screen to its view model while the control is active: the view model becomes the
 * DataContext, four buttons run commands for opening the cancel-cause screen, adding or removing
 * transfer time and confirming the order, and the order number text box is bound both ways.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.ViewModel;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.View {
    /// <summary>
    /// Логика взаимодействия для OrderView.xaml
    /// </summary>
    public partial class OrderView : UserControl, IViewFor<OrderViewModel> {
        public OrderViewModel ViewModel { get; set; }

        object IViewFor.ViewModel {
            get => ViewModel;
            set => ViewModel = (OrderViewModel) value;
        }

        public OrderView() {
            InitializeComponent();
            // Each binding is registered with d, so all of them are disposed together when the
            // view deactivates and are created again on the next activation.
            this.WhenActivated(d => {
                this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.NavigateToCauseCancelCommand, v => v.CancelButton)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.AddTimeTransferCommand, v => v.AddTimeTransfer)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.RemoveTimeTransferCommand, v => v.RemoveTimeTransfer)
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.ConfirmOrderCommand, v => v.ConfirmButton).DisposeWith(d);



                this.Bind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text)
                    .DisposeWith(d);
            });
        }
    }
}
