namespace CancelPlugin.App.Wpf.Model
{
    /// <summary>
    /// Настройки плагина.
    /// </summary>
    public class PluginSettingsDto
    {
        /// <summary>
        /// Через сколько минут после создания заказ переходит в статус "Предупреждение".
        /// </summary>
        public int MinutesToChangeStatus { get; set; } = 10;

        /// <summary>
        /// Шаг переноса времени доставки, минут.
        /// </summary>
        public int StepTimeTransferDelivery { get; set; } = 15;

        /// <summary>
        /// Шаг переноса времени предзаказа, минут.
        /// </summary>
        public int StepTimeTransferPreorder { get; set; } = 15;

        /// <summary>
        /// Источники заказов Яндекс.Еды через ';'.
        /// </summary>
        public string YandexEatSource { get; set; }

        /// <summary>
        /// Источники заказов Delivery Club через ';'.
        /// </summary>
        public string DeliveryClubSource { get; set; }

        /// <summary>
        /// Источники заказов своей доставки через ';'.
        /// </summary>
        public string OwnDeliverySource { get; set; }

        /// <summary>
        /// Прочие источники заказов через ';'.
        /// </summary>
        public string OtherSource { get; set; }

        /// <summary>
        /// Включено ли звуковое сопровождение.
        /// </summary>
        public bool IsEnableSoundNotification { get; set; }
    }
}
