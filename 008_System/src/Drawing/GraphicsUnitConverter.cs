/*
 * Converts lengths, points, sizes and rectangles between graphics units by going through inches.
 * Each unit has a fixed count per inch, except Pixel, whose count is the dots per inch (dpi)
 * supplied. A value is multiplied by the target unit's count per inch and divided by the source
 * unit's count. Overloads that take no dpi use 96 on both axes. Integer inputs are widened to
 * float, and the GraphicsUnitCF overloads cast their units to GraphicsUnit, so every call ends in
 * the single-value formula or one of the two-axis methods.
 */
namespace System.Drawing
{
    using System;

    // Calculates the conversion factor between the various GdiPlus Units.
    public static class GraphicsUnitConverter
    {
        private const float DISPLAY_PER_INCH = 75;
        private const float DOCUMENT_PER_INCH = 300;
        private const float MM_PER_INCH = 25.4f;
        private const float POINT_PER_INCH = 72;
        private const float WORLD_PER_INCH = 72;

        /// <summary>
        /// The dpi used by every overload that is not given one; it only affects conversions to or
        /// from Pixel.
        /// </summary>
        private const float DEFAULT_DPI = 96; 

        static private readonly SizeF _DefaultDpi = new SizeF(DEFAULT_DPI, DEFAULT_DPI);

        /// <remarks>http://msdn.microsoft.com/en-us/library/aa965336.aspx</remarks>
        private static float UnitsPerInch(GraphicsUnit fromUnits, float dpi)
        {
            // Returns how many of the unit make one inch. Only Pixel reads dpi. Any value outside
            // the listed cases throws ArgumentOutOfRangeException, so an unknown unit fails on
            // either side of a conversion.
            switch (fromUnits)
            {
                case GraphicsUnit.Document: { return DOCUMENT_PER_INCH; }
                case GraphicsUnit.Inch: { return 1; }
                case GraphicsUnit.Millimeter: { return MM_PER_INCH; }
                case GraphicsUnit.Display: { return DISPLAY_PER_INCH; }
                case GraphicsUnit.Pixel: { return dpi; }
                case GraphicsUnit.Point: { return POINT_PER_INCH; }
                case GraphicsUnit.World: { return WORLD_PER_INCH; }
                default: { throw new ArgumentOutOfRangeException("fromUnits"); }
            }
        }

        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit, DEFAULT_DPI);
        }
        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, float dpi)
        {
            // Example: 96 pixels at dpi 96 to millimetres is 96 * 25.4 / 96 = 25.4; 1 inch to
            // points is 1 * 72 / 1 = 72. This is float arithmetic, so converting from Pixel with
            // dpi 0 gives Infinity (or NaN for a value of 0) rather than throwing.
            return (value * UnitsPerInch(toUnit, dpi)) / UnitsPerInch(fromUnit, dpi);
        }
        public static float Convert(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, int dpi)
        {
            // The int dpi is widened to float and goes through the same formula.
            return Convert(value, fromUnit, toUnit, (float)dpi);
        }

        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            // DEFAULT_DPI is a float, so this picks the int-value, float-dpi overload, which
            // widens the value and ends in the float formula.
            return Convert(value, fromUnit, toUnit, DEFAULT_DPI);
        }
        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit, float dpi)
        {
            return Convert((float)value, fromUnit, toUnit, dpi);
        }
        public static float Convert(int value, GraphicsUnit fromUnit, GraphicsUnit toUnit, int dpi)
        {
            return Convert((float)value, fromUnit, toUnit, dpi);
        }

        public static PointF Convert(PointF value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit, _DefaultDpi);
        }
        public static PointF Convert(PointF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            // Horizontal factors come from dpi.Width and vertical ones from dpi.Height, so pixels
            // can be non-square.
            float fromWidth = UnitsPerInch(fromUnit, dpi.Width);
            float toWidth = UnitsPerInch(toUnit, dpi.Width);
            float fromHeight, toHeight;
            // With equal dpi on both axes the width factors are reused, saving two lookups; the
            // result is the same either way.
            if (dpi.Width == dpi.Height)
            {
                fromHeight = fromWidth;
                toHeight = toWidth;
            }
            else
            {
                fromHeight = UnitsPerInch(fromUnit, dpi.Height);
                toHeight = UnitsPerInch(toUnit, dpi.Height);
            }
            // Example: point (96, 192) from Pixel to Inch at dpi (96, 192) gives (96 * 1 / 96, 192
            // * 1 / 192) = (1, 1).
            return new PointF((value.X * toWidth) / fromWidth, (value.Y * toHeight) / fromHeight);
        }

        public static SizeF Convert(SizeF value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit, _DefaultDpi);
        }
        public static SizeF Convert(SizeF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            float fromWidth = UnitsPerInch(fromUnit, dpi.Width);
            float toWidth = UnitsPerInch(toUnit, dpi.Width);
            float fromHeight, toHeight;
            if (dpi.Width == dpi.Height)
            {
                fromHeight = fromWidth;
                toHeight = toWidth;
            }
            else
            {
                fromHeight = UnitsPerInch(fromUnit, dpi.Height);
                toHeight = UnitsPerInch(toUnit, dpi.Height);
            }
            // Width scales with horizontal dpi and Height with vertical dpi, using the same
            // factors as the point overload.
            return new SizeF((value.Width * toWidth) / fromWidth, (value.Height * toHeight) / fromHeight);
        }

        public static RectangleF Convert(RectangleF value, GraphicsUnit fromUnit, GraphicsUnit toUnit)
        {
            return Convert(value, fromUnit, toUnit, _DefaultDpi);
        }
        public static RectangleF Convert(RectangleF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
        {
            float fromWidth = UnitsPerInch(fromUnit, dpi.Width);
            float toWidth = UnitsPerInch(toUnit, dpi.Width);
            float fromHeight, toHeight;
            if (dpi.Width == dpi.Height)
            {
                fromHeight = fromWidth;
                toHeight = toWidth;
            }
            else
            {
                fromHeight = UnitsPerInch(fromUnit, dpi.Height);
                toHeight = UnitsPerInch(toUnit, dpi.Height);
            }
            // Location and size are both scaled, X and Width horizontally, Y and Height
            // vertically, so the rectangle's origin moves as well as its extent.
            return new RectangleF((value.X * toWidth) / fromWidth, (value.Y * toHeight) / fromHeight,
                (value.Width * toWidth) / fromWidth, (value.Height * toHeight) / fromHeight);
        }


        /// <summary>
        /// These overloads are designed specifically to implement the GraphicsUnitConvertExtender's
        /// extension methods. GraphicsUnit (here GraphicsUnitCF, it is only a copy) is an Enum in
        /// all other platforms, but in CompactFramework it is a Struct. You can't mix a Struct and
        /// an Enum in the same extension method. Therefore the extension method needs to accept
        /// GraphicsUnitCF (until sdks change to be consistant), this is a round about solution to
        /// making that work correctly. When the underlaying enum of GraphisUnitCF is accessible
        /// via an extension method, this should be depricated and GraphicsUnitConvertExtender
        /// should be used directly.
        /// </summary>
        /// <seealso cref="GraphicsUnitConvertExtender"/>
        public static float Convert(float value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit); }
        /// <summary>
        /// Each of these casts both units to GraphicsUnit and hands off to the matching overload
        /// above, so results match that overload exactly.
        /// </summary>
        public static float Convert(float value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, float dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static float Convert(float value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, int dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static float Convert(int value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit); }
        public static float Convert(int value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, float dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static float Convert(int value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, int dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static PointF Convert(PointF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit); }
        public static PointF Convert(PointF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, SizeF dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static SizeF Convert(SizeF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit); }
        public static SizeF Convert(SizeF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, SizeF dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
        public static RectangleF Convert(RectangleF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, _DefaultDpi); }
        public static RectangleF Convert(RectangleF value, GraphicsUnitCF fromUnit, GraphicsUnitCF toUnit, SizeF dpi) { return Convert(value, (GraphicsUnit)fromUnit, (GraphicsUnit)toUnit, dpi); }
    }
}
