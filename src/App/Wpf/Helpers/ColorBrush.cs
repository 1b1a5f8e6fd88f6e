/*
 * Holds a fixed palette of shared WPF brushes, built once from hex color strings or taken from the
 * built-in Brushes set. All fields are set when the class is first used, so callers can read them
 * directly.
 */
using System.Windows.Media;

namespace CancelPlugin.App.Wpf.Helpers
{
    public static class ColorBrush
    {
        /// <summary>
        /// Hex codes in #RRGGBB form parse as fully opaque colors.
        /// </summary>
        public static readonly Brush Green = GetBrush("#C0E709");

        public static readonly Brush LightRed = GetBrush("#EF694B");
        public static readonly Brush Red = GetBrush("#ED5837");
        public static readonly Brush DarkRed = GetBrush("#D75031");

        public static readonly Brush LightOrange = GetBrush("#FFB119");
        public static readonly Brush Orange = GetBrush("#FFA800");
        public static readonly Brush DarkOrange = GetBrush("#F0970F");

        public static readonly Brush LightYellow = GetBrush("#FBF0DA");


        public static readonly Brush LightGray = GetBrush("#E8E8E8");

        /// <summary>
        /// Reuses the built-in brushes instead of parsing hex codes.
        /// </summary>
        public static readonly Brush White = Brushes.White;

        public static readonly Brush Black = Brushes.Black;

        public static readonly Brush Transparent = Brushes.Transparent;
        /// <summary>
        /// Parses a color string through BrushConverter. If the converted value is not a Brush,
        /// Transparent is used instead.
        /// </summary>
        private static Brush GetBrush(string colorCode)
        {
            return new BrushConverter().ConvertFromString(colorCode) as Brush ?? Brushes.Transparent;
        }
    }
}
