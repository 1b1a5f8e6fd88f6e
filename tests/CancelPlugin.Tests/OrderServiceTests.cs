using System;
using System.Linq;
using DynamicData;
using Xunit;

namespace CancelPlugin.Tests
{
    public class OrderServiceTests
    {
        [Fact]
        public void CauseListHoldsHostCausesAndAddsMissingOnesAsVirtual()
        {
            var hostCause = Host.Front.CancelCauses[0];
            PluginContext.OrderService.CauseListConnect().Bind(out var causes).Subscribe();

            Assert.Equal(new[] { "Клиент отказался", "Блюда нет", "Перенос времени доставки" }, causes.Select(q => q.Name));
            var own = causes[0];
            Assert.True(own.IsVisible);
            Assert.False(own.IsVirtual);
            Assert.Equal(hostCause.Id, own.Id);

            var noDish = PluginContext.OrderService.GetCancelCause("Блюда нет");
            Assert.True(noDish.IsVisible);
            Assert.True(noDish.IsVirtual);
            Assert.Equal(hostCause.Id, noDish.Id);

            var transfer = PluginContext.OrderService.GetCancelCause("Перенос времени доставки");
            Assert.False(transfer.IsVisible);
            Assert.True(transfer.IsVirtual);
        }
    }
}
