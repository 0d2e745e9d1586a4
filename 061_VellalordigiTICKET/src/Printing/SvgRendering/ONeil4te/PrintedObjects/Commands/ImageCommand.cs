/*
 * Encodes an SVG image into a finished byte block once, at construction, and writes that block
 * unchanged whenever the page is output. The command cannot split, so a page break leaves the
 * whole image above the break, and the clone below it is cleared so it writes nothing.
 */
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    /// <summary>
    /// An image sent in line-printer graphics: the page width of dot rows, the image at its left
    /// offset, compressed by ImageCompressor.
    /// </summary>
    internal class ImageCommand : Command
    {
        private byte[] _Data;

        public override CommandType Type { get { return CommandType.Lp; } }
        public override bool CanSplit { get { return false; } }

        private ImageCommand(RectangleF bounds, byte[] data) : base(bounds)
        {
            _Data = data;
        }

        public ImageCommand(SvgImage image)
            : this(image.Bounds, GetData(image))
        { }

        protected override void WriteCommand(PrinterStream stream)
        {
            if (_Data != null)
            {
                stream.Write(_Data, 0, _Data.Length);
            }
        }

        protected override int GetCommandSize()
        {
            return _Data == null ? 0 : _Data.Length;
        }

        protected override Command Clone()
        {
            // The clone gets the same array; Clear only nulls the clone's own field, so the
            // original keeps its data.
            return new ImageCommand(Bounds, _Data);
        }

        protected override void Clear()
        {
            _Data = null;
        }

        private static byte[] GetData(SvgImage image)
        {
            // Bounds are rounded to whole dots. The bitmap is Right wide, so the image lands at
            // its left offset: Left 40 and Width 100 give a 140-dot row.
            var bounds = Rectangle.Round(image.Bounds);
            using (var source = image.GetImage())
            using (var row = new Bitmap(bounds.Right, bounds.Height))
            using (var stream = new MemoryStream())
            {
                using (var graphics = Graphics.FromImage(row))
                {
                    // The white fill keeps the dots left of the image blank.
                    graphics.Clear(Color.White);
                    graphics.DrawImage(source, bounds.Left, 0, bounds.Width, bounds.Height);
                }
                ImageCompressor.Write(row, stream);
                return stream.ToArray();
            }
        }
    }
}
