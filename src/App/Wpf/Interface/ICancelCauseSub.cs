using System;
using ReactiveUI;

namespace CancelPlugin.App.Wpf.Interface
{
    /// <summary>
    /// Интерфейс подтверждения отмены в форме отмены заказа.
    /// </summary>
    public interface ICancelCauseSub
    {
        /// <summary>
        /// Id заказа.
        /// </summary>
        Guid OrderId { get; set; }

        /// <summary>
        /// Причина отмены.
        /// </summary>
        Guid? CauseId { get; set; }
        
        /// <summary>
        /// Комментарий причина отмены.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Экран карточки заказа, в котором идёт навигация.
        /// </summary>
        IScreen Screen { get; set; }
        
        /// <summary>
        /// Высота элемента управления.
        /// </summary>
        double HeightControl { get; set; }
    }
}
