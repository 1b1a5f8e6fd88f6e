using System;
using CancelPlugin.App.Wpf.Model;
using DynamicData;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary>
    /// Интерфейс сервиса по работе с заказами.
    /// </summary>
    public interface IOrderService
    {
        /// <summary>
        /// Получить причину отмены заказа.
        /// </summary>
        /// <param name="name">Причина отмены доставки.</param>
        /// <returns>Причина отмены.</returns>
        DeliveryCancelCauseDto GetCancelCause(string name);
        
        /// <summary>
        /// Получить возможные причины отмены.
        /// </summary>
        /// <returns>Наблюдатель, оборачивающий список причин отмены.</returns>
        IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect();
        
        /// <summary>
        /// Получить список отслеживаемых заказов.
        /// </summary>
        /// <returns>Наблюдатель, оборачивающий список заказов.</returns>
        IObservable<IChangeSet<IOrderModel>> OrderListConnect();
    }
}
