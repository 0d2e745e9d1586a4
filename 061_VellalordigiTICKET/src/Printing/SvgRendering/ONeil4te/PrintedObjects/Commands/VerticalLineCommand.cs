/*
 * Writes a vertical line as a length from its top point, taken from the current bounds each time
 * it is written. It can split, so a page break leaves each part drawing its own share of the
 * length.
 */
using System.Drawing;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal class VerticalLineCommand : Command
    {
        private const string VERTICAL_LINE_COMMAND = "@{0},{1}:VLINE,L{2},T{3}|\r\n"; //{0} = Y, {1} = X, {2} = Length, {3} = Thickness

        public float Thickness { get; private set; }
        public override CommandType Type { get { return CommandType.Ez; } }
        public override bool CanSplit { get { return true; } }

        private string CommandText
        {
            // Top 50, Left 10, Height 200 and Thickness 2 give "@50,10:VLINE,L200,T2|\r\n".
            // Splitting at y 150 leaves L100 above and L100 below.
            get { return Bounds.Height > 0 ? string.Format(VERTICAL_LINE_COMMAND, (int)Bounds.Top, (int)Bounds.Left, (int)Bounds.Height, (int)Thickness) : null; }
        }

        private VerticalLineCommand(RectangleF bounds, float thickness) : base(bounds)
        {
            Thickness = thickness;
        }

        public VerticalLineCommand(SvgLine line)
            : this(line.Bounds, line.StrokeWidth)
        { }

        protected override void WriteCommand(PrinterStream stream)
        {
            var commandText = CommandText;
            if (!string.IsNullOrEmpty(commandText))
            {
                stream.Write(commandText);
            }
        }

        protected override int GetCommandSize()
        {
            var commandText = CommandText;
            return string.IsNullOrEmpty(commandText) ? 0 : Encoding.ASCII.GetByteCount(commandText);
        }

        protected override Command Clone()
        {
            // The clone keeps the full bounds; Split then narrows both parts.
            return new VerticalLineCommand(Bounds, Thickness);
        }

        protected override void Clear()
        {
            // A zero height makes CommandText null, so the part writes nothing.
            Bounds = new RectangleF(Bounds.X, Bounds.Y, 0, 0);
        }
    }
}
