using System;
using System.Reactive.Subjects;
using CancelPlugin.App.Wpf.Interface;

namespace CancelPlugin.App.Helpers
{
    /// <summary>
    /// Коллекция субъектов.
    /// </summary>
    public static class RxOrderHelper
    {
        /// <summary>
        /// Обработчик событий перехода на экран описания заказа.
        /// </summary>
        public static readonly ISubject<Guid> NavigateOrder = new Subject<Guid>();

        /// <summary>
        /// Обработчик событий обновления информации в плагине.
        /// </summary>
        public static readonly ISubject<IOrderModel> UpdateOrderModel = new Subject<IOrderModel>();
        
        /// <summary>
        /// Обработчик событий отмены заказа.
        /// </summary>
        public static readonly ISubject<ICancelCauseSub> CancelOrder = new Subject<ICancelCauseSub>();

        /// <summary>
        /// Обработчик событий подтверждения заказа.
        /// </summary>
        public static readonly ISubject<Guid> ConfirmOrder = new Subject<Guid>();
    }
}
