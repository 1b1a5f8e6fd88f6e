// Заглушка API iiko Front (пакет Resto.Front.Api не раздаётся): только те типы и члены, которые вызывает плагин.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// Плагин iiko Front: iiko создаёт его класс при загрузке и освобождает при выгрузке.
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// Сервисы iiko Front, которые iiko заполняет перед созданием плагина.
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; internal set; }
        public static INotificationService Notifications { get; internal set; }
        public static IPluginIntegrationService Integration { get; internal set; }
    }

    /// <summary>
    /// Операции iiko Front.
    /// </summary>
    public interface IOperationService
    {
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback);
        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders();
        IDeliveryOrder GetDeliveryOrderById(Guid orderId);
        IEditSession CreateEditSession();
        void SubmitChanges(ICredentials credentials, IEditSession editSession);
        void PrintOrderItems(ICredentials credentials, IOrder order, IReadOnlyList<IOrderCookingItem> items);
        IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses();
        IDeliveryCancelCause GetDeliveryCancelCauseById(Guid causeId);
        void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment);
        void AddErrorMessage(string message, string source);
        ICredentials GetCredentials();
    }

    /// <summary>
    /// Сессия редактирования: изменения применяются в <see cref="IOperationService.SubmitChanges"/>.
    /// </summary>
    public interface IEditSession
    {
        void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order);
    }

    /// <summary>
    /// Уведомления iiko Front.
    /// </summary>
    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
    }

    /// <summary>
    /// Сведения iiko Front о плагине.
    /// </summary>
    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();
    }

    /// <summary>
    /// Сервис лицензирования iiko Front.
    /// </summary>
    public interface ILicensingService
    {
    }
}
