/*
 * Wraps a RectangleF together with its DPI and unit through the GraphicsValue base, and exposes
 * its edges and size. Each setter rebuilds the whole rectangle and assigns it back to Value. Unit
 * conversion is done by GraphicsUnitConverter.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{
    public class GraphicsRectangle : GraphicsValue<System.Drawing.RectangleF, System.Drawing.SizeF>
    {
        public float Bottom { get { return Value.Bottom; } }
        public bool IsEmpty { get { return Value.IsEmpty; } }
        public float Left { get { return Value.Left; } }
        public float Right { get { return Value.Right; } }
        public float Top { get { return Value.Top; } }
        /// <summary>
        /// Each setter copies the other three fields into a new rectangle: setting X to 5 on
        /// (1,2,10,20) gives (5,2,10,20), and Right moves from 11 to 15.
        /// </summary>
        public float X { get { return Value.X; } set { this.Value = new System.Drawing.RectangleF(value, this.Value.Y, this.Value.Width, this.Value.Height); } }
        public float Y { get { return Value.Y; } set { this.Value = new System.Drawing.RectangleF(this.Value.X, value, this.Value.Width, this.Value.Height); } }
        public float Width { get { return Value.Width; } set { this.Value = new System.Drawing.RectangleF(this.Value.X, this.Value.Y, value, this.Value.Height); } }
        public float Height { get { return Value.Height; } set { this.Value = new System.Drawing.RectangleF(this.Value.X, this.Value.Y, this.Value.Width, value); } }

        public GraphicsRectangle(System.Drawing.RectangleF value, System.Drawing.SizeF dpi, System.Drawing.GraphicsUnit unit)
            : base(value, dpi, unit)
        { }

        /// <summary>
        /// Converts the rectangle from fromUnit to toUnit at the given DPI, for use by the base
        /// class.
        /// </summary>
        protected override System.Drawing.RectangleF Convert(System.Drawing.RectangleF value, System.Drawing.GraphicsUnit fromUnit, System.Drawing.GraphicsUnit toUnit, System.Drawing.SizeF dpi)
        {
            return System.Drawing.GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
        }
    }
}
