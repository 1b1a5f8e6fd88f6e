using System;
using System.Collections.ObjectModel;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Model;
using System.Windows.Media;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary>
    /// Класс интерфейс заказа.
    /// </summary>
    public interface IOrderModel
    {
        /// <summary>
        /// Статус заказа.
        /// </summary>
        DeliveryOrderStatus Status { get; set; }

        /// <summary>
        /// Сумма заказа.
        /// </summary>
        decimal OrderSum { get; set; }
        
        /// <summary>
        /// Статус оплаты.
        /// </summary>
        string PaymentStatus { get; set; }

        /// <summary>
        /// Тип доставки.
        /// </summary>
        string DeliveryType { get; set; }

        /// <summary>
        /// Источник заказа.
        /// </summary>
        string DeliverySource { get; set; }

        /// <summary>
        /// Время создания заказа.
        /// </summary>
        DateTime CreateTimeOrder { get; set; }

        /// <summary>
        /// Зона доставки.
        /// </summary>
        string DeliveryZone { get; set; }

        /// <summary>
        /// Комментарий к заказу.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Номер заказа.
        /// </summary>
        int OrderNumber { get; set; }
        
        /// <summary>
        /// Продолжительность.
        /// </summary>
        TimeSpan Duration { get; set; }

        /// <summary>
        /// Шаг переноса времени доставки, минут.
        /// </summary>
        int StepTimeTransfer { get; set; }

        /// <summary>
        /// Id заказа.
        /// </summary>
        Guid OrderId { get; set; }
        
        /// <summary>
        /// Список блюд в заказе.
        /// </summary>
        ObservableCollection<OrderDishDto> DishList { get; set; }
        
        /// <summary>
        /// На сколько перенесено время доставки.
        /// </summary>
        TimeSpan TimeTransfer { get; set; }
        
        /// <summary>
        /// Планируемое время доставки или выдачи.
        /// </summary>
        DateTime ExpectedDeliverTime { get; set; }
        
        /// <summary>
        /// Кисть фона комментария.
        /// </summary>
        Brush CommentBackgroundBrush { get; set; }
    }
}
