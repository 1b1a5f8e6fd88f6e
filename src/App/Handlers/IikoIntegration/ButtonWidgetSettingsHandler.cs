using System;
using System.Reactive.Disposables;
using Serilog;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.UI;
using CancelPlugin.App.Wpf.View;

namespace CancelPlugin.App.Handlers.IikoIntegration
{
    /// <summary>
    /// Класс хендлер, наследующий интерфейс IDisposable; обрабатывает кнопку "Настройки".
    /// </summary>
    /// <seealso cref="IDisposable"/>
    public class ButtonWidgetSettingsHandler : IDisposable
    {
        /// <summary>
        /// Композитный диспоузабл.
        /// </summary>
        private readonly CompositeDisposable _disposable;

        /// <summary>
        /// Логер.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="compositeDisposable">Композитный диспоузабл.</param>
        /// <param name="logger">Логгер.</param>
        public ButtonWidgetSettingsHandler(CompositeDisposable compositeDisposable, ILogger logger)
        {
            _logger = logger;
            _disposable = compositeDisposable;

            PluginContext.Operations.AddButtonToPluginsMenu("Конфигурация плагина отмены заказа", ShowWidgetSettings)
                         .DisposeWith(_disposable);
        }

        /// <summary>
        /// Обработка события нажатия на кнопку: отрисовка настроек.
        /// </summary>
        /// <param name="vm">view Manager + Receipt printer.</param>
        private void ShowWidgetSettings((IViewManager viewManager, IReceiptPrinter receiptPrinter) vm)
        {
            if (vm.viewManager.ShowCheckPermissionPopup("B_ADM", true) is null) return;

            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    var widSettingsView = new WidgetSettingsView(vm.viewManager);
                    widSettingsView.ShowDialog();
                });
            }
            catch (Exception e)
            {
                _logger.Error(e, "При вызове настроек плагина произошел сбой, {ExMessage}", e.Message);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Признак избыточности вызова.
        /// </summary>
        private bool disposedValue = false; // Для определения избыточных вызовов

        /// <summary>
        /// Dispose-шаблон для класса ButtonWidgetSettingsHandler.
        /// </summary>
        /// <param name="disposing">Удалить? true/false.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Деструктор.
        /// </summary>
        ~ButtonWidgetSettingsHandler()
        {
            Dispose(false);
        }

        // Этот код добавлен для правильной реализации шаблона высвобождаемого класса.

        /// <inheritdoc />
        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
