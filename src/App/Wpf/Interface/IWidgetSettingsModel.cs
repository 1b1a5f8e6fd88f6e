using System.Reactive.Subjects;
using CancelPlugin.App.Wpf.Model;
using ReactiveUI;


namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary>
    /// Интерфейс модели настроек виджета.
    /// </summary>
    /// <seealso cref="ReactiveObject"/>
    public interface IWidgetSettingsModel
    {
        /// <summary>
        /// Субъект синхронизатор настроек.
        /// </summary>
        ISubject<PluginSettingsDto> PluginSettingSubject { get; set; }

        /// <summary>
        /// Настройки.
        /// </summary>
        PluginSettingsDto Settings { get; set; }

        /// <summary>
        /// Сохранить настройки.
        /// </summary>
        /// <param name="settings">Настройки плагина.</param>
        /// <returns>true - сохранено успешно / false - сбой сохранения.</returns>
        bool Save(PluginSettingsDto settings);
        
        /// <summary>
        /// Загрузить настройки плагина.
        /// </summary>
        void Load();

        /// <summary>
        /// Получить настройки.
        /// </summary>
        /// <returns>Настройки плагина.</returns>
        PluginSettingsDto GetSetting();
    }
}
