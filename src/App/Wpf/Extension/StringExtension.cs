using System;
using System.Linq;

namespace CancelPlugin.App.Wpf.Extension
{
    /// <summary>
    /// Класс расширения для строки.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Проверить наличие слова в массиве.
        /// </summary>
        /// <param name="originArrayStr">Разделяемый массив;</param>
        /// <param name="charSplit">Разделяющий символ;</param>
        /// <param name="containsStr">Проверяемое слово.</param>
        /// <returns>true - найдено / false - не найдено.</returns>
        public static bool Contains(this string originArrayStr, char charSplit, string containsStr)
        {
            if (string.IsNullOrEmpty(originArrayStr) || string.IsNullOrEmpty(containsStr)) return false;
            var split = originArrayStr.ToLower().Split(charSplit).ToList();
            return split.Contains(containsStr.ToLower());
        }
    }
}
