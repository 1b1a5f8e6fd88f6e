/*
 * A Grid whose bool IsVisibility property drives its Visibility, so a plain boolean can be bound
 * without a converter.
 */
using System.Windows;
using System.Windows.Controls;

namespace CancelPlugin.App.Wpf.Helpers
{
    /// <summary>
    /// Кастомный класс элемента управления <see cref="Grid"/>.
    /// </summary>
    public class GridExtensionControl : Grid
    {
        /// <summary>
        /// Параметр видимости.
        /// </summary>
        public static readonly DependencyProperty IsVisibilityProperty =
            DependencyProperty.Register("IsVisibility", typeof(bool), typeof(GridExtensionControl),
                new PropertyMetadata(true));

        /// <summary>
        /// Параметр видимости.
        /// </summary>
        public bool IsVisibility
        {
            get => (bool)GetValue(IsVisibilityProperty);
            set => SetValue(IsVisibilityProperty, value);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only changes of IsVisibility are mapped: true gives Visible, and false gives
            // Collapsed, which also frees the layout space. Because the default true matches
            // Grid's default visibility, nothing changes until a different value is set.
            if (e.Property == IsVisibilityProperty)
                Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
