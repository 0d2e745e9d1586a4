/*
 * Holds a read-only SizeF with its DPI and unit through ReadOnlyGraphicsValue and exposes Width
 * and Height. Unit conversion is done by GraphicsUnitConverter.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{
    public class ReadOnlyGraphicsSize : ReadOnlyGraphicsValue<System.Drawing.SizeF>
    {
        public float Width { get { return Value.Width; } }
        public float Height { get { return Value.Height; } }

        public ReadOnlyGraphicsSize(
            System.Drawing.SizeF value, System.Drawing.SizeF dpi, System.Drawing.GraphicsUnit unit) :
            base(value, dpi, unit) { }
        protected override System.Drawing.SizeF Convert(System.Drawing.SizeF value,
            System.Drawing.GraphicsUnit fromUnit, System.Drawing.GraphicsUnit toUnit, System.Drawing.SizeF dpi) {
            return System.Drawing.GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
        }
    }
}
