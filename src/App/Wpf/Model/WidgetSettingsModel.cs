/*
 * Keeps the plugin settings as indented JSON in CancelPluginSettings.json, inside the folder that
 * the iiko integration service names. The constructor builds that path and loads the file at once,
 * so Settings holds either the file's contents or the PluginSettingsDto defaults. Save writes the
 * file first. Only if the write succeeds does it replace Settings and push the new object to
 * PluginSettingSubject, so subscribers see only settings that reached disk.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using CancelPlugin.App.Wpf.Interface;
using Newtonsoft.Json;
using ReactiveUI;
using Resto.Front.Api;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Модель настроек виджета: настройки хранятся в JSON-файле в папке конфигураций iiko.
    /// </summary>
    public class WidgetSettingsModel : ReactiveObject, IWidgetSettingsModel
    {
        /// <summary>
        /// Путь к файлу настроек.
        /// </summary>
        private readonly string _settingsPath;

        /// <inheritdoc />
        public ISubject<PluginSettingsDto> PluginSettingSubject { get; set; } = new Subject<PluginSettingsDto>();

        /// <inheritdoc />
        public PluginSettingsDto Settings { get; set; } = new PluginSettingsDto();

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="integrationService">Сервис интеграции iiko.</param>
        public WidgetSettingsModel(IPluginIntegrationService integrationService)
        {
            _settingsPath = Path.Combine(integrationService.GetConfigsDirectoryPath(), "CancelPluginSettings.json");
            Load();
        }

        /// <inheritdoc />
        public void Load()
        {
            // A missing file leaves the defaults (10, 15 and 15 minutes). A read or parse error is
            // not caught here, so it propagates out of the constructor.
            if (File.Exists(_settingsPath))
                Settings = JsonConvert.DeserializeObject<PluginSettingsDto>(File.ReadAllText(_settingsPath));
        }

        /// <inheritdoc />
        public PluginSettingsDto GetSetting() => Settings;

        /// <inheritdoc />
        public bool Save(PluginSettingsDto settings)
        {
            try
            {
                File.WriteAllText(_settingsPath, JsonConvert.SerializeObject(settings, Formatting.Indented));
            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, "При сохранении настроек плагина произошел сбой: {ExMessage}", e.Message);
                return false;
            }

            // Settings becomes the caller's own instance, not a copy, so later edits to that
            // object show up in Settings.
            Settings = settings;
            PluginSettingSubject.OnNext(settings);
            return true;
        }
    }
}
