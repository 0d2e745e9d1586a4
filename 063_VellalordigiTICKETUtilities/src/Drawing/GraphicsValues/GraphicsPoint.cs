/*
 * Keeps a PointF together with the dpi and graphics unit it is measured in, and hands conversion
 * of the point between units to GraphicsUnitConverter with the dpi passed in.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class GraphicsPoint : GraphicsValue<PointF, SizeF>
	{
		public GraphicsPoint(PointF value, SizeF dpi, GraphicsUnit unit)
			: base(value, dpi, unit)
		{
		}

		protected override PointF Convert(PointF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
		{
			return GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
		}
	}
}
