/*
 * Checks that settings saved to the Front's configs directory are published and reloaded. It also
 * checks that a failed save changes nothing and that a saved time step reaches only the cards of
 * the matching order type.
 */
using System;
using System.IO;
using Autofac;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using Plugin.Extension;
using Xunit;

namespace CancelPlugin.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreLoadedByNewModel()
        {
            // Each new model reads its settings from the directory the Front reports.
            var model = new WidgetSettingsModel(Host.Front);
            PluginSettingsDto pushed = null;
            model.PluginSettingSubject.Subscribe(s => pushed = s);
            var settings = new PluginSettingsDto { MinutesToChangeStatus = 7, YandexEatSource = "yandex;eda" };

            Assert.True(model.Save(settings));

            // A successful save pushes the same instance it was given to subscribers.
            Assert.Same(settings, pushed);
            var loaded = new WidgetSettingsModel(Host.Front).GetSetting();
            Assert.Equal(7, loaded.MinutesToChangeStatus);
            Assert.Equal("yandex;eda", loaded.YandexEatSource);
            // Fields not set in the saved object keep their default of 15.
            Assert.Equal(15, loaded.StepTimeTransferDelivery);
        }

        [Fact]
        public void FailedSaveReturnsFalseAndKeepsSettings()
        {
            var configs = Host.Front.ConfigsDirectory;
            // Saving into a subdirectory that does not exist makes the save fail. The finally
            // block restores the path so later tests save to the real directory.
            Host.Front.ConfigsDirectory = Path.Combine(configs, "missing");
            try
            {
                var model = new WidgetSettingsModel(Host.Front);
                var before = model.GetSetting();

                Assert.False(model.Save(new PluginSettingsDto { MinutesToChangeStatus = 1 }));

                // After the failed save the model still returns the exact object it had before.
                Assert.Same(before, model.GetSetting());
            }
            finally
            {
                Host.Front.ConfigsDirectory = configs;
            }
        }

        [Fact]
        public void SavedStepReachesCardsOfThatTypeOnly()
        {
            // This is the singleton the widget uses, so its saves reach the live cards.
            var settings = ServiceProvider.Container.Resolve<IWidgetSettingsModel>();
            var delivery = Host.Card(Host.Bill);
            var preorder = Host.Card(Host.Fresh);

            settings.Save(new PluginSettingsDto { StepTimeTransferDelivery = 25 });

            // Bill is DeliveryByClient and follows the delivery step; Fresh is a courier order and
            // follows the preorder step. Each save resets the other step to its default of 15.
            Assert.Equal(25, delivery.StepTimeTransfer);
            Assert.Equal(15, preorder.StepTimeTransfer);

            settings.Save(new PluginSettingsDto { StepTimeTransferPreorder = 5 });

            Assert.Equal(15, delivery.StepTimeTransfer);
            Assert.Equal(5, preorder.StepTimeTransfer);

            // Saving an empty object restores the defaults for the other tests, which share the
            // widget and the directory.
            settings.Save(new PluginSettingsDto());
        }
    }
}
