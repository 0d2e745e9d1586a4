/*
 * Holds a width and height in a graphics unit, together with the horizontal and vertical
 * resolution they were measured at. Width and Height read the stored SizeF, and Convert passes
 * each unit change to GraphicsUnitConverter.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{
    public class GraphicsSize : GraphicsValue<System.Drawing.SizeF, System.Drawing.SizeF>
    {
        public float Width { get { return Value.Width; } }
        public float Height { get { return Value.Height; } }

        public GraphicsSize(float width, float height, float dpiX, float dpiY, System.Drawing.GraphicsUnit unit)
            : base(new System.Drawing.SizeF(width, height), new System.Drawing.SizeF(dpiX, dpiY), unit)
        { }

        /// <summary>
        /// Uses the same resolution on both axes.
        /// </summary>
        public GraphicsSize(float width, float height, float dpi, System.Drawing.GraphicsUnit unit)
            : this(width, height, dpi, dpi, unit)
        { }

        protected override System.Drawing.SizeF Convert(System.Drawing.SizeF value, System.Drawing.GraphicsUnit fromUnit, System.Drawing.GraphicsUnit toUnit, System.Drawing.SizeF dpi)
        {
            return System.Drawing.GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
        }
    }
}
