using System.Reactive.Subjects;

namespace CancelPlugin.App.Helpers
{
    /// <summary>
    /// Обработчик событий окна виджета.
    /// </summary>
    public static class RxWindowHelper
    {
        /// <summary>
        /// Состояние открытия окна.
        /// </summary>
        public static readonly ISubject<bool> WidgetOpenStatus = new Subject<bool>();
    }
}
