/*
 * Wraps a Color as a ThemeAwareColor whose reference colors are white and the system window color,
 * for use as a background. FromColor is the only way to obtain an instance, and it hands out one
 * shared object per distinct Color from a static cache.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    public class ThemeAwareBackgroundColor : ThemeAwareColor
    {
        private static object _SyncRoot = new object();

        private static IDictionary<Color, ThemeAwareColor> _ThemeAwareColorCache = new Dictionary<Color, ThemeAwareColor>();

        /// <summary>
        /// White is the fixed color that the base class pairs with SystemColors.Window when it
        /// compares against this background.
        /// </summary>
        protected override Color CompareColor
        {
            get
            {
                return Color.White;
            }
        }

        protected override Color CompareSystemColor
        {
            get
            {
                return SystemColors.Window;
            }
        }

        private ThemeAwareBackgroundColor(Color value) : base(value)
        {
        }

        public static ThemeAwareColor FromColor(Color value)
        {
            ThemeAwareColor themeAwareColor;
            // On a miss, the new instance is stored, so later calls with an equal Color return the
            // same object. Color equality also compares names, so Color.White and an ARGB-built
            // white are separate keys.
            if (!ThemeAwareBackgroundColor._ThemeAwareColorCache.TryGetValue(value, out themeAwareColor))
            {
                themeAwareColor = new ThemeAwareBackgroundColor(value);
                ThemeAwareBackgroundColor._ThemeAwareColorCache[value] = themeAwareColor;
            }
            return themeAwareColor;
        }
    }
}
