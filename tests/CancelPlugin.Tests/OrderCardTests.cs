/*
 * These tests check how GetOrderCard turns an order and plugin settings into card state, type,
 * time step, payment text, dish list and source icon. They also check how the plus and minus
 * commands of an opened card move the transfer time.
 */
using System;
using CancelPlugin.App.Wpf.Extension;
using CancelPlugin.App.Wpf.Helpers;
using CancelPlugin.App.Wpf.Model;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    public class OrderCardTests
    {
        [Fact]
        public void CardStateFollowsAgeAndTimeLeft()
        {
            // With default settings, an age of 9 minutes stays New and 11 minutes turns Pending,
            // so the switch lies between them.
            var settings = new PluginSettingsDto();

            Assert.Equal(DeliveryOrderStatus.New, Host.Order(1, 9, 30).GetOrderCard(settings).Status);
            Assert.Equal(DeliveryOrderStatus.Pending, Host.Order(1, 11, 30).GetOrderCard(settings).Status);
            // Once the expected time has passed, the card is Overdue and its remaining Duration is
            // clamped to zero.
            var overdue = Host.Order(1, 11, -1).GetOrderCard(settings);
            Assert.Equal(DeliveryOrderStatus.Overdue, overdue.Status);
            Assert.Equal(TimeSpan.Zero, overdue.Duration);
            // Overdue wins over age: a 1-minute-old order that is already late is Overdue, not
            // New.
            Assert.Equal(DeliveryOrderStatus.Overdue, Host.Order(1, 1, -1).GetOrderCard(settings).Status);
        }

        [Fact]
        public void CardTypeStepPaymentDishesAndSourceIconFollowOrderAndSettings()
        {
            // Source settings hold names separated by semicolons. The origin "eda" matches
            // "Yandex;EDA" despite the different case and gives the Yandex icon.
            var settings = new PluginSettingsDto
            {
                StepTimeTransferDelivery = 20,
                StepTimeTransferPreorder = 30,
                YandexEatSource = "Yandex;EDA",
                DeliveryClubSource = "DC",
                OwnDeliverySource = "Site"
            };
            var delivery = Host.Order(1, 1, 60, OrderServiceTypes.DeliveryByClient);
            delivery.OriginName = "eda";
            delivery.Payments.Add(new PaymentItem { Status = PaymentStatus.Processed });
            ((OrderProductItem)delivery.Items[0]).AssignedModifiers.Add(new OrderModifierItem { Product = new Product { Name = "Сыр" } });
            var preorder = Host.Order(2, 1, 60);
            preorder.OriginName = "Site";

            var deliveryCard = delivery.GetOrderCard(settings);
            var preorderCard = preorder.GetOrderCard(settings);

            Assert.Equal("Доставка", deliveryCard.DeliveryType);
            // DeliveryByClient counts as a delivery and takes the delivery step of 20; the default
            // DeliveryByCourier counts as a preorder and takes the preorder step of 30.
            Assert.Equal(20, deliveryCard.StepTimeTransfer);
            // A processed payment shows as paid; an order with no payments shows as unpaid.
            Assert.Equal("Оплачен", deliveryCard.PaymentStatus);
            Assert.EndsWith("Yandex.svg", deliveryCard.DeliverySource);
            Assert.Equal(new[] { "Пицца", "Салат" }, new[] { deliveryCard.DishList[0].NameDish, deliveryCard.DishList[1].NameDish });
            // A product's modifiers are shown as text on its dish line.
            Assert.Equal("Сыр", deliveryCard.DishList[0].Modifications);
            Assert.Equal(delivery.Items[1].Id, deliveryCard.DishList[1].PositionId);
            Assert.Equal("Предзаказ", preorderCard.DeliveryType);
            Assert.Equal(30, preorderCard.StepTimeTransfer);
            Assert.Equal("Не оплачен", preorderCard.PaymentStatus);
            Assert.EndsWith("OwnDelivery.svg", preorderCard.DeliverySource);
            // An origin found in none of the source lists falls back to the Other icon.
            preorder.OriginName = "Phone";
            Assert.EndsWith("Other.svg", preorder.GetOrderCard(settings).DeliverySource);
        }

        [Fact]
        public void PlusAndMinusMoveTimeByStepAndMinusIsOffAtZero()
        {
            // Fresh is a courier order, so it uses the default preorder step of 15 minutes; two
            // presses give 30.
            var card = Host.Open(Host.Fresh, out _);
            Assert.False(card.RemoveTimeTransferCommand.CanExecute(null));

            card.AddTimeTransferCommand.Execute(null);
            card.AddTimeTransferCommand.Execute(null);

            Assert.Equal(TimeSpan.FromMinutes(30), card.TimeTransfer);
            Assert.True(card.RemoveTimeTransferCommand.CanExecute(null));

            // Two presses of minus return the time to zero, leaving the shared Fresh order without
            // a transfer for other tests.
            card.RemoveTimeTransferCommand.Execute(null);
            card.RemoveTimeTransferCommand.Execute(null);

            Assert.Equal(TimeSpan.Zero, card.TimeTransfer);
            Assert.False(card.RemoveTimeTransferCommand.CanExecute(null));
        }
    }
}
