using System;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Причина отмены доставки.
    /// </summary>
    public class DeliveryCancelCauseDto
    {
        /// <summary>
        /// Id причины отмены в iiko.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Название.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Показывать ли причину в списке причин отмены.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Причина плагина, которой нет в iiko: отмена идёт с Id первой причины iiko.
        /// </summary>
        public bool IsVirtual { get; set; }
    }
}
