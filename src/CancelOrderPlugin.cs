/*
 * This is the class iiko Front constructs. It registers the iiko services, the current credentials
 * and a file logger in the shared container, then starts the plugin through InitPlugin, which
 * Dispose releases.
 */
using System.Reactive.Disposables;
using Plugin.Extension;
using Plugin.Extension.Log;
using Resto.Front.Api;

namespace CancelPlugin
{
	/// <summary>
	/// Класс плагина, который создаёт iiko Front: регистрирует сервисы iiko и логгер и запускает плагин.
	/// </summary>
	public class CancelOrderPlugin : IFrontPlugin
	{
		private readonly InitPlugin _initPlugin;

		public CancelOrderPlugin()
		{
			ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Operations);
			ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Notifications);
			ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Integration);
			ServiceProvider.AddSingleton(Resto.Front.Api.PluginContext.Operations.GetCredentials());
			ServiceProvider.AddSingleton(PluginLogger.Create());
			// InitPlugin comes after the registrations because ServiceProvider builds its
			// container once, on first access to Container, from the registrations made before
			// that access.
			_initPlugin = new InitPlugin(new CompositeDisposable());
		}

		public void Dispose() => _initPlugin.Dispose();
	}
}
