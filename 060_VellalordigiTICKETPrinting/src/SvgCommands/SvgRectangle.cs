/*
 * Represents a rectangle command with a fill colour, a stroke colour and a stroke width kept in
 * unscaled units and scaled by the horizontal scale only. Read and Write exchange the location,
 * the size and a positive stroke-width. Fill and stroke colour are not part of the XML here, so
 * they keep whatever values the instance already holds.
 */
#region Usings

using System.Drawing;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters;

#endregion

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgRectangle : SvgCommandBase
    {
        #region Constants

        private const string RECT = "rect";
        private const string STROKE_WIDTH = "stroke-width";

        #endregion
        #region Static

        /// <summary>
        /// Defaults for the parameterless constructor and the shorter internal overloads.
        /// </summary>
        private static readonly Color _DefaultFill = Color.White;
        private static readonly Color _DefaultStroke = Color.Black;

        #endregion
        #region Fields

        /// <summary>
        /// Unscaled width; StrokeWidth multiplies and divides it by Scale.Width, so with
        /// Scale.Width 2 an assigned 3 is stored as 1.5 and read back as 3.
        /// </summary>
        private float _UnscaledStrokeWidth;

        #endregion
        #region Properties

        public Color Fill
        {
            get;
            set;
        }

        public Color Stroke
        {
            get;
            set;
        }

        public float StrokeWidth
        {
            get { return this._UnscaledStrokeWidth * this.Scale.Width; }
            set { this._UnscaledStrokeWidth = value / this.Scale.Width; }
        }

        #endregion
        #region Constructors

        public SvgRectangle()
        {
            this.Stroke = _DefaultStroke;
            this.Fill = _DefaultFill;
        }

        /// <summary>
        /// No stroke width by default, so Write emits no stroke-width attribute for such a
        /// rectangle.
        /// </summary>
        internal SvgRectangle(PointF location, SizeF size) : this(location, size, _DefaultStroke, 0f, _DefaultFill)
        {
        }

        internal SvgRectangle(PointF location, SizeF size, float strokeWidth) : this(location, size, _DefaultStroke, strokeWidth, _DefaultFill)
        {
        }

        internal SvgRectangle(PointF location, SizeF size, Color stroke, float strokeWidth) : this(location, size, stroke, strokeWidth, Color.White)
        {
        }

        internal SvgRectangle(PointF location, SizeF size, Color stroke, float strokeWidth, Color fill) : base(location, size)
        {
            this.Stroke = stroke;
            // Stored unscaled as given, without the division the StrokeWidth setter applies.
            this._UnscaledStrokeWidth = strokeWidth;
            this.Fill = fill;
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
            var command = new SvgRectangle
            {
                Stroke = this.Stroke,
                _UnscaledStrokeWidth = this.StrokeWidth,
                Fill = this.Fill
            };
            this.CopyToClone(command);
            return command;
        }

        #endregion

        #region Implementation of ISvgCommand

        /// <summary>
        /// Reads the current instance from the provided <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader"/>
        public override void Read(XmlReader reader)
        {
            // Location and size come through the base helpers as unscaled relative values; a
            // missing stroke-width reads as 0.
            this.UnscaledRelativeLocation = ReadLocation(reader);
            this.UnscaledSize = ReadSize(reader);
            this._UnscaledStrokeWidth = ReadAttributeAs(reader, STROKE_WIDTH, 0f);
        }

        /// <summary>
        /// Writes the current instance to the specified <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer"/>
        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(RECT);
            // Location and Size are written, not the unscaled values Read assigned.
            WriteLocation(writer, this.Location);
            WriteSize(writer, this.Size);
            // Non-positive widths are skipped, matching the 0 default in Read.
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
