/*
 * Builds a single in-memory Front and plugin widget as static state shared by all tests, which is
 * why test parallelization is disabled. Static initializers run in declaration order, so Front and
 * the start orders exist before Start seeds causes and statuses, registers the services,
 * initializes PluginContext and creates the widget. The helpers create orders relative to the
 * current time, find an order's card in the widget, open a card, poll for asynchronous results and
 * close orders so their cards are removed.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Services;
using CancelPlugin.App.Wpf.ViewModel;
using Plugin.Extension;
using ReactiveUI;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.InMemory;
using Serilog.Core;
using Serilog.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CancelPlugin.Tests
{
    /// <summary>
    /// Один iiko Front в памяти и один виджет на все тесты; плагин заполнен, как при старте, без WPF.
    /// Тест, который добавляет заказ, сам убирает его из виджета.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Записи журнала плагина.
        /// </summary>
        public static readonly LogSink Log = new();

        /// <summary>
        /// The constructor fills PluginContext.Operations, Notifications and Integration, which
        /// Start registers. The temporary directory receives the settings files saved by the tests.
        /// </summary>
        public static readonly InMemoryFront Front = new(Directory.CreateTempSubdirectory("cancel-plugin").FullName);

        /// <summary>
        /// Заказы iiko на момент старта: в счёте (предупреждение), просроченный, свежий, закрытый, уже на кухне.
        /// </summary>
        public static readonly DeliveryOrder Bill = Order(1, 20, 60, OrderServiceTypes.DeliveryByClient),
            Overdue = Order(2, 15, -5), Fresh = Order(3, 1, 60), Closed = Order(4, 5, 60), Printed = Order(5, 5, 60);

        /// <summary>
        /// This must stay after Front and the orders, because Start reads them while the static
        /// fields are being initialized.
        /// </summary>
        public static readonly WidgetModel Widget = Start();

        private static WidgetModel Start()
        {
            // Only two host causes exist. Tests rely on their order: index 0 is the one the
            // virtual "Блюда нет" maps to.
            Front.CancelCauses.Add(new DeliveryCancelCause { Name = "Клиент отказался" });
            Front.CancelCauses.Add(new DeliveryCancelCause { Name = "Перенос времени доставки" });
            // Bill is still shown, while Closed and Printed (its first item already printed) are
            // expected to be left out of the widget.
            Bill.Status = OrderStatus.Bill;
            Closed.Status = OrderStatus.Closed;
            ((OrderProductItem)Printed.Items[0]).Status = OrderItemStatus.Printed;
            // Added directly, without AddOrder, so no Created events fire; the widget picks these
            // orders up at start. It shows them by creation time (Bill 20 minutes ago, Overdue 15,
            // Fresh 1), not in this list order.
            Front.Orders.AddRange(new[] { Fresh, Bill, Closed, Overdue, Printed });

            ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Operations);
            ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Notifications);
            ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Integration);
            ServiceProvider.AddSingleton(Front.GetCredentials());
            ServiceProvider.AddSingleton<Serilog.ILogger>(new Serilog.LoggerConfiguration().WriteTo.Sink(Log).CreateLogger());
            ServiceProvider.AddSingleton<IWidgetSettingsModel, WidgetSettingsModel>();
            ServiceProvider.AddSingleton<IOrderService, OrderService>();
            // Initializing comes after every registration so the plugin resolves the Front
            // services, credentials, logger, settings and order service registered above.
            PluginContext.Initializing(ServiceProvider.Container);
            return new WidgetModel();
        }

        /// <summary>
        /// Новый заказ доставки с двумя блюдами: создан <paramref name="age"/> минут назад, доставить через <paramref name="timeLeft"/> минут.
        /// </summary>
        public static DeliveryOrder Order(int number, double age, double timeLeft,
            OrderServiceTypes type = OrderServiceTypes.DeliveryByCourier)
        {
            // Age and time left are minutes from now. A negative timeLeft gives an expected time
            // already past, as with Overdue at -5.
            var order = new DeliveryOrder
            {
                Number = number,
                CreateTime = DateTime.Now.AddMinutes(-age),
                ExpectedDeliverTime = DateTime.Now.AddMinutes(timeLeft),
                OrderType = new OrderType { OrderServiceType = type }
            };
            order.Items.Add(new OrderProductItem { Product = new Product { Name = "Пицца", MeasuringUnitName = "шт" }, Amount = 1, Cost = 500 });
            order.Items.Add(new OrderProductItem { Product = new Product { Name = "Салат", MeasuringUnitName = "шт" }, Amount = 2, Cost = 300 });
            return order;
        }

        /// <summary>
        /// Gives null when the widget shows no card for the order, which WaitRemoved polls for.
        /// </summary>
        public static IOrderModel Card(DeliveryOrder order) => Widget.OrderList.Items.SingleOrDefault(q => q.OrderId == order.Id);

        /// <summary>
        /// Открыть карточку заказа, как её открывает виджет.
        /// </summary>
        public static OrderViewModel Open(DeliveryOrder order, out CardViewModel card)
        {
            // Assigning Order puts the order screen on the card's router, which is what the cast
            // below expects.
            card = new CardViewModel { Order = Card(order) };
            return (OrderViewModel)card.Router.GetCurrentViewModel();
        }

        public static void WaitUntil(Func<bool> condition, int seconds)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 100 ms, then checks once more, so the assertion fails if the condition
            // is still false after the timeout.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(seconds))
                Thread.Sleep(100);
            Assert.True(condition());
        }

        public static void Close(params DeliveryOrder[] orders)
        {
            foreach (var order in orders)
            {
                // A Closed status sent as an Updated event makes the widget drop the card.
                order.Status = OrderStatus.Closed;
                Front.UpdateOrder(order);
            }
        }
    }

    /// <summary>
    /// Журнал плагина в памяти.
    /// </summary>
    public class LogSink : ConcurrentQueue<LogEvent>, ILogEventSink
    {
        /// <summary>
        /// ConcurrentQueue enumerates a snapshot, so tests can search the log while the plugin is
        /// still writing to it.
        /// </summary>
        public void Emit(LogEvent logEvent) => Enqueue(logEvent);
    }
}
