/*
 * Builds printer command text and image data and sends them through IZebraPrinter, encoding each
 * piece of text with the printer's own Encoding before writing it. Images are first scaled and
 * dithered. They are then either streamed inline as a compressed CG bitmap, or packed as a PCX
 * file behind a CRC header so they can be stored on the printer. Stored forms are filled by
 * sending one value per line after a UF line. Variable fields are counted by occurrences of a
 * double-backslash marker. Setting-style actions such as reset go through SetGetDo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Printer;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Cpcl
{
    internal class CpclCommands : PrinterCommands
    {
        public const string PRINTER_CONFIG_LABEL = "\x1BV";
        public const string PRINTER_FORM_FEED = "\x0C";
        public const string PRINTER_STATUS = "\x1Bh";

        public override IList<FieldDescriptionData> GetVariableFields(string formatString)
        {
            if (formatString == null)
            {
                return null;
            }

            // One entry is made per marker, numbered from 1 and carrying null data; for example,
            // two markers give entries 1 and 2, and no markers give an empty list.
            var result = new FieldDescriptionData[CountVariableFields(formatString)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new FieldDescriptionData(i + 1, null);
            }
            return result;
        }

        public override void WriteStoredFormat(IZebraPrinter printer, string formatPathOnPrinter, Dictionary<int, string> vars)
        {
            // A null path or dictionary sends nothing at all; an empty dictionary still sends the
            // UF line alone.
            if (formatPathOnPrinter == null || vars == null) return;
            var keys = vars.Keys.OrderBy(k => k).ToArray();
            var offs = new StringBuilder();
            offs.AppendFormat("! UF {0}\r\n", formatPathOnPrinter);
            // Values go out one per line sorted by key, not in the dictionary's enumeration order;
            // the printer fills the stored form's fields in the order the lines arrive.
            foreach (var k in keys)
            {
                offs.AppendLine(vars[k]);
            }
            // The whole command is assembled first and sent in a single write.
            var data = printer.Encoding.GetBytes(offs.ToString());
            printer.Write(data, 0, data.Length);
        }

        public override string ReadFormatFromPrinter(IZebraPrinter printer, string filePathOnPrinter, TimeSpan maxTimeoutForRead)
        {
            // Reads the file through the "file.type" setting, with the file path as the value,
            // waiting no longer than the given timeout.
            return SetGetDo.Do(printer, "file.type", filePathOnPrinter, maxTimeoutForRead);
        }

        public void WritePcxImage(Bitmap imageData, int width, int height, Stream outputStream)
        {
            using (var stream = new MemoryStream())
            {
                DitheredImageProvider.WriteDitheredImage(imageData, stream);
                // The dithered image is rewound so that the PCX writer reads it from its first
                // byte instead of from its end.
                stream.Seek(0, SeekOrigin.Begin);
                WritePcxImage(stream, width, height, outputStream);
            }
        }

        public override void PrintImage(IZebraPrinter printer, Bitmap image, int x, int y, int width, int height, bool insideFormat)
        {
            using (var resized = ScaleImage(width, height, image))
            {
                // Rows are rounded up to whole bytes at one bit per pixel; for example, 201 pixels
                // give (201+7)/8 = 26 bytes.
                var imageBytesPerRow = (resized.Width + 7) / 8;
                // Outside a format, a label header carrying the resized height is sent first;
                // inside a format, only the CG line is sent.
                var command = !insideFormat ? string.Format("! 0 200 200 {0} 1\r\n", resized.Height) : string.Empty;
                command += string.Format("CG {0} {1} {2} {3} ", imageBytesPerRow, resized.Height, x, y);
                var data = printer.Encoding.GetBytes(command);
                printer.Write(data, 0, data.Length);
                // The compressed stream is closed by its using block before the closing line break
                // is written, so all bitmap bytes come before it.
                using (var outputStream = new CompressedBitmapOutputStreamCpcl(printer))
                {
                    DitheredImageProvider.WriteDitheredImage(resized, outputStream);
                }
                var cpclEnd = "\r\n";
                // Outside a format this method also closes and prints its own label; inside a format
                // the caller sends FORM and PRINT.
                if (!insideFormat)
                {
                    cpclEnd += "FORM\r\nPRINT\r\n";
                }
                var endData = printer.Encoding.GetBytes(cpclEnd);
                printer.Write(endData, 0, endData.Length);
            }
        }

        public override void StoreImage(IZebraPrinter printer, string printerDriveAndFileName, Bitmap image, int width, int height)
        {
            using (var resized = ScaleImage(width, height, image))
            {
                // After this line, the header sends the CRC16 of the PCX data, the 8.3 file name,
                // the data length in hex padded to 8 places, and a checksum, followed by the raw
                // PCX bytes.
                printer.WriteLine("! CISDFCRC16");
                using (Stream pcx = new MemoryStream())
                {
                    WritePcxImage(resized, width, height, pcx);
                    // Each CRC, checksum or copy step reads the stream to its end, so the stream
                    // is rewound before every read; otherwise a later step would see no data.
                    pcx.Seek(0, SeekOrigin.Begin);
                    printer.WriteLine(CpclCrcHeader.GetCrc16ForCertificateFilesOnly(pcx).ToUpper());
                    // Any drive part is dropped through PrinterFile.Parse, and ".PCX" is appended
                    // before the name is cut to 8.3 form.
                    printer.WriteLine(CpclCrcHeader.ConvertTo8Dot3(GetCorrectedFileName(printerDriveAndFileName)));
                    // The length is written in hex; for example, a 1000-byte PCX gives 3E8 before
                    // padding.
                    printer.WriteLine(CpclCrcHeader.StringPadToPlaces(8, "0", pcx.Length.ToString("X").ToUpperInvariant()));
                    pcx.Seek(0, SeekOrigin.Begin);
                    printer.WriteLine(CpclCrcHeader.GetChecksum(pcx).ToUpper());
                    pcx.Seek(0, SeekOrigin.Begin);
                    printer.Write(pcx);
                }
                var cpclCrcEnd = "\r\n";
                var endData = printer.Encoding.GetBytes(cpclCrcEnd);
                printer.Write(endData, 0, endData.Length);
            }
        }

        public override void Calibrate(IZebraPrinter printer)
        {
            var data = printer.Encoding.GetBytes(PRINTER_FORM_FEED);
            printer.Write(data, 0, data.Length);
        }

        public override void PrintConfigurationLabel(IZebraPrinter printer)
        {
            var data = printer.Encoding.GetBytes(PRINTER_CONFIG_LABEL);
            printer.Write(data, 0, data.Length);
        }

        public override void Reset(IZebraPrinter printer)
        {
            SetGetDo.Set(printer, "device.reset", string.Empty);
        }

        public override void RestoreDefaults(IZebraPrinter printer)
        {
            SetGetDo.Set(printer, "device.restore_defaults", "display");
            // A reset follows the restore-defaults setting within the same call.
            Reset(printer);
        }

        public override void SendCommand(IZebraPrinter printer, string command)
        {
            if (command != null)
            {
                // A null command is ignored; any other command gets a CR LF ending.
                var buffer = command + "\r\n";
                var data = printer.Encoding.GetBytes(buffer);
                printer.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Writes the PCX header for the specified size.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="outputStream">The output stream.</param>
        private static void WritePcxHeader(int width, int height, Stream outputStream)
        {
            // The header describes a monochrome image: one bit per pixel, one plane and 200 dpi on
            // both axes.
            var header = new PCX_HEADER(new Size(width, height))
            {
                Version = PCX_VERSION.PC_Paintbrush_Plus,
                BitsPerPixelPerPlane = 1, //Black Monocolor
                DpiX = 200,
                DpiY = 200,
                BitPlanes = 1, //Black Monocolor
            };
            outputStream.Write(header.Value, 0, header.Value.Length);
        }

        private static void WritePcxImage(Stream imageStream, int width, int height, Stream outputStream)
        {
            WritePcxHeader(width, height, outputStream);
            // The RLE encoder works on bytes per row; for example, a width of 384 gives 48.
            RleEncodedImage.RleEncode(imageStream, GetWidthOfImage(width), outputStream);
        }

        #region Privates

        protected static int CountVariableFields(string formatString)
        {
            return CountSubstringOccurences(formatString, "\\\\");
        }

        private static int CountSubstringOccurences(string stringToSearch, string subString)
        {
            var result = 0;
            var x = 0;

            // The loop ends when IndexOf returns -1.
            while (x >= 0)
            {
                x = stringToSearch.IndexOf(subString, x);

                if (x >= 0)
                {
                    ++result;
                    // The search resumes past the whole match, so matches never overlap; for
                    // example, three backslashes in a row count as one marker.
                    x = x + subString.Length;
                }
            }

            return result;
        }

        private static string GetCorrectedFileName(string printerDriveAndFileName)
        {
            return PrinterFile.Parse(printerDriveAndFileName).FileName + ".PCX";
        }

        private static int GetWidthOfImage(int width)
        {
            return (width + 7) / 8;
        }
        #endregion
        public static readonly string[] VersionPrefixes = { "SH", "H8", "C" };
    }
    #region Helper enumerations

    /// <summary>
    /// PCX file format versions.
    /// </summary>
    internal enum PCX_VERSION : byte
    {
        /// <summary>
        /// PC Paintbrush v2.5
        /// </summary>
        PC_Paintbrush_V25 = 0,
        /// <summary>
        /// Unknown, although from the same time period as version 3
        /// </summary>
        Unknown1 = 1,
        /// <summary>
        /// PC Paintbrush v2.8 w/palette
        /// </summary>
        PC_Paintbrush_V28_W_Palette = 2,
        /// <summary>
        /// PC Paintbrush v2.8 w/o palette
        /// </summary>
        PC_Paintbrush_V28 = 3,
        /// <summary>
        /// PC Paintbrush for Windows
        /// </summary>
        PC_Paintbrush_For_Windows = 4,
        /// <summary>
        /// PC Paintbrush v3.0 (and above)
        /// </summary>
        PC_Paintbrush_Plus = 5
    }
    #endregion
}
