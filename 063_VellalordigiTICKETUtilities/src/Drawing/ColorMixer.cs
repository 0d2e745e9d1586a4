namespace Vellalor.digiTICKET.Utilities.Drawing
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides support for mixing colors to get a blended effect.
    /// </summary>
    public static class ColorMixer
    {
        /// <summary>
        /// Gets the translated background color.
        /// </summary>
        /// <param name="color">The color of the background.</param>
        /// <returns>The blended background color.</returns>
        public static Color GetBackgroundColor(Color color)
        {
            // If the system window color is white in RGB, the color comes back unchanged.
            // Otherwise its inverse is returned.
            return ColorMixer.GetColor(SystemColors.Window, Color.White, color);
        }

        /// <summary>
        /// Gets the translated foreground color.
        /// </summary>
        /// <param name="color">The color of the foreground.</param>
        /// <returns>The blended foreground color.</returns>
        public static Color GetForegroundColor(Color color)
        {
            return ColorMixer.GetColor(SystemColors.WindowText, Color.Black, color);
        }

        /// <summary>
        /// Gets the translated color.
        /// </summary>
        /// <param name="currentColor">The system color.</param>
        /// <param name="originalColor">The windows forms color.</param>
        /// <param name="setColor">The desired color.</param>
        /// <returns>The blended color.</returns>
        public static Color GetColor(Color currentColor, Color originalColor, Color setColor)
        {
            // Only R, G and B are compared; alpha is ignored.
            if ((originalColor.R == currentColor.R) && (originalColor.G == currentColor.G) && (originalColor.B == currentColor.B))
            {
                return setColor;
            }
            else
            {
                // The inverse is always opaque, and the alpha of setColor is dropped. For example,
                // (10, 200, 30) becomes (245, 55, 225).
                return System.Drawing.Color.FromArgb(255 - setColor.R, 255 - setColor.G, 255 - setColor.B);
            }
        }

        /// <summary>
        /// Combines (mixes) a background and foreground color, using the alpha value of the foreground color as opacity.
        /// </summary>
        /// <param name="background">The background color.</param>
        /// <param name="foreground">The foreground color.</param>
        /// <returns>The combined color.</returns>
        public static Color CombineColors(Color background, Color foreground)
        {
            // Foreground alpha 255 gives the foreground color and alpha 0 gives the background.
            // Channels are truncated, not rounded, and the result is always opaque.
            double opacity = foreground.A / 255D;
            double red = opacity * (foreground.R / 255D) + (1 - opacity) * (background.R / 255D);
            double green = opacity * (foreground.G / 255D) + (1 - opacity) * (background.G / 255D);
            double blue = opacity * (foreground.B / 255D) + (1 - opacity) * (background.B / 255D);
            return Color.FromArgb((int)(Limit(red, 0D, 1D) * 255D), (int)(Limit(green, 0D, 1D) * 255D), (int)(Limit(blue, 0D, 1D) * 255D));
        }

        /// <summary>
        /// Limits a value to a minumum or maximum.
        /// </summary>
        /// <typeparam name="T">Any value that supports numerics.</typeparam>
        /// <param name="value">The value to be evaluated against the limits.</param>
        /// <param name="minRange">The minumum for the range.</param>
        /// <param name="maxRange">The maximum for the range.</param>
        private static T Limit<T>(T value, T minRange, T maxRange) where T : IComparable<T>
        {
            if (value.CompareTo(minRange) < 0)
            {
                return minRange;
            }

            if (value.CompareTo(maxRange) > 0)
            {
                return maxRange;
            }

            return value;
        }

        /// <summary>
        /// Gets the expected foreground color so that a combination of both will create the
        /// desired color.
        /// </summary>
        /// <param name="desiredColor">The desired color.</param>
        /// <param name="background">The background color.</param>
        /// <param name="opacity">The opacity value.</param>
        /// <returns>The expected foreground color.</returns>
        public static Color GetDesiredColor(Color desiredColor, Color background, double opacity)
        {
            // This inverts CombineColors. Opacity 0 divides by zero. Infinity is clamped to the
            // range limit, and NaN becomes 0 because double.CompareTo orders NaN below every
            // number.
            double red = (desiredColor.R / 255D - (1 - opacity) * background.R / 255D) / opacity;
            double green = (desiredColor.G / 255D - (1 - opacity) * background.G / 255D) / opacity;
            double blue = (desiredColor.B / 255D - (1 - opacity) * background.B / 255D) / opacity;
            // Opacity is not clamped. A value outside 0..1 yields an alpha outside 0..255, which
            // Color.FromArgb rejects with ArgumentException.
            int alpha = (int)(opacity * 255);

            return Color.FromArgb(alpha, (int)(Limit(red, 0D, 1D) * 255D), (int)(Limit(green, 0D, 1D) * 255D), (int)(Limit(blue, 0D, 1D) * 255D));
        }
    }
}
