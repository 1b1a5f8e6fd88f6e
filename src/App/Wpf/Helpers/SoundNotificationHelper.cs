/*
 * Plays the plugin's order notification sounds from wav files in a folder beside the plugin
 * assembly. All three methods share one static SoundPlayer. Each method points the player at its
 * own file, starts playback, and logs any failure through the plugin logger instead of rethrowing.
 */
using System;
using System.IO;
using System.Media;
using System.Reflection;
using Resto.Front.Api;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Публичный статический класс звукового сопровождения заказа.
    /// </summary>
    public static class SoundNotificationHelper
    {
        /// <summary>
        /// Путь к папке с аудиоресурсами.
        /// </summary>
        private static readonly string SoundFolderPath = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
            ?? string.Empty, @"App\Wpf\Resource\Sound");

        /// <summary>
        /// Плеер воспроизведения аудиофайла.
        /// </summary>
        private static readonly SoundPlayer Player = new();

        /// <summary>
        /// Воспроизвести "предупреждение о просрочке заказа".
        /// </summary>
        public static void Pending()
        {
            // The folder is resolved once, on first use of the class; when the assembly directory
            // is null the folder path becomes relative, resolved against the current directory.
            var path = Path.Combine(SoundFolderPath, "Pending.wav");
            try
            {
                Player.SoundLocation = path;
                // A missing or unreadable file surfaces as an exception from Play, which is logged
                // as a warning with the path and message.
                Player.Play();
            }
            catch (Exception e)
            {
                PluginContext.Logger.Warning(e, "При воспроизведении звука {Sound} произошел сбой {ExMessage}", path, e.Message);
            }
        }
        
        /// <summary>
        /// Воспроизвести "новый заказ".
        /// </summary>
        public static void New()
        {
            var path = Path.Combine(SoundFolderPath, "New.wav");
            try
            {
                // Reassigning SoundLocation on the shared player replaces whichever file a
                // previous call loaded.
                Player.SoundLocation = path;
                Player.Play();
            }
            catch (Exception e)
            {
                PluginContext.Logger.Warning(e, "При воспроизведении звука {Sound} произошел сбой {ExMessage}", path, e.Message);
            }
        }
        
        /// <summary>
        /// Воспроизвести "просроченный заказ".
        /// </summary>
        public static void Overdue()
        {
            var path = Path.Combine(SoundFolderPath, "Overdue.wav");
            try
            {
                Player.SoundLocation = path;
                Player.Play();
            }
            catch (Exception e)
            {
                PluginContext.Logger.Warning(e, "При воспроизведении звука {Sound} произошел сбой {ExMessage}", path, e.Message);
            }
        }
    }
}
