// Заглушка API iiko Front (пакет Resto.Front.Api не раздаётся): данные заказов, которые читает плагин.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api.Data.Common
{
    public enum EntityEventType
    {
        Created,
        Updated
    }

    /// <summary>
    /// Событие изменения сущности.
    /// </summary>
    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(T entity, EntityEventType eventType)
        {
            Entity = entity;
            EventType = eventType;
        }

        public T Entity { get; }
        public EntityEventType EventType { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    /// <summary>
    /// Учётные данные, от имени которых выполняются операции.
    /// </summary>
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public enum OrderServiceTypes
    {
        DeliveryByClient,
        DeliveryByCourier
    }

    /// <summary>
    /// Тип заказа.
    /// </summary>
    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    /// <summary>
    /// This stub lists only three delivery statuses. The iiko Front API also has further ones, such
    /// as an order on its way or delivered.
    /// </summary>
    public enum DeliveryStatus
    {
        New,
        Unconfirmed,
        Cancelled
    }

    /// <summary>
    /// Причина отмены доставки.
    /// </summary>
    public interface IDeliveryCancelCause
    {
        Guid Id { get; }
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus
    {
        New,
        Bill,
        Closed,
        Deleted
    }

    public enum OrderItemStatus
    {
        Added,
        Printed
    }

    public enum PaymentStatus
    {
        Processed
    }

    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
        OrderStatus Status { get; }
        DateTime CreateTime { get; }
        decimal ResultSum { get; }
        IOrderType OrderType { get; }
        IReadOnlyList<IOrderItem> Items { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
    }

    public interface IDeliveryOrder : IOrder
    {
        DeliveryStatus DeliveryStatus { get; }
        DateTime ExpectedDeliverTime { get; }
        string Comment { get; }
        string Zone { get; }
        string OriginName { get; }
    }

    public interface IOrderItem
    {
        Guid Id { get; }
        OrderItemStatus Status { get; }
    }

    /// <summary>
    /// Позиция заказа, которая готовится на кухне.
    /// </summary>
    public interface IOrderCookingItem : IOrderItem
    {
    }

    public interface IOrderProductItem : IOrderCookingItem
    {
        IProduct Product { get; }
        decimal Amount { get; }
        decimal Cost { get; }
        IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IOrderModifierItem
    {
        IProduct Product { get; }
    }

    public interface IProduct
    {
        string Name { get; }
        string MeasuringUnitName { get; }
    }

    public interface IPaymentItem
    {
        PaymentStatus Status { get; }
    }
}
