using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Native;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions;

namespace Vellalor.digiTICKET.Printing.SvgRendering.CasioIt9000
{
    /// <summary>
    /// The printer's raster: each dot row as packed bits, leftmost dot in the high bit, a set bit
    /// printing black. A 1 bpp bitmap holds black as palette index 0, so each byte is inverted.
    /// </summary>
    internal class CasioIt9000ImageConversion : RowByRowImageToBinaryConversion
    {
        private int _RowBytes;

        public override IEnumerable<PixelFormat> SupportedFormats
        {
            get { return new[] { PixelFormat.Format1bppIndexed }; }
        }

        protected override void WriteHeader(BITMAPINFOHEADER bmi, Stream writer)
        {
            _RowBytes = (bmi.Width + 7) / 8;
        }

        protected override void WriteRow(byte[] rowData, Stream writer)
        {
            for (var i = 0; i < _RowBytes && i < rowData.Length; i++)
            {
                writer.WriteByte((byte)~rowData[i]);
            }
        }

        protected override void WriteFooter(Stream writer)
        {
        }
    }
}
