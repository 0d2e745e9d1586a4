/*
 * Turns an SVG line into a single EZ-language HLINE printer command. The text is rebuilt from the
 * bounds and thickness each time it is needed, so the written bytes and the reported size come
 * from the same string. A width of zero produces no text at all.
 */
using System;
using System.Drawing;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal class HorizontalLineCommand : Command
    {
        private const string HORIZONTAL_LINE_COMMAND = "@{0},{1}:HLINE,L{2},T{3}|\r\n"; //{0} = Y, {1} = X, {2} = Length, {3} = Thickness
        private const int LINE_WIDTH_THRESHOLD = 200;

        public float Thickness { get; private set; }
        public override CommandType Type { get { return CommandType.Ez; } }
        public override bool CanSplit { get { return false; } }

        private string CommandText
        {
            get
            {
                // Lines wider than 200 get one extra unit of thickness, and all values are
                // truncated to integers. For example, Top 10.7, Left 5.2, Width 250 and Thickness
                // 2 give "@10,5:HLINE,L250,T3|" followed by CR LF.
                var thickness = (Thickness + (Bounds.Width > LINE_WIDTH_THRESHOLD ? 1 : 0));
                return Bounds.Width > 0 ? string.Format(HORIZONTAL_LINE_COMMAND, (int)Bounds.Top, (int)Bounds.Left, (int)Bounds.Width, (int)thickness) : null;
            }
        }

        private HorizontalLineCommand(RectangleF bounds, float thickness) : base(bounds)
        {
            Thickness = thickness;
        }

        public HorizontalLineCommand(SvgLine line)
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
            var size = 0;
            
            var commandText = CommandText;
            if (!string.IsNullOrEmpty(commandText))
            {
                // The size is the ASCII byte count of the same text that WriteCommand writes, and
                // it is 0 when nothing would be written.
                size = Encoding.ASCII.GetByteCount(commandText);
            }

            return size;
        }

        protected override Command Clone()
        {
            return new HorizontalLineCommand(Bounds, Thickness);
        }

        protected override void Clear()
        {
            // Zeroing the size while keeping the position makes CommandText null, so a cleared
            // line writes nothing and reports a size of 0.
            Bounds = new RectangleF(Bounds.X, Bounds.Y, 0, 0);
        }
    }
}
