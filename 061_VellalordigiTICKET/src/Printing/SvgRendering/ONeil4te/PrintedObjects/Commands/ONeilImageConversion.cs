/*
 * Converts 24-bit RGB image rows into a 1-bit-per-pixel stream for the printer, packing eight
 * pixels per byte, run-length encoding rows that have any dark pixel and folding runs of blank
 * rows into a single count. The methods rely on the order WriteHeader, then WriteRow for each row,
 * then WriteFooter. _Columns, _OutputLineBuffer and _BlankRowCount carry state between those
 * calls, and WriteHeader resets them for each image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.IO.Ports;
using System.Drawing.Imaging;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions;
using System.IO;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    class ONeilImageConversion : RowByRowImageToBinaryConversion
    {
        const byte B0 = 0;
        const byte B1 = 1;
        const byte B128 = 128;
        const byte B16 = 16;
        const byte B2 = 2;
        const byte B32 = 32;
        const byte B4 = 4;
        const byte B64 = 64;
        const byte B8 = 8;
        const byte COMRESSED_DATA_START = 71;
        const byte NOT_COMRESSED_DATA_START = 85;

        readonly int _PrinterWidth;

        int _Columns;
        byte[] _OutputLineBuffer;
        byte _BlankRowCount;

        /// <summary>
        /// Gets the pixel formats supported by this instance.
        /// </summary>
        /// <value>
        /// The pixel formats supported by this instance.
        /// </value>
        public override IEnumerable<PixelFormat> SupportedFormats
        {
            // Rows are read as three bytes per pixel, so only 24bpp input fits the indexing in
            // WriteRow.
            get { return new[] { PixelFormat.Format24bppRgb }; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ONeilImageConversion"/> class.
        /// </summary>
        /// <param name="printerWidth">The printer width in pixels.</param>
        public ONeilImageConversion(int printerWidth)
        {
            _PrinterWidth = printerWidth;
            // One bit per printer pixel, rounded up to whole bytes: 832 pixels give (832 + 7) / 8
            // = 104 bytes.
            _OutputLineBuffer = new byte[(_PrinterWidth + 7) / 8];
        }

        /// <summary>
        /// Writes the header image data.
        /// </summary>
        /// <param name="bmi">The bmi.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteHeader(BITMAPINFOHEADER bmi, Stream writer)
        {
            _BlankRowCount = 0;
            // Pixels beyond the printer width are dropped; a 1000-pixel-wide image is cut to 832
            // columns.
            _Columns = Math.Min(bmi.Width, _PrinterWidth);
            _OutputLineBuffer = new byte[(_PrinterWidth + 7) / 8];
        }

        /// <summary>
        /// Writes a row of the image data.
        /// </summary>
        /// <param name="rowData">The row data.</param>
        /// <param name="writer">The writer.</param>
        protected override void WriteRow(byte[] rowData, Stream writer)
        {
            for (var i = 0; i < _Columns; i += 8)
            {
                // Each pixel takes three bytes in the row, so pixel i starts at byte i * 3.
                var byteIndex = i * 3;

                byte val = 0;

                if (i >> 3 >= _PrinterWidth)
                {
                    break;
                }

                // A pixel prints as a set bit when its three channel bytes sum below 384, an
                // average under 128; (100, 100, 100) sums to 300 and is set. Pixels past _Columns
                // stay clear, and the first pixel of the group goes into the high bit.
                var bit = i < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B128 : B0;

                bit = i + 1 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B64 : B0;

                bit = i + 2 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B32 : B0;

                bit = i + 3 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B16 : B0;

                bit = i + 4 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B8 : B0;

                bit = i + 5 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B4 : B0;

                bit = i + 6 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B2 : B0;

                bit = i + 7 < _Columns ? (rowData[byteIndex++] + rowData[byteIndex++] + rowData[byteIndex++] < 384) : false;
                val |= bit ? B1 : B0;

                _OutputLineBuffer[i >> 3] = val;
            }

            // Blank rows are not sent. They are counted in _BlankRowCount and later written as a
            // single byte 65 followed by the count.
            var skipLine = true;
            for (var i = 0; i < _OutputLineBuffer.Length; i++)
            {
                if (_OutputLineBuffer[i] != B0)
                {
                    // Blank rows waiting in _BlankRowCount are flushed before this row's data so
                    // the vertical order is kept.
                    if (_BlankRowCount > 0)
                    {
                        writer.Write(new byte[] { 65, _BlankRowCount });
                        _BlankRowCount = 0;
                    }

                    skipLine = false;

                    var compressedLength = 0;
                    // Worst case is the start byte plus a value and count pair for every input
                    // byte, hence length * 2 + 1.
                    var compressedData = new byte[_OutputLineBuffer.Length * 2 + 1];

                    compressedData[compressedLength++] = COMRESSED_DATA_START;

                    var runCount = (byte)1;
                    // The data is written as value, count pairs; the first value opens a run of
                    // length one.
                    compressedData[compressedLength++] = _OutputLineBuffer[0];

                    for (var j = 1; j < _OutputLineBuffer.Length; j++)
                    {
                        // A run ends when the value changes or its count would pass 255, the most
                        // a byte can hold, so 300 equal bytes become runs of 255 and 45.
                        if (runCount > 254 || _OutputLineBuffer[j] != compressedData[compressedLength - 1])
                        {
                            compressedData[compressedLength++] = runCount;
                            compressedData[compressedLength++] = _OutputLineBuffer[j];

                            runCount = 0;
                        }
                        runCount++;
                    }
                    compressedData[compressedLength++] = runCount;

                    // If encoding did not shrink the row, the raw bytes are sent behind
                    // NOT_COMRESSED_DATA_START instead; 104 alternating bytes would encode to 209
                    // bytes and are sent raw.
                    if (compressedLength > _OutputLineBuffer.Length)
                    {
                        writer.WriteByte(NOT_COMRESSED_DATA_START);
                        writer.Write(_OutputLineBuffer);
                    }
                    else
                    {
                        writer.Write(compressedData, 0, compressedLength);
                    }
                    // Only the first non-zero byte is needed to know the row is not blank; the
                    // whole row has already been written.
                    break;
                }
            }

            if (skipLine)
            {
                _BlankRowCount++;
            }

            // The count is a byte, so it is flushed when it reaches 255 to keep it from wrapping
            // to zero.
            if (_BlankRowCount == 255)
            {
                writer.Write(new byte[] { 65, _BlankRowCount });
                _BlankRowCount = 0;
            }
        }

        /// <summary>
        /// Writes the footer image data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteFooter(Stream writer)
        {
            // Blank rows at the bottom of the image are still counted here and are only written
            // out now.
            if (_BlankRowCount > 0)
            {
                writer.Write(new byte[] { 65, _BlankRowCount });
            }
        }
    }
}
