/*
 * Extends DataGrid so that, once initialization finishes, it subscribes a handler to its own
 * Loaded event that reads the current ItemsSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Класс таблицы заказов.
    /// </summary>
    public class TestGrid :DataGrid
    {
        /// <inheritdoc />
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += (c, a) =>
            {
                var o = ItemsSource;
            };
        }
    }
}
