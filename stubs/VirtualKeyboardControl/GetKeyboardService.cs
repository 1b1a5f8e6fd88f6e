// Заглушка VirtualKeyboardControl (пакет не раздаётся): модальное окно правки текста вместо экранной клавиатуры.
using System.Windows;
using System.Windows.Controls;

namespace VirtualKeyboardControl
{
    /// <summary>
    /// Выдаёт экранную клавиатуру.
    /// </summary>
    public static class GetKeyboardService
    {
        public static VirtualKeyboard GetKeyboard() => new VirtualKeyboard();
    }

    /// <summary>
    /// Экранная клавиатура.
    /// </summary>
    public class VirtualKeyboard
    {
        /// <summary>
        /// Открыть окно правки текста; вернуть исправленный текст или, если окно закрыто, текст без изменений.
        /// </summary>
        public string ShowKeyboard(string text)
        {
            var box = new TextBox { Text = text, AcceptsReturn = true, MinHeight = 100 };
            var done = new Button { Content = "Готово", IsDefault = true };
            var window = new Window
            {
                Title = "Клавиатура",
                Width = 600,
                SizeToContent = SizeToContent.Height,
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new StackPanel { Children = { box, done } }
            };
            done.Click += (_, _) => window.DialogResult = true;
            return window.ShowDialog() == true ? box.Text : text;
        }
    }
}
