using System.IO;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Services;
using Plugin.Extension;
using Resto.Front.Api.InMemory;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CancelPlugin.Tests
{
    /// <summary>
    /// Один iiko Front в памяти на все тесты, с плагином, заполненным как при старте (без WPF).
    /// </summary>
    public static class Host
    {
        public static readonly InMemoryFront Front = Start();

        private static InMemoryFront Start()
        {
            var front = new InMemoryFront(Directory.CreateTempSubdirectory("cancel-plugin").FullName);
            front.CancelCauses.Add(new DeliveryCancelCause { Name = "Клиент отказался" });
            ServiceProvider.AddSingleTone(Resto.Front.Api.PluginContext.Operations);
            ServiceProvider.AddSingleTone(Resto.Front.Api.PluginContext.Notifications);
            ServiceProvider.AddSingleTone(Resto.Front.Api.PluginContext.Integration);
            ServiceProvider.AddSingleTone(front.GetCredentials());
            ServiceProvider.AddSingleTone<Serilog.ILogger>(Serilog.Core.Logger.None);
            ServiceProvider.AddSingleTone<IWidgetSettingsModel, WidgetSettingsModel>();
            ServiceProvider.AddSingleTone<IOrderService, OrderService>();
            PluginContext.Initializing(ServiceProvider.Container);
            return front;
        }
    }
}
