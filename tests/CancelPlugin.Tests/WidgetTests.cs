/*
 * These tests check the shared widget: which host orders it shows at start and in what order, how
 * its counters split orders into new, pending and overdue, how Created and Updated events from the
 * Front add and remove cards, and how the countdown moves cards from new to pending to overdue
 * while time passes.
 */
using System;
using System.Linq;
using CancelPlugin.App.Wpf.Helpers;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    public class WidgetTests
    {
        [Fact]
        public void StartShowsHostOrdersNotYetSentToKitchenInCreationOrder()
        {
            var widget = Host.Widget;

            // Creation order is Bill (20 minutes old), Overdue (15), Fresh (1). Fresh is new, Bill
            // is pending by age and Overdue is past its time, giving one of each.
            Assert.Equal(new[] { Host.Bill.Id, Host.Overdue.Id, Host.Fresh.Id }, widget.OrderList.Items.Select(q => q.OrderId));
            Assert.Equal(3, widget.CountOrder);
            Assert.Equal(1, widget.NewOrdersCount);
            Assert.Equal(1, widget.PendingOrdersCount);
            Assert.Equal(1, widget.OverdueOrdersCount);
        }

        [Fact]
        public void CreatedNewOrUnconfirmedOrdersAreAddedAndClosedOrDeletedAreRemoved()
        {
            var created = Host.Order(10, 1, 60);
            var unconfirmed = Host.Order(11, 1, 60);
            unconfirmed.DeliveryStatus = DeliveryStatus.Unconfirmed;
            var cancelled = Host.Order(12, 1, 60);
            cancelled.DeliveryStatus = DeliveryStatus.Cancelled;
            // A printed item means the order is already on the kitchen, so it gets no card.
            var onKitchen = Host.Order(13, 1, 60);
            ((OrderProductItem)onKitchen.Items[0]).Status = OrderItemStatus.Printed;

            Host.Front.AddOrder(created);
            Host.Front.AddOrder(unconfirmed);
            Host.Front.AddOrder(cancelled);
            Host.Front.AddOrder(onKitchen);
            // A repeated Updated event for an order already shown must not add a second card.
            Host.Front.UpdateOrder(created);

            Assert.NotNull(Host.Card(created));
            Assert.NotNull(Host.Card(unconfirmed));
            Assert.Null(Host.Card(cancelled));
            Assert.DoesNotContain(null, Host.Widget.OrderList.Items);
            // Five cards are the three start orders plus the created and unconfirmed ones. The
            // three new cards are Fresh and these two.
            Assert.Equal(5, Host.Widget.CountOrder);
            Assert.Equal(3, Host.Widget.NewOrdersCount);

            // A Deleted status sent as an update removes the card just as closing does.
            created.Status = OrderStatus.Deleted;
            Host.Front.UpdateOrder(created);
            Host.Close(unconfirmed);

            Assert.Null(Host.Card(created));
            Assert.Null(Host.Card(unconfirmed));
            Assert.Equal(3, Host.Widget.CountOrder);
        }

        [Fact]
        public void CountdownLowersTimeLeftAndTurnsCardsWarningAndOverdue()
        {
            // The first order is 2 seconds short of the 10-minute age, so it turns Pending after
            // about 2 seconds. The other two have 5 seconds left and turn Overdue whatever their
            // age.
            var turning = Host.Order(20, 10 - 2.0 / 60, 60);
            var late = Host.Order(21, 20, 5.0 / 60);
            var youngLate = Host.Order(22, 1, 5.0 / 60);
            Host.Front.AddOrder(turning);
            Host.Front.AddOrder(late);
            Host.Front.AddOrder(youngLate);
            var turningCard = Host.Open(turning, out _);
            Assert.Equal(DeliveryOrderStatus.New, turningCard.Status);

            // Three overdue cards are the start order Overdue plus late and youngLate.
            Host.WaitUntil(() => turningCard.Status == DeliveryOrderStatus.Pending && Host.Widget.OverdueOrdersCount == 3, 15);

            Assert.True(turningCard.Duration <= TimeSpan.FromMinutes(60) - TimeSpan.FromSeconds(10));
            Assert.Equal(DeliveryOrderStatus.Overdue, Host.Card(late).Status);
            Assert.Equal(TimeSpan.Zero, Host.Card(late).Duration);
            Assert.Equal(DeliveryOrderStatus.Overdue, Host.Card(youngLate).Status);
            // Closing removes the three cards so the shared widget is back to its start orders.
            Host.Close(turning, late, youngLate);
        }
    }
}
