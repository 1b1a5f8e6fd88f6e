/*
 * Shortens the displayed text: once loaded, a CountChar above zero cuts Text to that many
 * characters and appends "...", while the default of 0 leaves Text unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Класс расширения для элемента управления <see cref="TextBlock"/>.
    /// </summary>
    public class TextBlockExt : TextBlock
    {
        /// <summary>
        /// Свойство "Количество отображаемых символов".
        /// </summary>
        public static readonly DependencyProperty CountCharProperty =
            DependencyProperty.Register("CountChar", typeof(int), typeof(TextBlockExt), new PropertyMetadata(0));

        /// <summary>
        /// Количество отображаемых символов.
        /// </summary>
        public int CountChar
        {
            // Reads and writes go through the registered dependency property, so bindings and
            // styles can set CountChar.
            get => (int)GetValue(CountCharProperty);
            set => SetValue(CountCharProperty, value);
        }

        /// <inheritdoc />
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += (c, a) =>
            {
                // Runs once on Loaded, so Text set afterwards is not cut; for example "Доставка"
                // with CountChar 3 becomes "Дос...".
                if (!string.IsNullOrWhiteSpace(Text) && CountChar != 0 && Text.Length >= CountChar)
                    Text = Text.Substring(0, CountChar) + "...";
            };
        }
    }
}
