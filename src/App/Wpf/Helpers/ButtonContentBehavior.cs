/*
 * Sets the button's caption to FirstValue followed by SecondValue, so XAML can build the caption
 * from two separately bound strings.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Поведение изменения содержимого кнопки.
    /// </summary>
    public class ButtonContentBehavior : Behavior<Button>
    {
        /// <summary>
        /// Первый элемент.
        /// </summary>
        public static readonly DependencyProperty FirstValueProperty =
            DependencyProperty.Register("FirstValue", typeof(string), typeof(ButtonContentBehavior), new PropertyMetadata(string.Empty));
        
        /// <summary>
        /// Второй элемент.
        /// </summary>
        public static readonly DependencyProperty SecondValueProperty =
            DependencyProperty.Register("SecondValue", typeof(string), typeof(ButtonContentBehavior), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Первый элемент.
        /// </summary>
        public string FirstValue
        {
            get => (string)GetValue(FirstValueProperty);
            set => SetValue(FirstValueProperty, value);
        }

        /// <summary>
        /// Второй элемент.
        /// </summary>
        public string SecondValue
        {
            get => (string) GetValue(SecondValueProperty);
            set => SetValue(SecondValueProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // The handler runs on every Loaded event and is never removed. It reads both values at
            // that moment, so a value that changes while the button stays loaded is not shown
            // until the next Loaded.
            AssociatedObject.Loaded += (e, a) =>
            {
                // For example, FirstValue "A" and SecondValue "B" give "AB". If either value is
                // null or empty, which is the registered default, the content the button already
                // had is kept.
                AssociatedObject.Content = (!string.IsNullOrEmpty(FirstValue) 
                                            && !string.IsNullOrEmpty(SecondValue)) ? FirstValue + SecondValue : AssociatedObject.Content;
            };
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // This override only forwards to the base, so a change to FirstValue or SecondValue
            // does not rewrite the content by itself.
            base.OnPropertyChanged(e);
        }
    }
}
