/*
 * Turns 24 bpp rows into ZPL graphic data. WriteHeader must run first because it sets the width
 * that every row uses. Each row is packed to bits, written as hex and passed through a virtual
 * hook, which the compressed subclass replaces to encode that row against the row before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Native;
using System.Text;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Zpl
{
    /// <summary>
    /// Writes an image as a ZPL download-graphic command ("~DG" area:name.GRF, total bytes,
    /// bytes per row, then the rows in hex). A dot prints black when its R+G+B is below 384.
    /// </summary>
    internal class ZplImageConversion : RowByRowImageToBinaryConversion
    {
        private const string DOWNLOAD_GRAPHIC_FORMAT = "~DG{0}:{1}.GRF,{2},{3},";

        private readonly char _StorageArea;
        private readonly string _ImageName;
        private readonly Encoding _Encoding;
        private int _Width;

        public ZplImageConversion(char storageArea, string imageName, Encoding encoding)
        {
            _StorageArea = storageArea;
            _ImageName = imageName;
            _Encoding = encoding;
        }

        public override IEnumerable<PixelFormat> SupportedFormats
        {
            get { return new[] { PixelFormat.Format24bppRgb }; }
        }

        protected int BytesPerRow
        {
            // A width of 203 dots gives (203+7)/8 = 26 bytes, and the last 5 bits are padding.
            get { return (_Width + 7) / 8; }
        }

        protected override void WriteHeader(BITMAPINFOHEADER bmi, Stream writer)
        {
            _Width = bmi.Width;
            // The height is taken as absolute because a top-down bitmap stores it negative: width
            // 203 and height -100 declare 2600 bytes at 26 per row.
            Write(string.Format(DOWNLOAD_GRAPHIC_FORMAT, _StorageArea, _ImageName, BytesPerRow * Math.Abs(bmi.Height), BytesPerRow), writer);
        }

        protected override void WriteRow(byte[] rowData, Stream writer)
        {
            var row = new StringBuilder(BytesPerRow * 2);
            for (var i = 0; i < BytesPerRow; i++)
            {
                var value = 0;
                for (var bit = 0; bit < 8; bit++)
                {
                    var x = i * 8 + bit;
                    // Each pixel takes three bytes in 24 bpp data.
                    var byteIndex = x * 3;
                    // Padding bits past the width stay 0, so they print white.
                    if (x < _Width && rowData[byteIndex] + rowData[byteIndex + 1] + rowData[byteIndex + 2] < 384)
                    {
                        // The leftmost dot of each byte goes into the high bit.
                        value |= 0x80 >> bit;
                    }
                }
                // Each byte becomes two uppercase hex digits.
                row.Append(value.ToString("X2"));
            }
            WriteRow(row.ToString(), writer);
        }

        protected virtual void WriteRow(string hexRow, Stream writer)
        {
            Write(hexRow, writer);
        }

        protected override void WriteFooter(Stream writer)
        {
        }

        protected void Write(string value, Stream writer)
        {
            var bytes = _Encoding.GetBytes(value);
            writer.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// The download-graphic command with ZPL's ASCII compression: a run of one hex digit becomes
    /// a count (G–Y for 1–19, g–z for 20–400 in steps of 20) and the digit, zeros to the row's end
    /// become ",", ones "!", and a row equal to the one before becomes ":".
    /// </summary>
    internal class ZplCompressedImageConversion : ZplImageConversion
    {
        private string _PreviousRow;

        public ZplCompressedImageConversion(char storageArea, string imageName, Encoding encoding)
            : base(storageArea, imageName, encoding)
        {
        }

        protected override void WriteRow(string hexRow, Stream writer)
        {
            // A repeat row writes only ":"; the stored row is equal to it anyway.
            if (hexRow == _PreviousRow)
            {
                Write(":", writer);
                return;
            }
            _PreviousRow = hexRow;

            var result = new StringBuilder();
            // "3FF000" trims to "3FF" with tail ","; "30FFFF" ends at "30" with tail "!"; an
            // all-zero row becomes ",".
            var trimmed = hexRow.TrimEnd('0');
            var filled = hexRow.TrimEnd('F');
            var end = trimmed.Length;
            var tail = trimmed.Length < hexRow.Length ? "," : null;
            if (filled.Length < trimmed.Length)
            {
                end = filled.Length;
                tail = "!";
            }

            for (var i = 0; i < end;)
            {
                var run = 1;
                // A run stops at end, so the trimmed tail is never encoded as a run.
                while (i + run < end && hexRow[i + run] == hexRow[i])
                {
                    run++;
                }
                result.Append(GetCount(run)).Append(hexRow[i]);
                i += run;
            }
            Write(result.Append(tail).ToString(), writer);
        }

        private static string GetCount(int run)
        {
            var result = new StringBuilder();
            // A run of 45 gives "h" for 40, then "K" for 5. A run of 450 gives "z" for 400, "h"
            // for 40, then "P" for 10. A single digit gets no count.
            for (; run >= 20; run -= Math.Min(run / 20 * 20, 400))
            {
                result.Append((char)('g' + Math.Min(run / 20, 20) - 1));
            }
            if (run > 1)
            {
                result.Append((char)('G' + run - 1));
            }
            else if (run == 1 && result.Length > 0)
            {
                // After a multiple of 20, a leftover 1 needs "G": 21 becomes "gG".
                result.Append('G');
            }
            return result.ToString();
        }
    }
}
