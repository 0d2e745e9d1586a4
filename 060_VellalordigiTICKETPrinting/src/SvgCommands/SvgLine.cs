/*
 * Represents a straight line command as a start point plus a signed size delta, so the end point
 * is derived rather than stored. Stroke width is kept unscaled and is scaled on access by a factor
 * chosen from the inherited Scale and the line's direction. Read turns the x1/y1/x2/y2 attributes
 * into a start and a delta in unscaled units. Write emits coordinates from Location and Size, and
 * leaves out stroke and stroke-width when they equal the defaults Read would assume.
 */
#region Usings

using System.Drawing;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Drawing;

#endregion

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgLine : SvgCommandBase
    {
        #region Constants

        private const string LINE = "line";
        private const string STROKE = "stroke";
        private const string STROKE_WIDTH = "stroke-width";
        private const string X1_ELEMENT = "x1";
        private const string X2_ELEMENT = "x2";
        private const string Y1_ELEMENT = "y1";
        private const string Y2_ELEMENT = "y2";

        #endregion
        #region Fields

        /// <summary>
        /// Stroke width in unscaled units; StrokeWidth converts it to and from the scaled value
        /// through GetStrokeWidthScaleFactor.
        /// </summary>
        private float _UnscaledStrokeWidth;

        #endregion
        #region Properties

        /// <summary>
        /// Setting the end keeps the start fixed and rewrites Size as the difference, which may be
        /// negative: start (10,5) with end (4,5) gives Size (-6,0).
        /// </summary>
        public PointF EndLocation
        {
            get
            {
                var start = this.Location;
                var delta = this.Size;
                return new PointF(start.X + delta.Width, start.Y + delta.Height);
            }
            set
            {
                var start = this.Location;
                this.Size = new SizeF(value.X - start.X, value.Y - start.Y);
            }
        }

        /// <summary>
        /// Compares the unscaled height exactly with zero, so a nearly flat line still counts as
        /// diagonal.
        /// </summary>
        private bool IsHorizontal
        {
            get { return this.UnscaledSize.Height == 0f; }
        }

        private bool IsVertical
        {
            get { return this.UnscaledSize.Width == 0f; }
        }

        public float Length
        {
            get { return this.Location.GetDistanceTo(this.EndLocation); }
        }

        public Color Stroke
        {
            get;
            set;
        }

        public float StrokeWidth
        {
            get { return this._UnscaledStrokeWidth * this.GetStrokeWidthScaleFactor(); }
            // Divides by the same factor the getter multiplies by, so reading back returns the
            // assigned value as long as scale and direction stay unchanged.
            set { this._UnscaledStrokeWidth = value / this.GetStrokeWidthScaleFactor(); }
        }

        #region Calculated

        public float X1
        {
            get { return this.Location.X; }
        }

        public float X2
        {
            get { return this.Location.X + this.Size.Width; }
        }

        public float Y1
        {
            get { return this.Location.Y; }
        }

        public float Y2
        {
            get { return this.Location.Y + this.Size.Height; }
        }

        #endregion

        #endregion
        #region Constructors

        public SvgLine()
        {
            this.Stroke = Color.Black;
        }

        internal SvgLine(PointF location, SizeF size, float strokeWidth) : this(location, size, Color.Black, strokeWidth)
        {
        }

        /// <summary>
        /// The given width is stored as it is, in unscaled units, without the division the
        /// StrokeWidth setter applies.
        /// </summary>
        internal SvgLine(PointF location, SizeF size, Color stroke, float strokeWidth) : base(location, size)
        {
            this.Stroke = stroke;
            this._UnscaledStrokeWidth = strokeWidth;
        }

        /// <summary>
        /// Converts the end point into the delta form the base stores.
        /// </summary>
        internal SvgLine(PointF location, PointF endlocation, Color stroke, float strokeWidth) : this(location, new SizeF(endlocation.X - location.X, endlocation.Y - location.Y), stroke, strokeWidth)
        {
        }

        internal SvgLine(RectangleF bounds, Color stroke, float strokeWidth) : this(bounds.GetLocation(), bounds.GetSize(), stroke, strokeWidth)
        {
        }

        #endregion
        #region Methods

        #region Implementation of ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override ISvgCommand Clone()
        {
            var command = new SvgLine
            {
                Stroke = this.Stroke,
                _UnscaledStrokeWidth = this.StrokeWidth
            };
            this.CopyToClone(command);
            return command;
        }

        #endregion

        /// <summary>
        /// A horizontal line's thickness runs vertically, so it takes the vertical scale, and a
        /// vertical line takes the horizontal one. For a diagonal, each axis scale is weighted by
        /// the other axis's share of the unscaled extent: size 30 by 10 with Scale.Width 2 and
        /// Scale.Height 1 gives 1 × 0.75 + 2 × 0.25 = 1.25.
        /// </summary>
        private float GetStrokeWidthScaleFactor()
        {
            float strokeWidthScaleFactor;
            var scale = this.Scale;
            // Uniform scaling needs no direction check.
            if(scale.Height == scale.Width)
            {
                strokeWidthScaleFactor = scale.Height;
            }
            else
            {
                // A zero-length line is caught here because its height is zero, so the diagonal
                // branch never divides by zero.
                if(this.IsHorizontal)
                {
                    strokeWidthScaleFactor = scale.Height;
                }
                else if(this.IsVertical)
                {
                    strokeWidthScaleFactor = scale.Width;
                }
                else
                {
                    var x = System.Math.Abs(this.UnscaledSize.Width);
                    var y = System.Math.Abs(this.UnscaledSize.Height);
                    var totalUnscaled = x + y;
                    var xRatio = x / totalUnscaled;
                    var yRatio = y / totalUnscaled;
                    strokeWidthScaleFactor = scale.Height * xRatio + scale.Width * yRatio;
                }
            }
            return strokeWidthScaleFactor;
        }

        #region Implementation of ISvgCommand

        /// <summary>
        /// Reads the current instance from the provided <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader"/>
        public override void Read(XmlReader reader)
        {
            var x1 = ReadAttributeAs<float>(reader, X1_ELEMENT);
            var y1 = ReadAttributeAs<float>(reader, Y1_ELEMENT);
            var x2 = ReadAttributeAs<float>(reader, X2_ELEMENT);
            var y2 = ReadAttributeAs<float>(reader, Y2_ELEMENT);
            // Coordinates are stored as unscaled relative values, and the second point becomes a
            // delta from the first.
            this.UnscaledRelativeLocation = new PointF(x1, y1);
            this.UnscaledSize = new SizeF(x2 - x1, y2 - y1);
            this.Stroke = ReadAttributeAs(reader, STROKE, Color.Black, ColorTypeConverter.Default);
            // A missing stroke-width reads as 0, which Write then omits.
            this._UnscaledStrokeWidth = ReadAttributeAs(reader, STROKE_WIDTH, 0f);
        }

        /// <summary>
        /// Writes the current instance to the specified <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer"/>
        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(LINE);
            // Writes from Location and Size rather than the unscaled relative values Read
            // assigned.
            WriteAttribute(writer, X1_ELEMENT, this.Location.X);
            WriteAttribute(writer, Y1_ELEMENT, this.Location.Y);
            WriteAttribute(writer, X2_ELEMENT, this.Location.X + this.Size.Width);
            WriteAttribute(writer, Y2_ELEMENT, this.Location.Y + this.Size.Height);
            // Black is the default Read falls back to, so it is left out.
            if(this.Stroke != Color.Black)
            {
                WriteAttribute(writer, STROKE, ColorTypeConverter.Default, this.Stroke);
            }
            // Widths of zero or less are omitted, and Read maps a missing width back to 0.
            if (this.StrokeWidth > 0f)
            {
                WriteAttribute(writer, STROKE_WIDTH, this.StrokeWidth);
            }
            writer.WriteEndElement();
        }

        #endregion

        #endregion
    }
}
