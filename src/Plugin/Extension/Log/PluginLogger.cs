using System.IO;
using Serilog;

namespace Plugin.Extension.Log
{
    /// <summary>
    /// Логгер плагина.
    /// </summary>
    public static class PluginLogger
    {
        /// <summary>
        /// Создать логгер, который пишет в папку Logs рядом со сборкой плагина.
        /// </summary>
        public static ILogger Create() => new LoggerConfiguration()
            .WriteTo.File(Path.Combine(Path.GetDirectoryName(typeof(PluginLogger).Assembly.Location) ?? string.Empty,
                "Logs", "CancelPlugin.log"), rollingInterval: RollingInterval.Day)
            .CreateLogger();
    }
}
