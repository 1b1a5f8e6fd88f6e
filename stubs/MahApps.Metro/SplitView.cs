// Заглушка MahApps.Metro (пакет не раздаётся): SplitView, содержимое и панель, которая видна, только пока открыта.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Содержимое и под ним панель <see cref="Pane"/>, видимая, пока <see cref="IsPaneOpen"/>.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class SplitView : StackPanel
    {
        public static readonly DependencyProperty IsPaneOpenProperty = DependencyProperty.Register(nameof(IsPaneOpen),
            typeof(bool), typeof(SplitView), new PropertyMetadata(false, (d, e) => ((SplitView)d).UpdatePane()));

        private UIElement _content;
        private UIElement _pane;

        public bool IsPaneOpen
        {
            get => (bool)GetValue(IsPaneOpenProperty);
            set => SetValue(IsPaneOpenProperty, value);
        }

        public UIElement Content
        {
            get => _content;
            set => _content = Replace(_content, value, 0);
        }

        public UIElement Pane
        {
            get => _pane;
            set
            {
                _pane = Replace(_pane, value, Children.Count);
                UpdatePane();
            }
        }

        private UIElement Replace(UIElement old, UIElement value, int index)
        {
            if (old != null)
                Children.Remove(old);
            if (value != null)
                Children.Insert(Math.Min(index, Children.Count), value);
            return value;
        }

        /// <summary>
        /// This stub stacks the pane under the content and collapses it when closed.
        /// MahApps.Metro's SplitView instead shows the pane beside the content, according to its
        /// display mode.
        /// </summary>
        private void UpdatePane()
        {
            if (_pane != null)
                _pane.Visibility = IsPaneOpen ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
