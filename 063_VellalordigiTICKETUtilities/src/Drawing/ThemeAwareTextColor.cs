/*
 * Wraps a Color as a ThemeAwareColor whose reference colors are black and the system window text
 * color, for use as a foreground. FromColor is the only way to obtain an instance, and it returns
 * one shared object per distinct Color from a static cache.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    public class ThemeAwareTextColor : ThemeAwareColor
    {
        private static object _SyncRoot = new object();

        private static IDictionary<Color, ThemeAwareColor> _ThemeAwareColorCache = new Dictionary<Color, ThemeAwareColor>();

        /// <summary>
        /// Black is paired with SystemColors.WindowText here, which mirrors the white and window
        /// pair used for backgrounds.
        /// </summary>
        protected override Color CompareColor
        {
            get
            {
                return Color.Black;
            }
        }

        protected override Color CompareSystemColor
        {
            get
            {
                return SystemColors.WindowText;
            }
        }

        private ThemeAwareTextColor(Color value) : base(value)
        {
        }

        public static ThemeAwareColor FromColor(Color value)
        {
            ThemeAwareColor themeAwareColor;
            // On a miss, the instance is created and cached, so equal Color keys share one object.
            // Named and ARGB-built colors with the same value are different keys.
            if (!ThemeAwareTextColor._ThemeAwareColorCache.TryGetValue(value, out themeAwareColor))
            {
                themeAwareColor = new ThemeAwareTextColor(value);
                ThemeAwareTextColor._ThemeAwareColorCache[value] = themeAwareColor;
            }
            return themeAwareColor;
        }
    }
}
