// Заглушка самого iiko Front в памяти (для тестов и примера): хранит заказы доставки и причины отмены,
// которые добавляет вызывающий, выполняет над ними операции API и сообщает об изменениях заказов.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.InMemory
{
    /// <summary>
    /// iiko Front в памяти; при создании заполняет <see cref="PluginContext"/>.
    /// </summary>
    public class InMemoryFront : IOperationService, INotificationService, IPluginIntegrationService, IViewManager
    {
        private readonly Subject<EntityChangedEventArgs<IOrder>> _orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();
        private readonly Dictionary<string, Action<(IViewManager vm, IReceiptPrinter printer)>> _buttons
            = new Dictionary<string, Action<(IViewManager vm, IReceiptPrinter printer)>>();

        public InMemoryFront(string configsDirectory)
        {
            ConfigsDirectory = configsDirectory;
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
        }

        public List<DeliveryOrder> Orders { get; } = new List<DeliveryOrder>();
        public List<DeliveryCancelCause> CancelCauses { get; } = new List<DeliveryCancelCause>();
        public List<string> ErrorMessages { get; } = new List<string>();
        public string ConfigsDirectory { get; set; }

        /// <summary>
        /// Ответ на проверку права: выдано или нет.
        /// </summary>
        public bool PermissionGranted { get; set; }

        /// <summary>
        /// Число, которое вернёт следующий диалог ввода числа.
        /// </summary>
        public int NextNumber { get; set; }

        /// <summary>
        /// Текст, который вернёт следующая экранная клавиатура.
        /// </summary>
        public string NextText { get; set; }

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => _orderChanged;

        public void AddOrder(DeliveryOrder order)
        {
            Orders.Add(order);
            _orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, EntityEventType.Created));
        }

        public void UpdateOrder(DeliveryOrder order)
            => _orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order, EntityEventType.Updated));

        /// <summary>
        /// Нажать кнопку меню плагинов.
        /// </summary>
        public void PressPluginsMenuButton(string caption) => _buttons[caption]((this, null));

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            _buttons.Add(caption, callback);
            return Disposable.Create(() => _buttons.Remove(caption));
        }

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders() => Orders;

        public IDeliveryOrder GetDeliveryOrderById(Guid orderId) => Orders.FirstOrDefault(o => o.Id == orderId);

        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            foreach (var change in ((EditSession)editSession).ConfirmTimes)
            {
                change.Key.ConfirmTime = change.Value;
                UpdateOrder(change.Key);
            }
        }

        public void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> items)
        {
            foreach (var item in items.Cast<OrderProductItem>())
                item.Status = OrderItemStatus.Printed;
            UpdateOrder((DeliveryOrder)order);
        }

        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => CancelCauses;

        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid causeId) => CancelCauses.FirstOrDefault(c => c.Id == causeId);

        public void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment)
        {
            var deliveryOrder = (DeliveryOrder)order;
            if (deliveryOrder.DeliveryStatus is not (DeliveryStatus.New or DeliveryStatus.Unconfirmed))
                throw new CannotCancelNotNewDeliveryException();
            deliveryOrder.Status = OrderStatus.Deleted;
            deliveryOrder.DeliveryStatus = DeliveryStatus.Cancelled;
            deliveryOrder.CancelCause = cause;
            deliveryOrder.CancelComment = comment;
            UpdateOrder(deliveryOrder);
        }

        public void AddErrorMessage(string message, string source) => ErrorMessages.Add(message);

        public ICredentials GetCredentials() => new Credentials();

        public string GetConfigsDirectoryPath() => ConfigsDirectory;

        /// <summary>
        /// The permission code and override flag are ignored. The answer comes only from
        /// PermissionGranted: new empty credentials when true, null when false. iiko Front instead
        /// asks the user in a popup.
        /// </summary>
        public ICredentials ShowCheckPermissionPopup(string permissionCode, bool ignoreOverride)
            => PermissionGranted ? new Credentials() : null;

        /// <summary>
        /// The title, dialog type and initial number are ignored and NextNumber is returned without
        /// showing anything, unlike iiko Front, which waits for the user's input.
        /// </summary>
        public IInputDialogResult ShowInputDialog(string title, InputDialogTypes types, int initialNumber)
            => new NumberInputDialogResult(NextNumber);

        /// <summary>
        /// All arguments are ignored and NextText is returned as is, unlike iiko Front, which shows
        /// an on-screen keyboard to the user.
        /// </summary>
        public string ShowKeyboard(string caption, string initialText, bool isMultiline, int maxTextLength, bool capitalize, bool isPassword)
            => NextText;

        private class EditSession : IEditSession
        {
            public Dictionary<DeliveryOrder, DateTime?> ConfirmTimes { get; } = new Dictionary<DeliveryOrder, DateTime?>();

            public void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order)
                => ConfirmTimes[(DeliveryOrder)order] = confirmTime;
        }

        private class Credentials : ICredentials
        {
        }
    }

    /// <summary>
    /// Заказ доставки в памяти.
    /// </summary>
    public class DeliveryOrder : IDeliveryOrder
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public DeliveryStatus DeliveryStatus { get; set; }
        public DateTime CreateTime { get; set; } = DateTime.Now;
        public DateTime ExpectedDeliverTime { get; set; }
        public DateTime? ConfirmTime { get; set; }
        public decimal ResultSum { get; set; }
        public string Comment { get; set; }
        public string Zone { get; set; }
        public string OriginName { get; set; }
        public IOrderType OrderType { get; set; }
        public List<IOrderItem> Items { get; } = new List<IOrderItem>();
        public List<IPaymentItem> Payments { get; } = new List<IPaymentItem>();
        public IDeliveryCancelCause CancelCause { get; set; }
        public string CancelComment { get; set; }

        IReadOnlyList<IOrderItem> IOrder.Items => Items;
        IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;
    }

    public class OrderProductItem : IOrderProductItem
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public OrderItemStatus Status { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Cost { get; set; }
        public List<IOrderModifierItem> AssignedModifiers { get; } = new List<IOrderModifierItem>();

        IReadOnlyList<IOrderModifierItem> IOrderProductItem.AssignedModifiers => AssignedModifiers;
    }

    public class OrderModifierItem : IOrderModifierItem
    {
        public IProduct Product { get; set; }
    }

    public class Product : IProduct
    {
        public string Name { get; set; }
        public string MeasuringUnitName { get; set; }
    }

    public class PaymentItem : IPaymentItem
    {
        public PaymentStatus Status { get; set; }
    }

    public class OrderType : IOrderType
    {
        public OrderServiceTypes OrderServiceType { get; set; }
    }

    public class DeliveryCancelCause : IDeliveryCancelCause
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
    }
}
