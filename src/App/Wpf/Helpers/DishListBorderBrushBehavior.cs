/*
 * A WPF behavior for a Border that colors its border brush from the bound OrderStatus: light gray
 * for New, light orange for Pending, light red for Overdue. The color is applied when the Border
 * loads and again on every later status change once the behavior is attached.
 */
using System.Windows;
using CancelPlugin.App.Wpf.Helpers;
using Microsoft.Xaml.Behaviors;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Поведение статуса для элемента управления <see cref="System.Windows.Controls.Border"/>.
    /// </summary>
    public class DishListBorderBrushBehavior : Behavior<System.Windows.Controls.Border>
    {
        /// <summary>
        /// Свойство "Статус заказа".
        /// </summary>
        public static readonly DependencyProperty OrderStatusProperty =
            DependencyProperty.Register("OrderStatus", typeof(DeliveryOrderStatus), typeof(DishListBorderBrushBehavior),
                new PropertyMetadata(DeliveryOrderStatus.New));

        /// <summary>
        /// Статус заказа.
        /// </summary>
        public DeliveryOrderStatus OrderStatus
        {
            get => (DeliveryOrderStatus)GetValue(OrderStatusProperty);
            set => SetValue(OrderStatusProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // Loaded applies whatever status is current at that moment. This covers values set
            // before attachment, which OnPropertyChanged skips.
            AssociatedObject.Loaded += (e, a) => UpdateControl(OrderStatus);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Changes that arrive before attachment are ignored here because AssociatedObject is
            // still null.
            if (e.Property == OrderStatusProperty && AssociatedObject != null)
                UpdateControl((DeliveryOrderStatus)e.NewValue);
        }

        /// <summary>
        /// Обновить элемент управления.
        /// </summary>
        /// <param name="status">Статус заказа.</param>
        private void UpdateControl(DeliveryOrderStatus status)
        {
            // A status other than these three leaves the brush unchanged.
            if (status == DeliveryOrderStatus.New) AssociatedObject.BorderBrush = ColorBrush.LightGray;
            if (status == DeliveryOrderStatus.Pending) AssociatedObject.BorderBrush = ColorBrush.LightOrange;
            if (status == DeliveryOrderStatus.Overdue) AssociatedObject.BorderBrush = ColorBrush.LightRed;
        }
    }
}
