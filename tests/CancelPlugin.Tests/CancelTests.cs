/*
 * These tests drive cancellation the way a user does. Each test opens a card on the shared Host
 * widget, steps through the cause, comment or dish screens by executing view-model commands, and
 * then waits for the card to leave the widget before it checks what the in-memory Front stored on
 * the order. Every test that adds an order ends with that order gone from the widget, either
 * cancelled or closed, because the Front and the widget are shared by all tests.
 */
using System;
using System.Linq;
using CancelPlugin.App.Wpf.ViewModel;
using Newtonsoft.Json;
using ReactiveUI;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.InMemory;
using Xunit;

namespace CancelPlugin.Tests
{
    /// <summary>
    /// Отмена доходит до iiko через 15 с после команды.
    /// </summary>
    public class CancelTests
    {
        [Fact]
        public void PostponeCancelsOrderWithPostponementCauseAndNewExpectedTime()
        {
            // The order is DeliveryByClient, so the card uses the delivery step, which is 15
            // minutes by default. One press of plus therefore moves the delivery time by 15
            // minutes.
            var order = Host.Order(30, 1, 60, OrderServiceTypes.DeliveryByClient);
            Host.Front.AddOrder(order);
            var card = Host.Open(order, out var screen);

            card.AddTimeTransferCommand.Execute(null);
            // The argument becomes the Height of the notice screen, which the next assertion
            // checks.
            card.ConfirmOrderCommand.Execute(250.0);

            var notice = Assert.IsType<CancelAnimationViewModel>(screen.Router.GetCurrentViewModel());
            Assert.Equal(250.0, notice.Height);
            // Right after the command nothing has reached the Front yet; the cause appears only
            // after the delay.
            Assert.Null(order.CancelCause);
            WaitRemoved(order);
            Assert.Equal("Перенос времени доставки", order.CancelCause.Name);
            // The postponement comment is JSON. CancelNewDelivery in the Front leaves
            // ExpectedDeliverTime unchanged, so the sent time must equal the original time plus
            // the one 15-minute step.
            var comment = JsonConvert.DeserializeAnonymousType(order.CancelComment, new { ExpectedDeliverTime = DateTime.MinValue });
            Assert.Equal(order.ExpectedDeliverTime.AddMinutes(15), comment.ExpectedDeliverTime);
        }

        [Fact]
        public void CancelWithCommentNeedsCommentAndSendsItWithChosenCause()
        {
            var order = Host.Order(31, 1, 60);
            var causes = OpenCauses(order, out var screen);
            // The host's postponement cause is hidden here, and the plugin's "Блюда нет" is
            // appended after the host causes.
            Assert.Equal(new[] { "Клиент отказался", "Блюда нет" }, causes.DeliveryCancelCauses.Select(q => q.Name));

            ((ReactiveCommand<string, IRoutableViewModel>)causes.NavigateToCauseCommand).Execute("Нет такой причины").Subscribe();
            // An unknown cause name leaves the router on the causes screen.
            Assert.Same(causes, screen.Router.GetCurrentViewModel());
            causes.NavigateToCauseCommand.Execute("Клиент отказался");
            var comment = Assert.IsType<CauseCommentViewModel>(screen.Router.GetCurrentViewModel());
            // Cancelling stays disabled until a comment is typed.
            Assert.False(comment.CancelOrderCommand.CanExecute(null));
            comment.CauseComment = "Клиент не отвечает";
            Assert.True(comment.CancelOrderCommand.CanExecute(null));
            comment.CancelOrderCommand.Execute(null);

            // The height 300 comes from NavigateToCauseCancelCommand.Execute(300.0) in OpenCauses.
            Assert.Equal(300.0, Assert.IsType<CancelAnimationViewModel>(screen.Router.GetCurrentViewModel()).Height);
            WaitRemoved(order);
            Assert.Equal("Клиент отказался", order.CancelCause.Name);
            Assert.Equal("Клиент не отвечает", order.CancelComment);
        }

        [Fact]
        public void CancelForMissingDishNeedsCheckedDishAndSendsCheckedPositions()
        {
            var order = Host.Order(32, 1, 60);
            var causes = OpenCauses(order, out var screen);

            causes.NavigateToCauseCommand.Execute("Блюда нет");
            var noDish = Assert.IsType<CauseNoDishViewModel>(screen.Router.GetCurrentViewModel());
            Assert.Equal(300.0, noDish.Height);
            Assert.False(noDish.CancelOrderCommand.CanExecute(null));
            // Only the second dish is checked, so the comment must list only Items[1].Id.
            noDish.DishList[1].IsCheckedDish = true;
            Assert.True(noDish.CancelOrderCommand.CanExecute(null));
            noDish.CancelOrderCommand.Execute(null);

            WaitRemoved(order);
            // "Блюда нет" is a virtual cause and carries the Id of the first host cause (see
            // OrderServiceTests).
            Assert.Equal(Host.Front.CancelCauses[0].Id, order.CancelCause.Id);
            Assert.Equal("Нет блюда " + JsonConvert.SerializeObject(new { DishId = new[] { order.Items[1].Id } }), order.CancelComment);
        }

        [Fact]
        public void CancelRefusedByHostIsLogged()
        {
            var order = Host.Order(33, 1, 60);
            OpenCauses(order, out var screen).NavigateToCauseCommand.Execute("Клиент отказался");
            var comment = (CauseCommentViewModel)screen.Router.GetCurrentViewModel();
            comment.CauseComment = "Клиент не отвечает";
            comment.CancelOrderCommand.Execute(null);
            // Changing the status before the delayed cancel runs makes CancelNewDelivery throw
            // CannotCancelNotNewDeliveryException, which the plugin is expected to log.
            order.DeliveryStatus = DeliveryStatus.Cancelled;

            Host.WaitUntil(() => Host.Log.Any(e => e.MessageTemplate.Text.StartsWith("Ошибка при отмене заказ")), 20);

            Assert.Null(order.CancelComment);
            // A refused cancel leaves the card in the widget, so the test closes the order itself.
            Host.Close(order);
        }

        [Fact]
        public void OpeningCausesOfOneCardReturnsOtherCardsToTheirOrder()
        {
            // A card that never gets an order must keep an empty navigation stack.
            var cardWithoutOrder = new CardViewModel();
            Host.Open(Host.Bill, out var other).NavigateToCauseCancelCommand.Execute(300.0);
            Assert.IsType<CauseCancelViewModel>(other.Router.GetCurrentViewModel());

            // Opening the causes screen on a second card sends the first card back to its order
            // screen.
            Host.Open(Host.Fresh, out var screen).NavigateToCauseCancelCommand.Execute(300.0);

            Assert.IsType<OrderViewModel>(other.Router.GetCurrentViewModel());
            Assert.IsType<CauseCancelViewModel>(screen.Router.GetCurrentViewModel());
            Assert.Empty(cardWithoutOrder.Router.NavigationStack);
        }

        /// <summary>
        /// AddOrder raises a Created event, so the card exists before Host.Open looks it up.
        /// </summary>
        private static CauseCancelViewModel OpenCauses(DeliveryOrder order, out CardViewModel screen)
        {
            Host.Front.AddOrder(order);
            Host.Open(order, out screen).NavigateToCauseCancelCommand.Execute(300.0);
            return Assert.IsType<CauseCancelViewModel>(screen.Router.GetCurrentViewModel());
        }

        /// <summary>
        /// The 20 seconds cover the delay before the cancel reaches the Front.
        /// </summary>
        private static void WaitRemoved(DeliveryOrder order) => Host.WaitUntil(() => Host.Card(order) == null, 20);
    }
}
