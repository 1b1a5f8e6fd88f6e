/*
 * Keeps a reactive list of cards for pending delivery orders and feeds per-status counts to the
 * view. The constructor reads settings, subscribes to settings updates, front order notifications
 * and confirm/cancel requests, loads the current orders, then starts a loop that counts down each
 * card's remaining time every 10 seconds and restyles it. Confirmation, cancellation,
 * notifications and the loop all change or read OrderList and the shared Settings, and most paths
 * end by recounting through GetCountOrders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using CancelPlugin.App.Helpers;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.ViewModel;
using DynamicData;
using Plugin.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;

namespace CancelPlugin.App.Wpf.Model
{
    public class WidgetModel : ReactiveObject
    {
        #region private

        /// <summary>
        /// Static, so one token is shared by every instance; cancelling it would stop the loop of
        /// each WidgetModel at its next pass.
        /// </summary>
        private static readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Holds every subscription made in the constructor so they can be released together.
        /// </summary>
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        private readonly CancellationToken _cancellationToken = CancellationTokenSource.Token;

        /// <summary>
        /// Order statuses accepted when loading existing orders in Initialize.
        /// </summary>
        private readonly List<OrderStatus> _useStatus = new List<OrderStatus>
        {
            OrderStatus.Bill,
            OrderStatus.New
        };

        /// <summary>
        /// Delivery statuses for which a newly created order gets a card in ChangeOrders.
        /// </summary>
        private readonly List<Resto.Front.Api.Data.Brd.DeliveryStatus> _deliveryStatus
            = new List<Resto.Front.Api.Data.Brd.DeliveryStatus>
            {
                Resto.Front.Api.Data.Brd.DeliveryStatus.New,
                Resto.Front.Api.Data.Brd.DeliveryStatus.Unconfirmed,
            };

        /// <summary>
        /// Order statuses that remove an existing card when an update reports them.
        /// </summary>
        private readonly List<OrderStatus> _cancelStatus = new List<OrderStatus>
        {
            OrderStatus.Closed,
            OrderStatus.Deleted
        };

        /// <summary>
        /// Read by the loop and by card creation; replaced whole by UpdatePluginSettings, so the
        /// loop sees new values on its next pass.
        /// </summary>
        private PluginSettingsDto Settings { get; set; }

        #endregion
        
        /// <summary>
        /// Cards shown in the widget; the background loop reads it while the other handlers add and
        /// remove cards.
        /// </summary>
        public SourceList<IOrderModel> OrderList { get; set; } = new SourceList<IOrderModel>();

        /// <summary>
        /// Set together by GetCountOrders; [Reactive] raises property-change notifications for
        /// bindings.
        /// </summary>
        [Reactive] public int CountOrder { get; set; }
        [Reactive] public int NewOrdersCount { get; set; }
        [Reactive] public int PendingOrdersCount { get; set; }
        [Reactive] public int OverdueOrdersCount { get; set; }

        public WidgetModel()
        {
            var settingModel = ServiceProvider
                 .Container
                 .Resolve<IWidgetSettingsModel>();

            Settings = settingModel.GetSetting();
            
            settingModel.PluginSettingSubject.Subscribe(UpdatePluginSettings)
                .DisposeWith(_disposable);

            PluginContext.Notifications.OrderChanged
                .Subscribe(ChangeOrders)
                .DisposeWith(_disposable);

            RxOrderHelper.CancelOrder.Subscribe(CancelOrder)
                .DisposeWith(_disposable);

            RxOrderHelper.ConfirmOrder.Subscribe(ConfirmOrder)
                .DisposeWith(_disposable);

            // Loading runs after the subscriptions, and the loop starts last so its first pass
            // sees the loaded cards.
            Initialize();

            Task.Run(() => WorkerObserveDeliveryOrders(_cancellationToken), _cancellationToken);
        }

        /// <summary>
        /// Marks a delivery order as confirmed now, submits that, prints its cooking items and
        /// drops its card. The work runs through Dispatcher.Invoke, which blocks the calling thread
        /// until the UI thread has finished it.
        /// </summary>
        private void ConfirmOrder(Guid orderId)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // A missing order throws here and ends in the inner catch as a warning,
                        // leaving the card in place.
                        var confirmOrder = PluginContext.Operations.GetDeliveryOrderById(orderId)
                               ?? throw new ArgumentNullException($"Не удалось найти заказ #{orderId}");

                        var editSession = PluginContext.Operations.CreateEditSession();

                        editSession.ChangeDeliveryConfirmTime(DateTime.Now, confirmOrder);

                        PluginContext.Operations.SubmitChanges(PluginContext.Credentials, editSession);

                        // Printing follows the submitted change, so a submit failure skips
                        // printing and card removal.
                        PluginContext.Operations.PrintOrderItems(PluginContext.Credentials, confirmOrder, confirmOrder.GetOrderCookingItems());

                        OrderList.Remove(OrderList.Items.FirstOrDefault(q => q.OrderId == confirmOrder.Id));

                        GetCountOrders(OrderList.Items);

                        PluginContext.Logger.Information("Заказ № {OrderNumber} отправлен на кухню", confirmOrder.Number);
                        
                        return true;
                    }
                    catch (Exception ex)
                    {
                        PluginContext.Logger.Warning(ex, "При отправке заказа на кухню, произошел сбой {ExMessage}",
                            ex.Message);
                        return false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches failures of the dispatch itself, such as no running Application, since
                // inner failures are already handled.
                PluginContext.Logger.Error(ex, "Ошибка при запуске заказа: {ExMessage}", ex.Message);
            }
        }

        /// <summary>
        /// Отмена заказа
        /// </summary>
        /// <param name="causeInfo"></param>
        private async void CancelOrder(ICancelCauseSub causeInfo)
        {
            // Nothing happens without a screen to show the animation or without a matching card.
            if (causeInfo.Screen is null)
                return;

            var order = OrderList.Items.FirstOrDefault(q => q.OrderId == causeInfo.OrderId);

            if (order is null)
                return;

            // The animation view is shown before the cancellation is sent.
            causeInfo.Screen.Router.Navigate.Execute(new CancelAnimationViewModel(causeInfo.Screen, order.OrderNumber, causeInfo.HeightControl));

            var toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId);

            var cause = PluginContext.Operations.GetDeliveryCancelCauseById(causeInfo.CauseId.Value);

            // A missing cause is only logged; the call below still receives it.
            if (cause is null)
                PluginContext.Logger.Error("Не удалось получить причину отказа для заказа {OrderNumber}", order.OrderNumber);

            try
            {
                // An empty or null comment is replaced with fixed text before being passed on.
                if (string.IsNullOrEmpty(causeInfo.Comment))
                    causeInfo.Comment = "unknown cause comment";

                await Task.Run(() =>
                {
                    // The cancellation waits 15 seconds on a pool thread; being async void, this
                    // method returns to its caller at the await.
                    Thread.Sleep(TimeSpan.FromSeconds(15));

                    // The card stays in OrderList here; ChangeOrders removes it if a later update
                    // reports Closed or Deleted.
                    PluginContext.Operations.CancelNewDelivery(PluginContext.Credentials, toCancelOrder, cause, causeInfo.Comment);

                    PluginContext.Logger.Information("order {OrderNumber} is cancel, cause: {Name}, detail: {CancelCauseComment}",
                        order.OrderNumber, cause.Name, causeInfo.Comment);
                });
            }
            catch (ConstraintViolationException ex)
            {
                PluginContext.Logger.Error(ex, "Ошибка при отмене заказ {@Order}", toCancelOrder);
            }
            catch (CannotCancelNotNewDeliveryException ex)
            {
                PluginContext.Logger.Error(ex, "Ошибка при отмене заказ {@Order}", toCancelOrder);
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside Task.Run surface at the await; only this last handler
                // also shows a message in the front UI.
                PluginContext.Operations.AddErrorMessage($"Ошибка при отмене закза: {order.OrderNumber}", "CancelPlugin");
                PluginContext.Logger.Error(ex, "Ошибка при отмене заказа {ExMessage}", ex.Message);
            }
        }

        /// <summary>
        /// Starts its own pool task that loops until the token is cancelled, pausing 10 seconds
        /// between passes.
        /// </summary>
        private void WorkerObserveDeliveryOrders(CancellationToken token)
        {
            Task.Run(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    // Overdue cards are skipped, so once a card is Overdue it is no longer counted
                    // down or restyled.
                    foreach (var order in OrderList.Items.Where(q => q.Status != DeliveryOrderStatus.Overdue))
                    {
                        var status = order.Status;

                        // Counts down 10 seconds per pass and clamps at zero. Example: 25 s
                        // becomes 15, then 5, then 0 instead of -5.
                        var update = order.Duration.Add(TimeSpan.FromSeconds(-10));

                        order.Duration = update.Ticks > 0 ? update : TimeSpan.Zero;

                        // The style calls run warning, then critical, then normal, so a card past
                        // the time limit with no time left ends with the critical style.
                        if (DateTime.Now - order.CreateTimeOrder >= TimeSpan.FromMinutes(Settings.MinutesToChangeStatus))
                            order.ChangeStyleWarningOrderCard();

                        if (order.Duration == TimeSpan.Zero)
                            order.ChangeStyleCriticalOrderCard();

                        // Перевод заказа в нормальный статус, пока с момента создания прошло меньше установленного времени и время доставки не истекло.
                        if (order.Duration != TimeSpan.Zero && DateTime.Now - order.CreateTimeOrder < TimeSpan.FromMinutes(Settings.MinutesToChangeStatus))
                            order.ChangeStyleNormalOrderCard();

                        // Status is compared with the value captured before the style calls, so a
                        // sound plays only on the pass where the status changes.
                        if (Settings.IsEnableSoundNotification && order.Status != status)
                        {
                            if (order.Status == DeliveryOrderStatus.Pending)
                                SoundNotificationHelper.Pending();

                            if (order.Status == DeliveryOrderStatus.Overdue)
                                SoundNotificationHelper.Overdue();
                        }

                        // Every visited card is published, changed or not.
                        RxOrderHelper.UpdateOrderModel.OnNext(order);
                    }
                    GetCountOrders(OrderList.Items);

                    Thread.Sleep(TimeSpan.FromSeconds(10));
                }
            }, token);
        }

        /// <summary>
        /// Counts from the sequence passed in; CountOrder includes every status while the three
        /// others count only New, Overdue and Pending.
        /// </summary>
        public void GetCountOrders(IEnumerable<IOrderModel> orders)
        {
            CountOrder = orders.Count();

            NewOrdersCount = orders.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count;

            OverdueOrdersCount = orders.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count;

            PendingOrdersCount = orders.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count;
        }

        /// <summary>
        /// Метод обработки изменений и добавления новых заказов
        /// </summary>
        /// <param name="entityChangedEventArgs"></param>
        private void ChangeOrders(EntityChangedEventArgs<IOrder> entityChangedEventArgs)
        {
            // Only delivery orders are handled; other orders skip even the recount.
            var order = entityChangedEventArgs.Entity;

            if (order is IDeliveryOrder deliveryOrder)
            {
                try
                {
                    // Событие добавления записи
                    if (entityChangedEventArgs.EventType == EntityEventType.Created && _deliveryStatus.Contains(deliveryOrder.DeliveryStatus))
                    {
                        // A null card returns from the method, which skips the recount at the end.
                        var model = deliveryOrder.GetOrderCard(Settings);

                        if (model is null)
                            return;

                        OrderList.Add(model);

                        if (Settings.IsEnableSoundNotification)
                            SoundNotificationHelper.New();

                        PluginContext.Logger.Information("Был создан новый заказ № {OrderNumber}", model.OrderNumber);
                    }

                    // Событие изменение записи
                    if (entityChangedEventArgs.EventType == EntityEventType.Updated && _cancelStatus.Contains(deliveryOrder.Status))
                    {
                        // Updates to any other status are ignored, as is a removal for an order
                        // without a card.
                        var model = OrderList.Items.FirstOrDefault(q => q.OrderId == deliveryOrder.Id);

                        if (model != null)
                        {
                            OrderList.Remove(model);

                            PluginContext.Logger.Information("Был удален заказ № {OrderNumber}", model.OrderNumber);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and the counts are still refreshed below.
                    PluginContext.Logger.Warning(ex, "При обработке заказа произошел сбой: {ExMessage}", ex.Message);
                }
                GetCountOrders(OrderList.Items);
            }
        }

        /// <summary>
        /// Загрузка текущих заказов доставки при открытии плагина.
        /// </summary>
        private void Initialize()
        {
            // Without Operations the list stays empty and counts stay zero. An order is loaded
            // only when none of its items has a status other than Added, so an order with no items
            // also qualifies; cards are sorted by creation time and added in one batch.
            if (PluginContext.Operations != null)
            {
                // Загружаем заказы, ещё не отправленные на кухню, и создаем модель.
                OrderList.AddRange(PluginContext
                    .Operations
                    .GetDeliveryOrders()
                    .Where(orders => _useStatus.Contains(orders.Status) &&
                                     orders.Items.Where(item => item.Status != OrderItemStatus.Added).ToList().Count == 0)
                    .Select(o => o.GetOrderCard(Settings))
                    .OrderBy(x => x.CreateTimeOrder)
                    .ToList());

                // Подсчет количества заказов по статусам
                GetCountOrders(OrderList.Items);
            }
        }

        /// <summary>
        /// Метод обработки изменения параметров Plugin
        /// </summary>
        /// <param name="settings"></param>
        public void UpdatePluginSettings(PluginSettingsDto settings)
        {
            // Both comparisons use the old Settings, which is why the new object is stored only at
            // the end. Matching is a case-insensitive substring test on DeliveryType. Example: if
            // the delivery step changes from 5 to 10, each delivery card gets 10 while preorder
            // cards keep theirs.
            if (settings.StepTimeTransferDelivery != Settings.StepTimeTransferDelivery)
                OrderList.Items.Where(q => q.DeliveryType.ToLower()
                    .Contains(Helpers.DeliveryType.Delivery.ToLower())).ToList().ForEach(o =>
                        {
                            o.StepTimeTransfer = settings.StepTimeTransferDelivery;
                        });

            if (settings.StepTimeTransferPreorder != Settings.StepTimeTransferPreorder)
                OrderList.Items.Where(q => q.DeliveryType.ToLower()
                    .Contains(Helpers.DeliveryType.Preorder.ToLower())).ToList().ForEach(o =>
                        {
                            o.StepTimeTransfer = settings.StepTimeTransferPreorder;
                        });

            // Other changed values reach the cards only through this reference, on the loop's next
            // pass or the next created card.
            Settings = settings;
        }
    }
}
