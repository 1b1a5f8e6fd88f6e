using System;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Блюдо в заказе.
    /// </summary>
    public class OrderDishDto : ReactiveObject
    {
        /// <summary>
        /// Id позиции заказа.
        /// </summary>
        public Guid PositionId { get; set; }

        /// <summary>
        /// Название блюда.
        /// </summary>
        public string NameDish { get; set; }

        /// <summary>
        /// Количество.
        /// </summary>
        public decimal Count { get; set; }

        /// <summary>
        /// Единица измерения.
        /// </summary>
        public string MeasuringUnitName { get; set; }

        /// <summary>
        /// Стоимость.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Модификаторы через ';'.
        /// </summary>
        public string Modifications { get; set; }

        /// <summary>
        /// Отмечено ли блюдо как отсутствующее.
        /// </summary>
        [Reactive]
        public bool IsCheckedDish { get; set; }
    }
}
