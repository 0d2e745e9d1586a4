/*
 * Describes a rectangle in the SVG print layout with stroke and fill colours and a stroke width.
 * The width is stored unscaled and converted through Scale.Width whenever it is read or set. Read
 * and Write handle location, size and stroke-width only. The colours come from the constructors or
 * the properties, and default to a black stroke and a white fill.
 */
using System.Diagnostics;
using System.Drawing;
using System.Xml;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    [DebuggerDisplay("Rect: {Location}, {Size}, [{StrokeWidth}], F[{Stroke}], B[{Fill}]")]
    public class SvgRectangle : SvgCommandBase
    {
        private const string RECT = "rect";
        private const string STROKE_WIDTH = "stroke-width";

        private static readonly Color _DefaultFill = Color.White;
        private static readonly Color _DefaultStroke = Color.Black;

        private float _UnscaledStrokeWidth;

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

        /// <summary>
        /// The value is divided by Scale.Width on set and multiplied by it on get; for example,
        /// with Scale.Width 2, setting 3 stores 1.5 and reading returns 3.
        /// </summary>
        public float StrokeWidth { get { return _UnscaledStrokeWidth * Scale.Width; } set { _UnscaledStrokeWidth = value / Scale.Width; } }

        public SvgRectangle()
        {
            Stroke = _DefaultStroke;
            Fill = _DefaultFill;
        }

        internal SvgRectangle(PointF location, SizeF size) : this(location, size, _DefaultStroke, 0, _DefaultFill) { }
        internal SvgRectangle(PointF location, SizeF size, float strokeWidth) : this(location, size, _DefaultStroke, strokeWidth, _DefaultFill) { }
        internal SvgRectangle(PointF location, SizeF size, Color stroke, float strokeWidth) : this(location, size, stroke, strokeWidth, Color.White) { }
        /// <summary>
        /// The stroke width passed here is stored as if already unscaled, without the setter's
        /// division by Scale.Width.
        /// </summary>
        internal SvgRectangle(PointF location, SizeF size, Color stroke, float strokeWidth, Color fill) : base(location, size)
        {
            Stroke = stroke;
            _UnscaledStrokeWidth = strokeWidth;
            Fill = fill;
        }

        public override ISvgCommand Clone()
        {
            var command = new SvgRectangle()
            {
                Stroke = Stroke,
                _UnscaledStrokeWidth = StrokeWidth,
                Fill = Fill,
            };

            CopyToClone(command);

            return command;
        }

        public override void Read(XmlReader reader)
        {
            UnscaledRelativeLocation = ReadLocation(reader);
            UnscaledSize = ReadSize(reader);
            // A missing stroke-width attribute falls back to 0.
            _UnscaledStrokeWidth = ReadAttributeAs(reader, STROKE_WIDTH, 0f);
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(RECT);

            WriteLocation(writer, Location);
            WriteSize(writer, Size);

            // A zero width is left out of the output, and Read turns the missing attribute back
            // into 0.
            if (StrokeWidth > 0)
            {
                WriteAttribute(writer, STROKE_WIDTH, StrokeWidth);
            }

            writer.WriteEndElement();
        }
    }
}
