// Заглушка ReactiveUI.Wpf (пакет не раздаётся): показывает представление текущей модели представления маршрутизатора.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]

namespace ReactiveUI
{
    /// <summary>
    /// Показывает представление, которое <see cref="ViewLocator"/> находит для текущей модели представления <see cref="Router"/>.
    /// </summary>
    public class RoutedViewHost : ContentControl
    {
        private RoutingState _router;
        private IDisposable _subscription;

        public RoutingState Router
        {
            get => _router;
            set
            {
                _subscription?.Dispose();
                _router = value;
                _subscription = value?.CurrentViewModel.Subscribe(Show);
            }
        }

        private void Show(IRoutableViewModel viewModel)
        {
            var view = viewModel == null ? null : ViewLocator.Current.ResolveView(viewModel);
            if (view != null)
                view.ViewModel = viewModel;
            Content = view;
        }
    }
}
