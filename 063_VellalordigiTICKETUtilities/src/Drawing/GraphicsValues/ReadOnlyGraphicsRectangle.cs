/*
 * Wraps a RectangleF with its DPI and graphics unit as a read-only value, exposing the rectangle's
 * edges and size directly and converting between units through GraphicsUnitConverter.
 */
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing.GraphicsValues
{
	public class ReadOnlyGraphicsRectangle :
		ReadOnlyGraphicsValue<RectangleF, SizeF>
	{
		public float Bottom
		{
			get { return this.Value.Bottom; }
		}

		public bool IsEmpty
		{
			get { return this.Value.IsEmpty; }
		}

		public float Left
		{
			get { return this.Value.Left; }
		}

		public float Right
		{
			get { return this.Value.Right; }
		}

		public float Top
		{
			get { return this.Value.Top; }
		}

		public float X
		{
			get { return this.Value.X; }
		}

		public float Y
		{
			get { return this.Value.Y; }
		}

		public float Width
		{
			get { return this.Value.Width; }
		}

		public float Height
		{
			get { return this.Value.Height; }
		}

		public ReadOnlyGraphicsRectangle(RectangleF value, SizeF dpi, GraphicsUnit unit)
			: base(value, dpi, unit)
		{ }

		/// <summary>
		/// Base-class hook for unit conversion; position and size are converted together by
		/// GraphicsUnitConverter using the given DPI.
		/// </summary>
		protected override RectangleF Convert(RectangleF value, GraphicsUnit fromUnit, GraphicsUnit toUnit, SizeF dpi)
		{
			return GraphicsUnitConverter.Convert(value, fromUnit, toUnit, dpi);
		}
	}
}
