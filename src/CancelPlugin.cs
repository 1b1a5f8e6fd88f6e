/*
 * Bootstraps the cancel plugin inside the Resto.Front host. It registers the widget settings and
 * order services, copies host services into the static PluginContext, and registers an operation
 * handler. It then makes sure a WPF dispatcher exists and shows the widget window on it. The order
 * matters because later steps read PluginContext.Logger and Application.Current. Dispose releases
 * the collected subscriptions and shuts down the WPF application only if this class started it.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Windows;
using Autofac;
using CancelPlugin.App.Handlers.IikoIntegration;
using CancelPlugin.App.Wpf.Interface;
using CancelPlugin.App.Wpf.Model;
using CancelPlugin.App.Wpf.Services;
using CancelPlugin.App.Wpf.View;
using Plugin.Extension;
using Resto.Front.Api;
using Application = System.Windows.Application;

namespace CancelPlugin
{
	public class InitPlugin : IDisposable
	{
		private readonly CompositeDisposable _disposables;
		private bool disposedValue;
		/// <summary>
		/// This field is static, so it is shared across instances. It stays null when the host
		/// already provided Application.Current, and Dispose then leaves that application running.
		/// </summary>
		private static Application _application;

		public InitPlugin(CompositeDisposable disposables)
		{
			_disposables = disposables;
			ServiceProvider.AddSingleton<IWidgetSettingsModel, WidgetSettingsModel>();
			ServiceProvider.AddSingleton<IOrderService, OrderService>();

			// This must run after the registrations above so IOrderService resolves, and before
			// the next line, which reads PluginContext.Logger.
			PluginContext.Initializing(ServiceProvider.Container);
			_disposables.AddOperation<ButtonWidgetSettingsHandler>(PluginContext.Logger);
			InitializeUiDispatcher();
			StartWidget();
			PluginContext.Logger.Information("Плагин CancelPlugin был успешно инициализирован");
		}

		private static void InitializeUiDispatcher()
		{
			// A host that already runs WPF keeps its own application and dispatcher; otherwise a
			// new one is started on a dedicated thread.
			if (Application.Current != null) return;
			var uiThreadStartedSignal = new ManualResetEvent(false);
			try
			{
				var uiThread = new Thread(() =>
				{
					// OnExplicitShutdown keeps the dispatcher alive after the last window closes;
					// it ends only through the Shutdown call in Dispose.
					var app = _application = new Application()
					{
						ShutdownMode = ShutdownMode.OnExplicitShutdown
					};
					StartupEventHandler onStartup = null;
					onStartup = (sender, e) =>
					{
						uiThreadStartedSignal.Set();
						app.Startup -= onStartup;
					};
					app.Startup += onStartup;
					app.Run();
				});
				// WPF requires an STA thread for its UI objects.
				uiThread.SetApartmentState(ApartmentState.STA);
				uiThread.Start();
				// This blocks until Startup fires, so Application.Current is set by the time
				// StartWidget runs.
				uiThreadStartedSignal.WaitOne();
			}
			finally
			{
				uiThreadStartedSignal.Dispose();
			}
		}

		private void StartWidget()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				var widget = new WidgetView();
				widget.Show();
			});
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_disposables?.Dispose();
					// Shutdown is marshalled onto the UI thread because the dispatcher belongs to
					// the thread that created the application.
					_application?.Dispatcher.Invoke(() => _application.Shutdown());
				}

				disposedValue = true;
			}

			PluginContext.Logger.Information("Виджет плагина отмены был успешно выгружен");
		}

		~InitPlugin()
		{
			// Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
			Dispose(false);
		}

		public void Dispose()
		{
			// Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal static class PluginContext
	{
		public static IOperationService Operations { get; private set; }
		public static INotificationService Notifications { get; private set; }
		public static Resto.Front.Api.Data.Security.ICredentials Credentials { get; private set; }
		public static Serilog.ILogger Logger { get; private set; }
		public static Resto.Front.Api.ILicensingService LicensingServices { get; private set; }
		public static Resto.Front.Api.IPluginIntegrationService IntegrationService { get; private set; }
		public static IOrderService OrderService { get; private set; }

		/// <summary>
		/// TryResolve leaves a service null when it is not registered. Only the operation service
		/// is required: if it is missing, the method throws ArgumentNullException before any
		/// property is assigned, so every other property may be null afterwards.
		/// </summary>
		public static void Initializing(this IContainer container)
		{
			container.TryResolve<IOperationService>(out var oper);
			container.TryResolve<INotificationService>(out var noty);
			container.TryResolve<Resto.Front.Api.Data.Security.ICredentials>(out var cred);
			container.TryResolve<Resto.Front.Api.ILicensingService>(out var licenService);
			container.TryResolve<Serilog.ILogger>(out var logger);
			container.TryResolve<Resto.Front.Api.IPluginIntegrationService>(out var plugins);
			container.TryResolve<IOrderService>(out var order);
			Operations = oper ?? throw new ArgumentNullException("Не удалось получить сервис операций iiko");
			Notifications = noty;
			Credentials = cred;
			IntegrationService = plugins;
			LicensingServices = licenService;
			Logger = logger;
			OrderService = order;
		}
	}
}
