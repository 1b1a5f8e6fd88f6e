/*
 * A WPF view model for editing plugin settings. It resolves the settings model from the Autofac
 * container and copies the model's Settings DTO into separate reactive properties whenever
 * Settings changes. The view edits those properties through the front's number dialog and
 * on-screen keyboard. The accept command builds a new DTO from the current property values and
 * passes it to the model's Save, while cancel closes the window without saving. The Settings
 * subscription lives in a CompositeDisposable that is released on Dispose.
 */
using Autofac;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using DynamicData;
using Plugin;
using Plugin.Extension;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using Resto.Front.Api;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class WidgetSettingsViewModel : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Holds the Settings subscription. It is disposed only on the Dispose(true) path.
        /// </summary>
        private readonly CompositeDisposable _disposable;
        private readonly IWidgetSettingsModel _model;
        private readonly IViewManager _viewManager;
        private bool disposedValue;

        public WidgetSettingsViewModel(IViewManager viewManager)
        {
            _disposable = new CompositeDisposable();
            WindowState = WindowState.Maximized;
            _viewManager = viewManager;

            _model = ServiceProvider.Container.Resolve<IWidgetSettingsModel>();

            // Null values are filtered out, so clearing Settings (as Dispose does) leaves the
            // editable properties as they were.
            this.WhenAnyValue(x => x.Settings)
               .Where(x => x != null)
               .Subscribe(model =>
               {
                   MinutesToChangeStatus = model.MinutesToChangeStatus;
                   YandexEatSource = model.YandexEatSource;
                   DeliveryClubSource = model.DeliveryClubSource;
                   OwnDeliverySource = model.OwnDeliverySource;
                   OtherSource = model.OtherSource;
                   IsEnableSoundNotification = model.IsEnableSoundNotification;
                   StepTimeTransferDelivery = model.StepTimeTransferDelivery;
                   StepTimeTransferPreorder = model.StepTimeTransferPreorder;
               }).DisposeWith(_disposable);

            // Assigning here fires the subscription above and fills the editable properties with
            // the stored values.
            Settings = _model.Settings;

            // The Window arrives as the command parameter. The DTO is built from the editable
            // properties, not from Settings, so Settings is not updated by saving.
            _acceptSettingsCommand = ReactiveCommand.Create((Window w) =>
            {
                var result = _model.Save(new PluginSettingsDto()
                {
                    OtherSource = OtherSource,
                    DeliveryClubSource = DeliveryClubSource,
                    OwnDeliverySource = OwnDeliverySource,
                    YandexEatSource = YandexEatSource,
                    IsEnableSoundNotification = IsEnableSoundNotification,
                    MinutesToChangeStatus = MinutesToChangeStatus,
                    StepTimeTransferPreorder = StepTimeTransferPreorder,
                    StepTimeTransferDelivery = StepTimeTransferDelivery,
                });
                // When Save returns false the window stays open, so the entered values are not
                // lost.
                if (result)
                {
                    w.Close();
                }
            });

            _cancelSettingsCommand = ReactiveCommand.Create((Window w) =>
            {
                w.Close();
            });
        }

        [Reactive]
        public PluginSettingsDto Settings { get; set; }

        [Reactive]
        public int MinutesToChangeStatus { get; set; }

        [Reactive]
        public int StepTimeTransferDelivery { get; set; }

        [Reactive]
        public int StepTimeTransferPreorder { get; set; }

        [Reactive]
        public string YandexEatSource { get; set; }

        [Reactive]
        public string DeliveryClubSource { get; set; }

        [Reactive]
        public string OwnDeliverySource { get; set; }

        [Reactive]
        public string OtherSource { get; set; }

        [Reactive]
        public bool IsEnableSoundNotification { get; set; }

        [Reactive]
        public WindowState WindowState { get; set; }

        /// <summary>
        /// The typed command is kept private and exposed as ICommand for XAML binding.
        /// </summary>
        private ReactiveCommand<Window, Unit> _acceptSettingsCommand { get; }
        public ICommand AcceptSettingsCommand => _acceptSettingsCommand;

        private ReactiveCommand<Window, Unit> _cancelSettingsCommand { get; }
        public ICommand CancelSettingsCommand => _cancelSettingsCommand;

        /// <summary>
        /// The source name is matched case-insensitively by substring against property names. For
        /// example, "btnStepTimeTransferDelivery" lowercases to a string containing
        /// "steptimetransferdelivery", so only the first block runs. A source containing several
        /// names would open several dialogs in turn. Each dialog starts from the current value, and
        /// any result other than NumberInputDialogResult leaves the value unchanged.
        /// </summary>
        public void InsertMinutes(string source)
        {
            // The window is minimized while the front's dialogs are shown. Afterwards it returns
            // to Maximized, the same state the constructor sets.
            WindowState = WindowState.Minimized;

            if (source.ToLower().Contains("StepTimeTransferDelivery".ToLower()))
            {
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Number, StepTimeTransferDelivery) is NumberInputDialogResult value)
                {
                    StepTimeTransferDelivery = value.Number;
                }
            }

            if (source.ToLower().Contains("StepTimeTransferPreorder".ToLower()))
            {
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Number, StepTimeTransferPreorder) is NumberInputDialogResult value)
                {
                    StepTimeTransferPreorder = value.Number;
                }
            }

            if (source.ToLower().Contains("MinutesToChangeStatus".ToLower()))
            {
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Number, MinutesToChangeStatus) is NumberInputDialogResult value)
                {
                    MinutesToChangeStatus = value.Number;
                }
            }

            WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Uses the same substring matching as InsertMinutes. The text returned by ShowKeyboard is
        /// assigned directly, with the current value given as the starting text.
        /// </summary>
        public void InsertDeliverySource(string source)
        {
            WindowState = WindowState.Minimized;

            if (source.ToLower().Contains("YandexSourceTextBox".ToLower()))
            {
                YandexEatSource = _viewManager.ShowKeyboard("Источники для Yandex.Eda", YandexEatSource, true, 256, false, false);
            }

            if (source.ToLower().Contains("DeliveryClubSourceTextBox".ToLower()))
            {
                DeliveryClubSource = _viewManager.ShowKeyboard("Источники для DeliveryClub", DeliveryClubSource, true, 256, false, false);
            }

            if (source.ToLower().Contains("OwnDeliverySourceTextBox".ToLower()))
            {
                OwnDeliverySource = _viewManager.ShowKeyboard("Источники для своей доставки", OwnDeliverySource, true, 256, false, false);
            }

            if (source.ToLower().Contains("OtherSourceTextBox".ToLower()))
            {
                OtherSource = _viewManager.ShowKeyboard("Источники для прочих доставок", OtherSource, true, 256, false, false);
            }

            WindowState = WindowState.Maximized;
        }

        #region IDisposable Support

        /// <summary>
        /// disposedValue makes repeated calls no-ops. The finalizer path (disposing false) skips
        /// the managed subscription but still clears Settings.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }

                // Because the subscription filters out null, this does not reset the edited fields
                // even if the subscription is still alive.
                Settings = null;

                disposedValue = true;
            }
        }

        ~WidgetSettingsViewModel()
        {
            Dispose(false);
        }

        // Этот код добавлен для корректной реализации шаблона высвобождаемого класса.
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because cleanup already ran through Dispose(true).
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
