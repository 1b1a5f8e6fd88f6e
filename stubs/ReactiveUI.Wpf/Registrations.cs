// Заглушка ReactiveUI.Wpf (пакет не раздаётся): ReactiveUI сам ищет класс ReactiveUI.Wpf.Registrations в сборке ReactiveUI.Wpf.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using Splat;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Регистрации WPF: активация представлений по Loaded/Unloaded и главный планировщик на диспетчере WPF
    /// (в тестах, где WPF нет, планировщик остаётся тем, что выбрал ReactiveUI).
    /// </summary>
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            if (!ModeDetector.InUnitTestRunner())
                RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => new DispatcherScheduler(Application.Current?.Dispatcher));
        }
    }

    /// <summary>
    /// Активация <see cref="FrameworkElement"/>: активен, пока загружен.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) => typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            var element = (FrameworkElement)view;
            var loaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                h => element.Loaded += h, h => element.Loaded -= h).Select(_ => true);
            var unloaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                h => element.Unloaded += h, h => element.Unloaded -= h).Select(_ => false);
            return loaded.Merge(unloaded).StartWith(element.IsLoaded).DistinctUntilChanged();
        }
    }
}
