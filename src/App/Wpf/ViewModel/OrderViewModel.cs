/*
 * An order-details screen mirrors an IOrderModel into bindable properties whenever Model changes.
 * It also swaps in a new Model when RxOrderHelper.UpdateOrderModel emits an order with the same
 * id. The user can shift the delivery time in steps of StepTimeTransfer, open the cancel-cause
 * screen, or confirm. Confirming with no shift publishes the order id on ConfirmOrder. A non-zero
 * shift instead goes out through CancelOrder, with a cause found by name and the shifted delivery
 * time as JSON. A shared subject keeps the remove-time command enabled only while the shift is
 * non-zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class OrderViewModel : ReactiveObject, IRoutableViewModel
    {
        [Reactive]
        public IOrderModel Model { get; set; }
        [Reactive]
        public DeliveryOrderStatus Status { get; set; }
        [Reactive]
        public decimal OrderSum { get; set; }
        [Reactive]
        public string PaymentStatus { get; set; }
        [Reactive]
        public string DeliveryType { get; set; }
        [Reactive]
        public string DeliverySource { get; set; }
        [Reactive]
        public DateTime CreateTimeOrder { get; set; }
        [Reactive]
        public string DeliveryZone { get; set; }
        [Reactive]
        public string Comment { get; set; }
        [Reactive]
        public int OrderNumber { get; set; }
        [Reactive]
        public TimeSpan Duration { get; set; }
        [Reactive]
        public int StepTimeTransfer { get; set; }
        
        [Reactive]
        public Guid OrderId { get; set; }

        [Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }
        public ICommand NavigateToCauseCancelCommand => _navigateToCauseCancelCommand;
        
        [Reactive]
        public TimeSpan TimeTransfer { get; set; }
        
        public ICommand AddTimeTransferCommand => _addTimeTransfer;

        public ICommand RemoveTimeTransferCommand => _removeTimeTransfer;

        public ICommand ConfirmOrderCommand => _confirmOrder;
        
        [Reactive]
        public DateTime ExpectedDeliverTime { get; set; }

        public string UrlPathSegment { get; private set; }
        public IScreen HostScreen { get; }
        
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        
        /// <summary>
        /// Three places push to this subject: add pushes true, remove pushes false when the shift
        /// reaches zero, and each model sync pushes whether the model's shift is non-zero.
        /// </summary>
        private readonly ISubject<bool> CanExecute = new Subject<bool>();

        /// <summary>
        /// The double parameter is a height supplied by the view and handed on to the next view
        /// model.
        /// </summary>
        private ReactiveCommand<double, IRoutableViewModel> _navigateToCauseCancelCommand;

        private ReactiveCommand<Unit, Unit> _addTimeTransfer;

        private ReactiveCommand<Unit, Unit> _removeTimeTransfer;

        private ReactiveCommand<double, Unit> _confirmOrder;
        
        public OrderViewModel(IScreen screen, IOrderModel order)
        {
            Model = order;
            HostScreen = screen;
            Initialize();
        }

        private void Initialize()
        {
            // The order id goes out on NavigateOrder before the router moves to the cause screen.
            _navigateToCauseCancelCommand = ReactiveCommand.CreateFromObservable((double height) =>
            {
                RxOrderHelper.NavigateOrder.OnNext(Model.OrderId);
                return HostScreen.Router.Navigate.Execute(new CauseCancelViewModel(HostScreen, Model, height));
            });
            
            // Any added step makes removal possible again, so the subject is set to true without
            // checking the result.
            _addTimeTransfer = ReactiveCommand.Create(() =>
            {
                TimeTransfer = TimeTransfer.ChangeTimeTransfer(StepTimeTransfer);
                CanExecute.OnNext(true);
            });

            // Removal disables itself only when the result is exactly TimeSpan.Zero. A value that
            // steps past zero keeps it enabled.
            _removeTimeTransfer = ReactiveCommand.Create(() =>
            {
                TimeTransfer = TimeTransfer.ChangeTimeTransfer(-StepTimeTransfer);
                if (TimeTransfer == TimeSpan.Zero)
                    CanExecute.OnNext(false);
            }, CanExecute);

            // With no shift this is a plain confirmation. With a shift it is sent as a cancel
            // carrying the new time. For example, 18:00 expected plus a 0:30 shift serializes
            // ExpectedDeliverTime as 18:30.
            _confirmOrder = ReactiveCommand.Create<double>((double height) =>
            {
                if (TimeTransfer == TimeSpan.Zero)
                {
                    RxOrderHelper.ConfirmOrder.OnNext(OrderId);
                }
                else
                {
                    // The cause is looked up by a fixed name, and its IsVirtual flag decides
                    // whether the comment gets a text prefix.
                    var cause = PluginContext.OrderService.GetCancelCause("Перенос времени доставки");
                    RxOrderHelper.CancelOrder.OnNext(new CancelCauseSub
                    {
                        CauseId = cause.Id,
                        HeightControl = height,
                        OrderId = OrderId,
                        Screen = HostScreen,
                        Comment = cause.IsVirtual
                            ? "Перенос " + JsonConvert.SerializeObject(new {ExpectedDeliverTime = ExpectedDeliverTime.Add(TimeTransfer)})
                            : JsonConvert.SerializeObject(new {ExpectedDeliverTime = ExpectedDeliverTime.Add(TimeTransfer)})
                    });
                }
            });
            
            // This runs once for the model set in the constructor and again whenever Model is
            // replaced, including from the update stream below.
            this.WhenAnyValue(x => x.Model)
                .Where(q => q != null)
                .Subscribe(model =>
                {
                    Comment = model.Comment;
                    CreateTimeOrder = model.CreateTimeOrder;
                    DeliverySource = model.DeliverySource;
                    DeliveryType = model.DeliveryType;
                    DeliveryZone = model.DeliveryZone;
                    DishList = model.DishList;
                    Duration = model.Duration;
                    ExpectedDeliverTime = model.ExpectedDeliverTime;
                    OrderId = model.OrderId;
                    OrderNumber = model.OrderNumber;
                    OrderSum = model.OrderSum;
                    PaymentStatus = model.PaymentStatus;
                    StepTimeTransfer = model.StepTimeTransfer;
                    Status = model.Status;
                    TimeTransfer = model.TimeTransfer;
                    // Keeps remove enablement in step with the TimeTransfer copied from the model.
                    CanExecute.OnNext(TimeTransfer != TimeSpan.Zero);
                }).DisposeWith(_disposables);

            // The filter compares against the Model current at each emission, so updates for other
            // orders are ignored.
            RxOrderHelper.UpdateOrderModel.Where(q => q.OrderId == Model.OrderId)
                .Subscribe(order =>
                {
                    // Replacing Model reruns the sync above, which refreshes every mirrored
                    // property, including TimeTransfer and the remove-command state.
                    Model = order;
                    Duration = order.Duration;
                    Status = order.Status;
                    StepTimeTransfer = order.StepTimeTransfer;
                });
        }
        

    }
}
