/*
 * Turns an iiko delivery order into an IOrderModel card for the WPF order list. GetOrderCard is
 * the entry point. It rejects orders that have any non-Added item, then fills the card from order
 * fields and from the private helpers for payment label, service type and source icon. It copies
 * product items into DishList, works out the time left, and finally sets Status through the
 * OrderCardExtension style methods. Every threshold, source list and step value comes from
 * PluginSettingsDto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MahApps.Metro.Controls;
using Resto.Front.Api.Data.Orders;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using System.IO;
using System.Reflection;
using Serilog;

namespace CancelPlugin.App.Wpf.Extension
{
    /// <summary>
    /// Класс расширения для обработки заказа.
    /// </summary>
    public static class DeliveryOrderExtension
    {
        /// <summary>
        /// Получить статус оплаты заказа.
        /// </summary>
        /// <param name="order">Обрабатываемый заказ.</param>
        /// <returns>"Оплачен"/"Не оплачен"</returns>
        private static string GetPaymentStatus(this IDeliveryOrder order)
        {
            try
            {
                // Only the first payment decides the label. An order with no payments gets the
                // unpaid label.
                var result = order.Payments.FirstOrDefault();
                if (result != null)
                    if (result.Status == PaymentStatus.Processed) return "Оплачен";
                return "Не оплачен";
            }
            catch (Exception e)
            {
                // Any failure while reading payments is logged and treated as unpaid, so building
                // the card still goes on.
                PluginContext.Logger.Error(e, "При определении оплаты заказа произошел сбой: {ExMessage}", e.Message);
                return "Не оплачен";
            }
        }

        /// <summary>
        /// Получить тип заказа.
        /// </summary>
        /// <param name="order">Обрабатываемый заказ.</param>
        /// <returns>"Доставка"/"Предзаказ"</returns>
        private static string GetDeliveryType(this IDeliveryOrder order)
        {
            // Only DeliveryByClient counts as delivery; every other service type is labelled as a
            // preorder.
            return order.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient
                ? DeliveryType.Delivery
                : DeliveryType.Preorder;
        }
        
        /// <summary>
        /// Получить иконку источника оформления заказа.
        /// </summary>
        /// <param name="order">Обрабатываемый заказ.</param>
        /// <param name="settings">Настройки плагина.</param>
        /// <returns>Иконка источника оформления заказа.</returns>
        private static string GetDeliverySourceIcon(this IDeliveryOrder order, PluginSettingsDto settings)
        {
            // Icons are resolved from the folder of the executing assembly. If that folder is
            // null, the result is a relative path.
            var imageCatalog = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) 
                ?? string.Empty, @"App\Wpf\Resource\Icons");
            // Sources are checked in this fixed order and the first match wins. Matching is
            // case-insensitive against a semicolon-separated list: settings "yandex;ya" with
            // OriginName "Yandex" gives Yandex.svg. An empty or null origin name never matches.
            if (settings.YandexEatSource.Contains(';', order.OriginName))
                return Path.Combine(imageCatalog, "Yandex.svg");
            if (settings.DeliveryClubSource.Contains(';', order.OriginName))
                return Path.Combine(imageCatalog, "DeliveryClub.svg");
            if (settings.OwnDeliverySource.Contains(';', order.OriginName))
                return Path.Combine(imageCatalog, "OwnDelivery.svg");
            if (settings.OtherSource.Contains(';', order.OriginName))
                return Path.Combine(imageCatalog, "Other.svg");
            // With no match, the Other icon is used as well.
            return Path.Combine(imageCatalog, "Other.svg");
        }
        
        /// <summary>
        /// Получить список кухонных блюд.
        /// </summary>
        /// <param name="order">Обрабатываемый заказ.</param>
        /// <returns>Список кухонных блюд.</returns>
        public static List<IOrderCookingItem> GetOrderCookingItems(this IDeliveryOrder order)
        {
            var orderCookingItems = new List<IOrderCookingItem>();
            foreach (var item in order.Items)
            {
                // Only items that are IOrderCookingItem are kept; all other item types are
                // skipped.
                if (item is IOrderCookingItem orderCookingItem)
                {
                    orderCookingItems.Add(orderCookingItem);
                }
            }
            return orderCookingItems;
        }

        /// <summary>
        /// Получить модель заказа.
        /// </summary>
        /// <param name="deliveryOrder">Заказ.</param>
        /// <param name="settings">Настройки плагина.</param>
        /// <returns>Модель.</returns>
        public static IOrderModel GetOrderCard(this IDeliveryOrder deliveryOrder, PluginSettingsDto settings)
        {
            // Returns null as soon as any item is not in Added status, so callers must handle
            // null. An order with no items passes this check.
            if (deliveryOrder.Items.Where(q => q.Status != OrderItemStatus.Added).ToList().Count > 0) return null;
            
            // StepTimeTransfer uses the delivery or the preorder step, by the same service-type
            // test as GetDeliveryType.
            IOrderModel model = new OrderModel
            {
                Comment = deliveryOrder.Comment,
                DeliveryZone = deliveryOrder.Zone,
                OrderSum = deliveryOrder.ResultSum,
                CreateTimeOrder = deliveryOrder.CreateTime,
                PaymentStatus = deliveryOrder.GetPaymentStatus(),
                DeliveryType = deliveryOrder.GetDeliveryType(),
                OrderNumber = deliveryOrder.Number,
                OrderId = deliveryOrder.Id,
                ExpectedDeliverTime = deliveryOrder.ExpectedDeliverTime,
                DeliverySource = deliveryOrder.GetDeliverySourceIcon(settings),
                StepTimeTransfer = deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.DeliveryByClient 
                               ? settings.StepTimeTransferDelivery 
                               : settings.StepTimeTransferPreorder
            };
            var orderItems = deliveryOrder.Items;
            foreach (var item in orderItems)
            {
                // Only product items go into DishList. Their modifier names are joined with ';',
                // for example "Cheese;Bacon".
                if (item is not IOrderProductItem productItem) continue;
                var orderDish = new OrderDishDto
                {
                    NameDish = productItem.Product.Name,
                    Count = productItem.Amount,
                    MeasuringUnitName = productItem.Product.MeasuringUnitName,
                    Price = productItem.Cost,
                    PositionId = productItem.Id,
                    Modifications = string.Join(";",
                                                productItem.AssignedModifiers.Select(s => s.Product.Name).ToList())
                };
                model.DishList.Add(orderDish);
            }
            // Duration is the time left until the expected delivery, clamped at zero. Expected
            // 12:30 at 12:10 gives 20 minutes; at 12:40 it gives zero.
            var expectedTime = model.ExpectedDeliverTime - DateTime.Now;
            model.Duration = expectedTime.Ticks > 0 ? expectedTime : TimeSpan.Zero;

            // The order of these checks matters. Warning applies once the card's age reaches
            // MinutesToChangeStatus. Critical runs afterwards, so a zero Duration overrides it.
            // Normal applies only when neither holds. Example: a threshold of 15, created 12:00,
            // now 12:20, expected 12:30 gives Pending.
            if (DateTime.Now - model.CreateTimeOrder >= TimeSpan.FromMinutes(settings.MinutesToChangeStatus))
                model = model.ChangeStyleWarningOrderCard();
            if (model.Duration == TimeSpan.Zero)
                model = model.ChangeStyleCriticalOrderCard();
            if (model.Duration != TimeSpan.Zero && DateTime.Now - model.CreateTimeOrder < TimeSpan.FromMinutes(settings.MinutesToChangeStatus))
                model = model.ChangeStyleNormalOrderCard();
            
            // The style methods change and return the same instance, so the reassignments keep one
            // card object.
            return model;
        }
    }
}
