namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Класс типов заказов
    /// </summary>
    public static class DeliveryType
    {
        /// <summary>
        /// Тип заказа - "Доставка"
        /// </summary>
        public static readonly string Delivery = "Доставка";

        /// <summary>
        /// Тип заказа - "Предзаказ"
        /// </summary>
        public static readonly string Preorder = "Предзаказ";
    }
}
