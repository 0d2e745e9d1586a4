/*
 * Renders SVG print pages onto a monochrome bitmap 576 pixels wide and sends the result to the
 * device printer. CreateTarget allocates a bitmap with one bit per pixel in _TargetImage, and the
 * base renderer draws into its Graphics. RenderPageFooter then converts that same bitmap to the
 * printer's data format and writes it, so a target must exist before the footer runs. The printer
 * itself is looked up by name in the default printer store the first time it is needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Native;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter;

namespace Vellalor.digiTICKET.Printing.SvgRendering.CasioIt9000
{
    internal class CasioIt9000Renderer : SvgGraphicsRenderer
    {
        private const string PRINTER_NAME = "CasioIt9000Printer";
        private const float PAGE_WIDTH = 576f;

        private readonly IEnumerable<string> _SupportedPrinterNames = new List<string> { PRINTER_NAME };

        internal const string NAME = "CasioIt9000Device";

        private IPrinter _Printer;
        private Image _TargetImage;

        public string PrinterName { get { return PRINTER_NAME; } }

        public override IEnumerable<string> SupportedPrinterNames { get { return _SupportedPrinterNames; } }

        private IPrinter Printer 
        { 
            get 
            {
                if (_Printer == null)
                {
                    // Single throws unless exactly one stored printer has this name, compared
                    // case-insensitively; the match is cached for later calls.
                    _Printer = PrinterStore.Default.Single(x => string.Equals(x.Name, PrinterName, StringComparison.CurrentCultureIgnoreCase)); 
                }
                return _Printer;
            } 
        }

        protected override RectangleF GetTargetBounds(Graphics context)
        {
            // The height is unbounded, so layout is limited only by the page width.
            return new RectangleF(0, 0, PAGE_WIDTH, float.PositiveInfinity);
        }

        protected override Graphics CreateTarget(PrintJob printJob)
        {
            // Only the first page produced for the job sizes the target; if no page is produced,
            // page[0] throws.
            var page = printJob.CreateSvg(new RectangleF(0, 0, PAGE_WIDTH, float.PositiveInfinity)).ToArray();

            return CreateTarget(page[0]);
        }

        protected override Graphics CreateTarget(ISvgPage page)
        {
            return CreateTarget(page.Size.ToSize());
        }

        private Graphics CreateTarget(Size pageSize)
        {
            // The new bitmap replaces any earlier one in _TargetImage, and it is the bitmap that
            // RenderPageFooter later sends.
            _TargetImage = Win32.CreateBitmap(pageSize, PixelFormat.Format1bppIndexed);

            return Graphics.FromImage(_TargetImage);
        }

        protected override void Render(SvgBarcode value, Graphics target)
        {
            // This renderer does not draw barcodes; any barcode command stops rendering with this
            // exception.
            throw new NotSupportedException();
        }

        protected override void RenderPageFooter(ISvgPage page, Graphics target)
        {
            // Close is called in a finally block, so the printer is released even if the
            // conversion or the write throws.
            Printer.Open();
            try
            {
                var image = _TargetImage;

                ((Bitmap)image).SaveRaw("\\My Documents\\junk.bmp");

                var data = Utilities.Drawing.Imaging.ImageConverter.ImageConverter.Convert(image, new CasioIt9000ImageConversion());

                Printer.Write(data);
            }
            finally
            {
                Printer.Close();
            }
        }
    }
}
