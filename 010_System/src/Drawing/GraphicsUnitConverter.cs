/*
 * Converts lengths, points, sizes and rectangles between GraphicsUnit values by going through
 * inches. UnitsPerInch gives how many of a unit make one inch, and every Convert overload
 * multiplies by the target's count and divides by the source's. Pixel is the only unit whose count
 * depends on a resolution, so the dpi argument matters only when one side is Pixel; overloads
 * without one use 96. The scalar overloads widen int values and int resolutions to float and
 * funnel into one float formula, while the PointF, SizeF and RectangleF overloads scale X with
 * dpi.Width and Y with dpi.Height.
 */
using System;

namespace System.Drawing
{
    /// <summary>
    /// Provides conversion for GraphicsUnit values.
    /// </summary>
    public static class GraphicsUnitConverter
    {
        private const float DISPLAY_PER_INCH = 75;
        private const float DOCUMENT_PER_INCH = 300;
        private const float MM_PER_INCH = 25.4f;
        private const float POINT_PER_INCH = 72;
        /// <summary>
        /// World is treated as 72 per inch, the same as Point, so converting between those two
        /// leaves a value unchanged.
        /// </summary>
        private const float WORLD_PER_INCH = 72;
        private const float DEFAULT_DPI = 96;
        /// <summary>
        /// Default resolution for the geometric overloads, equal to DEFAULT_DPI on both axes.
        /// </summary>
        static readonly SizeF _DefaultDpi = new SizeF(96, 96);

        /// <summary>
        /// Returns how many of the given unit fit in one inch; for example Millimeter gives 25.4
        /// and Pixel at 120 dpi gives 120. An enum value outside the seven cases throws
        /// ArgumentOutOfRangeException, whichever side of the conversion it came from.
        /// </summary>
        static float UnitsPerInch(GraphicsUnit fromUnits, float dpi)
        {
            float pixelsPerInch;
            switch (fromUnits)
            {
                case GraphicsUnit.Document: pixelsPerInch = DOCUMENT_PER_INCH; break;
                case GraphicsUnit.Inch: pixelsPerInch = 1; break;
                case GraphicsUnit.Millimeter: pixelsPerInch = MM_PER_INCH; break;
                case GraphicsUnit.Display: pixelsPerInch = DISPLAY_PER_INCH; break;
                case GraphicsUnit.Pixel: pixelsPerInch = dpi; break;
                case GraphicsUnit.Point: pixelsPerInch = POINT_PER_INCH; break;
                case GraphicsUnit.World: pixelsPerInch = WORLD_PER_INCH; break;
                default: throw new ArgumentOutOfRangeException("fromUnits");
            }

            return pixelsPerInch;
        }

        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit) { return Convert(value, fromUnit, toUnit, DEFAULT_DPI); }
        /// <summary>
        /// Core formula: 10 millimeters to points is 10 * 72 / 25.4, about 28.35, and 192 pixels to
        /// inches at 96 dpi is 192 * 1 / 96 = 2. A dpi of zero with Pixel as the source divides by
        /// zero, which in float arithmetic gives Infinity or NaN rather than an exception.
        /// </summary>
        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, float dpi) { return (value * UnitsPerInch(toUnit, dpi)) / UnitsPerInch(fromUnit, dpi); }
        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, int dpi) { return Convert(value, fromUnit, toUnit, (float)dpi); }

        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit) { return Convert((float)value, fromUnit, toUnit, DEFAULT_DPI); }
        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit, float dpi) { return Convert((float)value, fromUnit, toUnit, dpi); }
        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit, int dpi) { return Convert((float)value, fromUnit, toUnit, dpi); }

        public static PointF Convert(PointF value, GraphicsUnit fromUnit, GraphicsUnit toUnit) { return Convert(value, fromUnit, toUnit, _DefaultDpi); }

        public static PointF Convert(PointF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            float fromUnitsPerDpiX = UnitsPerInch(fromUnit, dpi.Width);
            float toUnitsPerDpiX = UnitsPerInch(toUnit, dpi.Width);

            float fromUnitsPerDpiY, toUnitsPerDpiY;
            // With a square resolution the Y factors equal the X factors, so they are reused
            // instead of being looked up again.
            if (dpi.Width == dpi.Height)
            {
                fromUnitsPerDpiY = fromUnitsPerDpiX;
                toUnitsPerDpiY = toUnitsPerDpiX;
            }
            else
            {
                fromUnitsPerDpiY = UnitsPerInch(fromUnit, dpi.Height);
                toUnitsPerDpiY = UnitsPerInch(toUnit, dpi.Height);
            }

            return new PointF((value.X * toUnitsPerDpiX) / fromUnitsPerDpiX, (value.Y * toUnitsPerDpiY) / fromUnitsPerDpiY);
        }

        /// <summary>
        /// Declared with this, so it also works as an extension method on SizeF; the two-unit
        /// RectangleF overload is the same, the PointF one is not.
        /// </summary>
        public static SizeF Convert(this SizeF value, GraphicsUnit fromUnit, GraphicsUnit toUnit) { return Convert(value, fromUnit, toUnit, _DefaultDpi); }

        public static SizeF Convert(SizeF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            float fromUnitsPerDpiX = UnitsPerInch(fromUnit, dpi.Width);
            float toUnitsPerDpiX = UnitsPerInch(toUnit, dpi.Width);

            float fromUnitsPerDpiY, toUnitsPerDpiY;
            if (dpi.Width == dpi.Height)
            {
                fromUnitsPerDpiY = fromUnitsPerDpiX;
                toUnitsPerDpiY = toUnitsPerDpiX;
            }
            else
            {
                fromUnitsPerDpiY = UnitsPerInch(fromUnit, dpi.Height);
                toUnitsPerDpiY = UnitsPerInch(toUnit, dpi.Height);
            }

            return new SizeF((value.Width * toUnitsPerDpiX) / fromUnitsPerDpiX, (value.Height * toUnitsPerDpiY) / fromUnitsPerDpiY);
        }

        public static RectangleF Convert(this RectangleF value, GraphicsUnit fromUnit, GraphicsUnit toUnit) { return Convert(value, fromUnit, toUnit, _DefaultDpi); }

        public static RectangleF Convert(RectangleF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            float fromUnitsPerDpiX = UnitsPerInch(fromUnit, dpi.Width);
            float toUnitsPerDpiX = UnitsPerInch(toUnit, dpi.Width);

            float fromUnitsPerDpiY, toUnitsPerDpiY;
            if (dpi.Width == dpi.Height)
            {
                fromUnitsPerDpiY = fromUnitsPerDpiX;
                toUnitsPerDpiY = toUnitsPerDpiX;
            }
            else
            {
                fromUnitsPerDpiY = UnitsPerInch(fromUnit, dpi.Height);
                toUnitsPerDpiY = UnitsPerInch(toUnit, dpi.Height);
            }

            // Position and size are scaled by the same per-axis factors, so a rectangle at (96,
            // 48) of size 192 by 96 pixels at 96 dpi becomes one at (1, 0.5) of size 2 by 1
            // inches.
            return new RectangleF((value.X * toUnitsPerDpiX) / fromUnitsPerDpiX, (value.Y * toUnitsPerDpiY) / fromUnitsPerDpiY, (toUnitsPerDpiX * value.Width) / fromUnitsPerDpiX, (value.Height * toUnitsPerDpiY) / fromUnitsPerDpiY);
        }
    }
}
