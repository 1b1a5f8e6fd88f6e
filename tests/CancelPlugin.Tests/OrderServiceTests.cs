/*
 * Checks the cause list the order service builds from the host's cancel causes.
 */
using System;
using System.Linq;
using DynamicData;
using Xunit;

namespace CancelPlugin.Tests
{
    public class OrderServiceTests
    {
        [Fact]
        public void CauseListHoldsHostCausesAddsMissingOnesAsVirtualAndHidesPostponement()
        {
            var hostCauses = Host.Front.CancelCauses;
            // Bind fills the list only after Subscribe starts the connection.
            PluginContext.OrderService.CauseListConnect().Bind(out var causes).Subscribe();

            Assert.Equal(new[] { "Клиент отказался", "Перенос времени доставки", "Блюда нет" }, causes.Select(q => q.Name));
            Assert.True(causes[0].IsVisible);
            Assert.False(causes[0].IsVirtual);

            var transfer = PluginContext.OrderService.GetCancelCause("Перенос времени доставки");
            // The postponement cause stays a host cause but is hidden from the list users pick
            // from.
            Assert.False(transfer.IsVisible);
            Assert.False(transfer.IsVirtual);
            Assert.Equal(hostCauses[1].Id, transfer.Id);

            var noDish = PluginContext.OrderService.GetCancelCause("Блюда нет");
            Assert.True(noDish.IsVisible);
            Assert.True(noDish.IsVirtual);
            // The virtual cause reuses the first host cause's Id, which is what a cancel for a
            // missing dish sends to the Front.
            Assert.Equal(hostCauses[0].Id, noDish.Id);
        }
    }
}
