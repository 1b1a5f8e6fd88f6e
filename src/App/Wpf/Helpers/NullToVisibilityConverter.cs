/*
 * Turns a bound value into Visibility for hiding elements that have nothing to show; the reverse
 * direction passes values through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Конвертер для видимости любого элемента управления.
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            // Only null and the empty string collapse; any other object, including false, zero or
            // an empty collection, gives Visible.
            if (value is string)
                return string.IsNullOrEmpty(value.ToString()) ? Visibility.Collapsed : Visibility.Visible;
            return Visibility.Visible;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
