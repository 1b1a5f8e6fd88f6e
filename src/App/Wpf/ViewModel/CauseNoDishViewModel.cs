/*
 * A routed screen lists an order's dishes so the user can tick the missing ones and cancel the
 * order with a preset cause. The constructor copies the order's dishes and number into bindable
 * properties. It then builds a back command and a cancel command. The cancel command is enabled
 * only while at least one dish is ticked. Running it pushes a CancelCauseSub onto
 * RxOrderHelper.CancelOrder, with a JSON comment that lists the ticked dishes' position ids.
 */
using System.Reactive.Disposables;
using System.Linq;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Reactive;
using System.Windows.Input;
using System.Windows.Threading;
using DynamicData;
using DynamicData.Binding;
using System.Reactive.Linq;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CauseNoDishViewModel : ReactiveObject, IRoutableViewModel
    {
        public string UrlPathSegment { get; }

        public IScreen HostScreen { get; }

        public ICommand NavigateBack => _navigateBack;

        public ICommand CancelOrderCommand => _cancelOrder;
        
        [Reactive]
        public ObservableCollectionExtended<OrderDishDto> DishList { get; set; }

        [Reactive]
        public int OrderNumber { get; set; }

        [Reactive]
        public double Height { get; set; }
        
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        private readonly IOrderModel _order;

        private readonly DeliveryCancelCauseDto _cause;
        
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        
        private readonly ReactiveCommand<Unit, Unit> _cancelOrder;

        public CauseNoDishViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause, double actualHeight)
        {
            HostScreen = screen;
            _order = order;
            _cause = cause;
            Height = actualHeight;

            // WhenAnyValue emits the field's current value right away. DishList is therefore
            // assigned during construction, before the cancel command below is built from it.
            this.WhenAnyValue(x => x._order)
                .Where(q => q != null)
                .Subscribe(a =>
                {
                    DishList = new ObservableCollectionExtended<OrderDishDto>(a.DishList);
                    OrderNumber = a.OrderNumber;
                });

            UrlPathSegment = $"/CauseNoDish?{order.OrderId}";

            // Back is enabled only while the router's navigation stack holds at least one entry.
            _navigateBack = ReactiveCommand.CreateFromObservable(
                    () => HostScreen.Router.NavigateBack.Execute(Unit.Default),
                    this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count).Select(c => c > 0))
                .DisposeWith(_disposable);

            // AutoRefreshOnObservable re-evaluates the collection each time any item's
            // IsCheckedDish changes. For example, with two dishes, ticking one makes Any true and
            // enables cancel, and unticking it disables cancel again.
            _cancelOrder = ReactiveCommand.Create(
                      CancelOrder, DishList.ToObservableChangeSet().AutoRefreshOnObservable(x => x.WhenAnyValue(item => item.IsCheckedDish))
                    .ToCollection().Select(x => x.Any(item => item.IsCheckedDish))).DisposeWith(_disposable);

        }

        /// <summary>
        /// The host screen and the stored height travel with the cause and order ids to whatever
        /// subscribes to CancelOrder.
        /// </summary>
        private void CancelOrder()
        {
            RxOrderHelper.CancelOrder.OnNext(new CancelCauseSub
            {
                CauseId = _cause.Id,
                OrderId = _order.OrderId,
                Comment = GetCauseComment(),
                Screen = HostScreen,
                HeightControl = Height
            });
        }

        /// <summary>
        /// Ticked dishes are read from _order.DishList. With one ticked dish the result is
        /// {"DishId":["&lt;guid&gt;"]}, and a virtual cause adds a fixed text prefix.
        /// </summary>
        private string GetCauseComment()
        {
            var dishIds = new
            {
                DishId = _order.DishList.Where(q => q.IsCheckedDish).Select(s => s.PositionId).ToArray()
            };

            return _cause.IsVirtual
                ? "Нет блюда " + JsonConvert.SerializeObject(dishIds)
                : JsonConvert.SerializeObject(dishIds);
        }


        /// <summary>
        /// This constructor only fills two sample dishes and an order number. Screen, order, cause
        /// and commands stay unset.
        /// </summary>
        public CauseNoDishViewModel()
        {
            var list = new ObservableCollectionExtended<OrderDishDto>();
            list.Add(new OrderDishDto {NameDish = "Test dish", PositionId = Guid.NewGuid(), Count = 2, Price = 123});
            list.Add(new OrderDishDto {NameDish = "Test dish 3", PositionId = Guid.NewGuid(), Count = 3, Price = 1234});
            DishList = list;
            OrderNumber = 111111;
        }
    }
}
