/*
 * Routable view model that carries a host screen, a height and a localized order-cancelled
 * message, which bound views observe through ReactiveUI change notifications.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Concurrency;
using Splat;

namespace CancelPlugin.App.Wpf.ViewModel
{
    public class CancelAnimationViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        [Reactive]
        public string OrderNumber { get; set; }
        [Reactive]
        public double Height { get; set; }

        public string UrlPathSegment { get; } = "/cancelAnimation";

        public IScreen HostScreen { get; }

        public CancelAnimationViewModel(IScreen screen, int orderNumber, double actualHeight)
        {
            HostScreen = screen;
            Height = actualHeight;
            // OrderNumber receives the full sentence rather than the bare number; for example, 42
            // becomes the message with 42 inserted.
            OrderNumber = $"Заказ номер {orderNumber} успешно отменён";
        }
    }
}
