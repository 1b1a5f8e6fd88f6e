using System;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;

namespace CancelPlugin.App.Wpf.Extension
{
    /// <summary>
    /// Класс расширения для обработки карточек заказов.
    /// </summary>
    public static class OrderCardExtension
    {
        /// <summary>
        /// Сменить стиль карточки заказа на режим "Предупреждение".
        /// </summary>
        /// <param name="card">Карточка заказа.</param>
        public static IOrderModel ChangeStyleWarningOrderCard(this IOrderModel card)
        {
            card.Status = DeliveryOrderStatus.Pending;
            return card;
        }
        
        /// <summary>
        /// Сменить стиль карточки заказа на режим "Нормальный".
        /// </summary>
        /// <param name="card">Карточка заказа.</param>
        public static IOrderModel ChangeStyleNormalOrderCard(this IOrderModel card)
        {
            card.Status = DeliveryOrderStatus.New;
            return card;
        }
        
        /// <summary>
        /// Сменить стиль карточки заказа на режим "Критический".
        /// </summary>
        /// <param name="card">Карточка заказа.</param>
        public static IOrderModel ChangeStyleCriticalOrderCard(this IOrderModel card)
        {
            card.Status = DeliveryOrderStatus.Overdue;
            return card;
        }

        /// <summary>
        /// Изменить время переноса доставки.
        /// </summary>
        /// <param name="order">Заказ.</param>
        /// <param name="minutes">Количество минут.</param>
        /// <returns>Заказ.</returns>
        public static IOrderModel ChangeTimeTransfer(this IOrderModel order, int minutes)
        {
            order.TimeTransfer = order.TimeTransfer.Add(TimeSpan.FromMinutes(minutes));
            return order;
        }
        
        /// <summary>
        /// Изменить время переноса доставки.
        /// </summary>
        /// <param name="sourceTime">Исходное время.</param>
        /// <param name="minutes">Количество минут.</param>
        /// <returns>Выходное время.</returns>
        public static TimeSpan ChangeTimeTransfer(this TimeSpan sourceTime, int minutes)
            => sourceTime.Add(TimeSpan.FromMinutes(minutes));
    }
}
