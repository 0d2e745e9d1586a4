/*
 * Supplies the SVG renderer for the printer named Rw420Printer: a ZPL stream renderer at 203 dots
 * per inch on both axes, printing inverted, without media sensor calibration and with compressed
 * ASCII graphic fields.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgRendering.Zpl;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Rw420
{
    public class Rw420ZplRendererProvider : ExtendedItemProvider<ISvgRenderer>
    {
        private static readonly IEnumerable<string> _SupportedPrinterNames = new List<string> { PRINTER_NAME };
        private const float DPI = 203.0f;

        internal const string NAME = "Rw420ZplRenderer";
        internal const string PRINTER_NAME = "Rw420Printer";

        /// <summary>
        /// Always succeeds and builds a new renderer with its own font converter on each call.
        /// </summary>
        protected override bool TryCreateItem(out ISvgRenderer result)
        {
            result = new ZplStreamRenderer(_SupportedPrinterNames, new SizeF(DPI, DPI), new Rw420FontConverter(), GetTargetBounds)
            {
                Orientation = ZplCommands.PrintOrientation.Inverted,
                CalibrateMediaSensor = false,
                GraphicFieldFormat = ZplCommands.GraphicFieldFormat.CompressedAscii
            };
            return true;
        }

        /// <summary>
        /// Ignores the stream: the target is always 820 wide from the origin, with infinite height
        /// so content length is not capped.
        /// </summary>
        private static RectangleF GetTargetBounds(Stream context)
        {
            return new RectangleF(0, 0, 820, float.PositiveInfinity);
        }
    }
}
