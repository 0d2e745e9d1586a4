/*
 * Fetches cached brushes and pens from a theme only when they would actually show, so callers can
 * skip drawing when the result is false.
 */
using System;
using System.Diagnostics.Contracts;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    internal static class MetroThemeExtends
    {
        [Pure]
        public static bool TryGetCachedVisibleBrush([NotNull] this MetroTheme source, Color color, out Brush result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A fully transparent color, with alpha 0, yields no brush and returns false without
            // asking the theme.
            result = color.A > 0 ? source.GetCachedBrush(color) : null;
            return result != null;
        }

        [Pure]
        public static bool TryGetCachedVisiblePen([NotNull] this MetroTheme source, Color color, float penThickness, out Pen result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Requires a color that is not fully transparent and a thickness above zero. A
            // thickness of 0.5 passes, while 0 or a negative value does not.
            if ((color.A > 0) && (penThickness > 0.0f))
            {
                result = source.GetCachedPen(color, penThickness);
            }
            else
            {
                result = null;
            }
            return result != null;
        }

        [Pure]
        public static bool TryGetCachedVisiblePen([NotNull] this MetroTheme source, PenDescriptor descriptor, out Pen result)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A null descriptor, or one whose IsVisible is false, gives false without asking the
            // theme.
            result = ((descriptor != null) && descriptor.IsVisible) ? source.GetCachedPen(descriptor) : null;
            return result != null;
        }
    }
}
