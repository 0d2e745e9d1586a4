using System;
using System.Drawing;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	/// <summary>
	/// A class representing a Line.
	/// </summary>
	public class SvgLine : SvgCommandBase
	{
		/// <summary>
		/// The Line element when reading or writing Xml.
		/// </summary>
		private const string LINE = "line";

		/// <summary>
		/// The Stroke element when reading or writing Xml.
		/// </summary>
		private const string STROKE = "stroke";

		/// <summary>
		/// The Stroke Width element when reading or writing Xml.
		/// </summary>
		private const string STROKE_WIDTH = "stroke-width";

		/// <summary>
		/// The X1 element when reading or writing Xml.
		/// </summary>
		private const string X1_ELEMENT = "x1";

		/// <summary>
		/// The X2 element when reading or writing Xml.
		/// </summary>
		private const string X2_ELEMENT = "x2";

		/// <summary>
		/// The Y1 element when reading or writing Xml.
		/// </summary>
		private const string Y1_ELEMENT = "y1";

		/// <summary>
		/// The Y2 element when reading or writing Xml.
		/// </summary>
		private const string Y2_ELEMENT = "y2";

		/// <summary>
		/// A private field for unscaled stroke width.
		/// </summary>
		private float _UnscaledStrokeWidth;
	    /// <summary>
	    /// Stroke color; the constructors default it to black, and black is never written to Xml.
	    /// </summary>
	    private Color _Stroke;

        /// <summary>
        /// Gets or sets the ending location of the line.
        /// </summary>
        public PointF EndLocation
		{
			// The end point is derived from Location plus Size. For example, Location (10, 5) with
			// Size (30, 0) gives an end of (40, 5).
			get
			{
				var locationF = Location;
				var sizeF = Size;
				return new PointF(locationF.X + sizeF.Width, locationF.Y + sizeF.Height);
			}
			// Setting the end keeps Location fixed and changes only Size. Size may become negative
			// when the end lies above or to the left of the start.
			set
			{
				var locationF = Location;
				Size = new SizeF(value.X - locationF.X, value.Y - locationF.Y);
			}
		}

		/// <summary>
		/// Gets whether or not the line is horizontal (ie. The height is zero).
		/// </summary>
		private bool IsHorizontal
		{
			// This is an exact float comparison on the unscaled size, so only a height of exactly
			// zero counts as horizontal.
			get { return UnscaledSize.Height == 0f; }
		}

		/// <summary>
		/// Gets whether or not the line is vertical (ie. The width is zero).
		/// </summary>
		private bool IsVertical
		{
			// This is an exact float comparison on the unscaled size, so only a width of exactly
			// zero counts as vertical.
			get { return UnscaledSize.Width == 0f; }
		}

		/// <summary>
		/// Gets the length of the line.
		/// </summary>
		public float Length
		{
			get { return Location.GetDistanceTo(EndLocation); }
		}

		/// <summary>
		/// Gets or sets the stroke color.
		/// </summary>
		public Color Stroke
		{
			get { return _Stroke; }
			set { _Stroke = value; }
		}

		/// <summary>
		/// Gets or sets the stroke width of the line.
		/// </summary>
		public float StrokeWidth
		{
			get
			{
				// The stored width is unscaled. Reading it applies the current scale factor, so
				// the result changes whenever Scale or the line's direction changes.
				return _UnscaledStrokeWidth*GetStrokeWidthScaleFactor();
			}
			set
			{
				// The inverse of the getter. It divides by the current factor so that reading the
				// value back returns the width that was set, as long as Scale and direction stay
				// the same. A factor of zero would make the stored width infinite or NaN.
				_UnscaledStrokeWidth = (value/GetStrokeWidthScaleFactor());
			}
		}

		/// <summary>
		/// Gets the X1 value.
		/// </summary>
		public float X1
		{
			get { return Location.X; }
		}

		/// <summary>
		/// Gets the X2 value.
		/// </summary>
		public float X2
		{
			get { return Location.X + Size.Width; }
		}

		/// <summary>
		/// Gets the Y1 value.
		/// </summary>
		public float Y1
		{
			get { return Location.Y; }
		}

		/// <summary>
		/// Gets the Y2 value.
		/// </summary>
		public float Y2
		{
			get { return Location.Y + Size.Height; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgLine"/> class.
		/// </summary>
		public SvgLine()
		{
			// Black is the default so that Read and Write agree: Write omits the stroke attribute
			// for black, and Read falls back to black.
			Stroke = Color.Black;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgLine"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="size">The size.</param>
		/// <param name="strokeWidth">The stroke width.</param>
		internal SvgLine(PointF location, SizeF size, float strokeWidth)
			: this(location, size, Color.Black, strokeWidth)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgLine"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="size">The size.</param>
		/// <param name="stroke">The stroke color.</param>
		/// <param name="strokeWidth">The stroke width.</param>
		internal SvgLine(PointF location, SizeF size, Color stroke, float strokeWidth)
			: base(location, size)
		{
			Stroke = stroke;
			// The width is stored as given and treated as already unscaled; it is not routed
			// through the StrokeWidth setter.
			_UnscaledStrokeWidth = strokeWidth;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgLine"/> class.
		/// </summary>
		/// <param name="location">The location.</param>
		/// <param name="endlocation">The end location.</param>
		/// <param name="stroke">The stroke color.</param>
		/// <param name="strokeWidth">The stroke width.</param>
		internal SvgLine(PointF location, PointF endlocation, Color stroke, float strokeWidth)
			: this(location, new SizeF(endlocation.X - location.X, endlocation.Y - location.Y), stroke, strokeWidth)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgLine"/> class.
		/// </summary>
		/// <param name="bounds">The bounds.</param>
		/// <param name="stroke">The stroke color.</param>
		/// <param name="strokeWidth">The stroke width.</param>
		internal SvgLine(RectangleF bounds, Color stroke, float strokeWidth)
			: this(bounds.GetLocation(), bounds.GetSize(), stroke, strokeWidth)
		{
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public override ISvgCommand Clone()
		{
			var result = new SvgLine
				{
					Stroke = Stroke,
					_UnscaledStrokeWidth = StrokeWidth,
				};
			// The base state, such as location, size and scale, is copied after the line-specific
			// fields.
			CopyToClone(result);
			return result;
		}

		/// <summary>
		/// Gets the stroke width scale.
		/// </summary>
		/// <returns></returns>
		private float GetStrokeWidthScaleFactor()
		{
			float scale;
			var scaleF = Scale;

			// With uniform scaling, the stroke thickness scales by that single factor whatever the
			// line's direction.
			if (scaleF.Height == scaleF.Width)
			{
				scale = scaleF.Height;
			}
			else
			{
				// A horizontal line's thickness runs vertically, so it takes the height scale.
				if (IsHorizontal)
				{
					scale = scaleF.Height;
				}
				else if (IsVertical)
				{
					// A vertical line's thickness runs horizontally, so it takes the width scale.
					scale = scaleF.Width;
				}
				else
				{
					// A diagonal line blends the two scales by how much the line runs along each
					// axis. Absolute values keep lines drawn backwards from going negative. A
					// zero-length line never reaches this branch, because it already counts as
					// horizontal.
					var absW = Math.Abs(UnscaledSize.Width);
					var absH = Math.Abs(UnscaledSize.Height);
					var factorsTotal = absW + absH;

					var w = absW/factorsTotal;
					var h = absH/factorsTotal;
					// The weights are crossed: the horizontal extent weights the height scale. For
					// example, a size of (30, 10) with a scale of (2, 1) gives 1×0.75 + 2×0.25 =
					// 1.25.
					scale = scaleF.Height*w + scaleF.Width*h;
				}
			}
			return scale;
		}

		/// <summary>
		/// Reads the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void Read(XmlReader reader)
		{
			var x1 = ReadAttributeAs<float>(reader, X1_ELEMENT);
			var y1 = ReadAttributeAs<float>(reader, Y1_ELEMENT);
			var x2 = ReadAttributeAs<float>(reader, X2_ELEMENT);
			var y2 = ReadAttributeAs<float>(reader, Y2_ELEMENT);
			// Xml holds two endpoints, which are stored as a relative location plus a size that
			// can be negative.
			UnscaledRelativeLocation = new PointF(x1, y1);
			UnscaledSize = new SizeF(x2 - x1, y2 - y1);
			Stroke = ReadAttributeAs<Color>(reader, STROKE, Color.Black, ColorTypeConverter.Default);
			// A missing stroke-width reads as 0, which matches Write leaving out widths that are
			// not positive.
			_UnscaledStrokeWidth = ReadAttributeAs<float>(reader, STROKE_WIDTH, 0f);
		}

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement(LINE);
			WriteAttribute(writer, X1_ELEMENT, Location.X);
			WriteAttribute(writer, Y1_ELEMENT, Location.Y);
			WriteAttribute(writer, X2_ELEMENT, Location.X + Size.Width);
			WriteAttribute(writer, Y2_ELEMENT, Location.Y + Size.Height);
			// Black is left out of the output because Read restores it as the default.
			if (Stroke != Color.Black)
			{
				WriteAttribute(writer, STROKE, ColorTypeConverter.Default, Stroke);
			}
			// Zero and negative widths are not written, and they read back as 0.
			if (StrokeWidth > 0f)
			{
				WriteAttribute(writer, STROKE_WIDTH, StrokeWidth);
			}
			writer.WriteEndElement();
		}
	}
}
