using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl
{
    /// <summary>
    /// Responsible for sending commands to the printer (ZPL language).
    /// </summary>
    internal class ZplCommands : PrinterCommands
    {
        //-----------------------------------------------------------------------------------------

        public const char STX = (char)2;
        public const char ETX = (char)3;

        /// <summary>
        /// The ~ character.
        /// </summary>
        private const string TILDE = "~";

        /// <summary>
        /// ~ character.
        /// </summary>
        public const string COMMAND_PREFIX = TILDE;

        /// <summary>
        /// The <see cref="https://www.zebra.com/content/dam/zebra/manuals/printers/common/programming/zpl-zbi2-pm-en.pdf">ZPL command ^ character.</see>
        /// Used to start a new format or begin a new ZPL command.  Required at the beginning
        /// of every ZPL format.
        /// </summary>
        public const string FORMAT_PREFIX = "\u001E";

        /// <summary>
        /// Separates ZPL commands and variable data within a format.
        /// </summary>
        public const string DELIMITER = "\u001F";

        /// <summary>
        /// Calibrates the printer's media sensor and establishes the media type: continuous, non-continuous, or to use the value you entered with the ~JS command.
        /// </summary>
        public const string PRINTER_CALIBRATE = TILDE + "JC";
        /// <summary>
        /// Prints a configuration label used to verify the setup of the printer.  The label contains information on printer darkness, country language, tear-off position,
        /// memory, firmware version, and ON/OFF status of optional accessories such as serial or parallel communications cards.
        /// </summary>
        public const string PRINTER_CONFIG_LABEL = TILDE + "WC";
        /// <summary>
        /// Returns information including model name, dpi, memory and firmware version.
        /// </summary>
        public const string PRINTER_INFO = TILDE + "HI";
        /// <summary>
        /// Returns total amount of RAM, amount of RAM currently allocated to store downloaded formats, and graphics and a representation of RAM based
        /// on a label 104 mm wide (4.1 in.) by 25.4 mm long (1 in.).
        /// </summary>
        public const string PRINTER_MEMORY_INFO = TILDE + "HM";
        /// <summary>
        /// Returns battery and power info.
        /// </summary>
        public const string PRINTER_BATTERY_INFO = TILDE + "HB";
        /// <summary>
        /// Putting the printer into this state cancels all batches and jobs, returns exit code array to zero, and resets the communications interface.
        /// </summary>
        public const string PRINTER_RESET = TILDE + "JR";
        /// <summary>
        /// <see href="https://www.zebra.com/content/dam/zebra/manuals/printers/mobile/programming/zpl-gk-gt-series-Printer7.pdf">The purpose of the Set Configuration command is
        /// to define values the printer uses when it calculates new media tracking points.</see>.
        /// </summary>
        public const string PRINTER_RESTORE_DEFAULTS = "";
        /// <summary>
        /// Provides a full character printer status using the HOST STATUS RETURN command.
        /// </summary>
        public const string PRINTER_STATUS = TILDE + "HS";

        //-----------------------------------------------------------------------------------------

        public override IList<FieldDescriptionData> GetVariableFields(string formatString)
        {
            if (formatString == null)
            {
                return null;
            }

            List<FieldDescriptionData> fnFields = new List<FieldDescriptionData>();
            var caret = "^";
            int searchIx = 0;

            var result = FindNextFnCommand(caret, searchIx, formatString);

            while (result.Index > -1)
            {
                var commandType = result.CommandType;
                
                // 3 = "^FN".Length
                searchIx = result.Index + 3;

                switch (commandType)
                {
                    // Sets the prefix character.
                    case CommandType.CC:
                        caret = formatString.Substring(searchIx, 1);
                        break;

                    // Used to specify a field that accepts variable data from the serial port.
                    case CommandType.FN:
                        int endOfFnCommand = IndexOf(formatString, new string[]{caret, FORMAT_PREFIX}, searchIx, StringComparison.OrdinalIgnoreCase);

                        if (endOfFnCommand > -1)
                        {
                            string value = formatString.Substring(searchIx, endOfFnCommand - searchIx);
                            var descriptor = ParseFnCommand(value);

                            // Only add the descriptor if the field number has not been seen in the format.
                            int fnIndex = FindOccurance(fnFields, descriptor);

                            if (fnIndex == -1)
                            {
                                fnFields.Add(descriptor);
                            }
                            else
                            {
                                // If the descriptor is not null AND the field number has already been added, they're both the same field number AND this new field is named,
                                // remove the old field and add the new one, which could may have the same field number.  The case for this scenario happens when a user
                                // uploads a format with no field name to the printer AND will use the ^FN field number as the field's name; e.g. ^FN1 will be field 1.
                                if ((descriptor != null) && (descriptor.Name != null))
                                {
                                    fnFields.RemoveAt(fnIndex);
                                    fnFields.Add(descriptor);
                                }
                            }
                        }

                        break;
                }

                result = FindNextFnCommand(caret, searchIx, formatString);
            }

            return fnFields;
        }

        public override void WriteStoredFormat(IZebraPrinter printer, string formatPathOnPrinter, Dictionary<int, string> vars)
        {
            if (formatPathOnPrinter != null && vars != null)
            {
                var formatBuilder = new StringBuilder();

                formatBuilder.AppendFormat("^XA\r\n^XF{0}^FS\r\n", formatPathOnPrinter);

                foreach (var index in vars.Keys)
                {
                    formatBuilder.AppendFormat("^FN{0}^FD{1}^FS\r\n", index, vars[index]);
                }

                formatBuilder.Append("^XZ");

                var bytes = printer.Encoding.GetBytes(ZPLUtilities.DecorateWithFormatPrefix(formatBuilder.ToString()));
                printer.Write(bytes, 0, bytes.Length);
            }
        }

        public override string ReadFormatFromPrinter(IZebraPrinter printer, string filePathOnPrinter, TimeSpan maxTimeoutForRead)
        {
            return String.IsNullOrEmpty(filePathOnPrinter) ? null : printer.WriteAndReadResponse(
                String.Format("^XA^HF{0}^XZ", filePathOnPrinter), maxTimeoutForRead);
        }

        //-----------------------------------------------------------------------------------------

        /// <summary>
        /// Prints the bitmap.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="image">The image.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="insideFormat">if set to <c>true</c> [inside format].</param>
        public override void PrintImage(IZebraPrinter printer, Bitmap image, int x, int y, int width, int height, bool insideFormat)
        {
            // Take the smaller of the values to ensure proper aspect ratio
            using (var scaledImage = ScaleImage(width, height, image))
            {
                int rowLengthInBytes = (scaledImage.Width + 7) / 8;
                int totalBytes = rowLengthInBytes * scaledImage.Height;

                // GF - graphic field
                // "A" - uncompressed graphic data format
                // Total number of bytes in graphic field = rowLengthInBytes * print height of image        
                // number of bytes per row
                // then add the body data
                var formatString = !insideFormat ? "^XA" : String.Empty;
                formatString += String.Format("^FO{0},{1}^GFA,{2},{2},{3},", x, y, totalBytes, rowLengthInBytes);

                SendBitmapToPrinter(printer, scaledImage, ZPLUtilities.DecorateWithFormatPrefix(formatString));
            }

            // End Format command   ^XZ     (NOTE:  We don't send this command if we're building our own format (insideFormat == TRUE)
            if (!insideFormat)
            {
                string endFormat = ZPLUtilities.DecorateWithFormatPrefix("^XZ");
                byte[] bytesEndFormat = printer.Encoding.GetBytes(endFormat);
                printer.Write(bytesEndFormat, 0, bytesEndFormat.Length);
            }
        }

        /// <summary>
        /// Stores the bitmap on the printer.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="printerDriveAndFileName">The drive and file name on the printer.</param>
        /// <param name="image">The image.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public override void StoreImage(IZebraPrinter printer, String printerDriveAndFileName, Bitmap image, int width, int height)
        {
            // Take the smaller of the values to ensure proper aspect ratio
            using (var scaledImage = ScaleImage(width, height, image))
            {
                int rowLengthInBytes = (scaledImage.Width + 7) / 8;

                // ~DG - Download Graphic Command
                // Total number of bytes in graphic field = rowLengthInBytes * print height of image
                // number of bytes per row
                // then add the body data

                string GRFFileName = GetCorrectedFileName(printerDriveAndFileName);

                string formatString = ZPLUtilities.DecorateWithCommandPrefix(
                    String.Format("~DG{0},{1},{2},", GRFFileName, rowLengthInBytes * scaledImage.Height, rowLengthInBytes));

                SendBitmapToPrinter(printer, scaledImage, formatString);
            }
        }

        /// <summary>
        /// Calibrates the printer media.
        /// </summary>
        /// <param name="printer"></param>
        public override void Calibrate(IZebraPrinter printer)
        {
            // put printer in calibrate mode
            SendCommand(printer, PRINTER_CALIBRATE);
        }

        public override void PrintConfigurationLabel(IZebraPrinter printer)
        {
            SendCommand(printer, PRINTER_CONFIG_LABEL);
        }

        public override void Reset(IZebraPrinter printer)
        {
            SendCommand(printer, PRINTER_RESET);
        }

        public override void RestoreDefaults(IZebraPrinter printer)
        {
            SendCommand(printer, PRINTER_RESTORE_DEFAULTS);
        }
        
        public override void SendCommand(IZebraPrinter printer, string command)
        {
            if (command != null)
            {
                var bytes = printer.Encoding.GetBytes(command);
                printer.Write(bytes, 0, bytes.Length);
            }
        }

        //-----------------------------------------------------------------------------------------

        /// <summary>
        /// Returns the start of the index of the first of <paramref name="searchPatterns"/> found starting from <paramref name="start"/>.
        /// </summary>
        /// <param name="inputString">The input string to search.</param>
        /// <param name="searchPatterns">The strings to search for.</param>
        /// <param name="start">The starting index for the search.</param>
        /// <param name="comparison">Type of comparison.</param>
        /// <returns>The index of the start of <paramref name="searchPatterns"/> in <paramref name="inputString"/>.  Return -1 if not found.</returns>
        private static int IndexOf(string inputString, string[] searchPatterns, int start, StringComparison comparison)
        {
            int minIx = inputString.Length;

            for (int i = 0; i < searchPatterns.Length; i++)
            {
                var searchPattern = searchPatterns[i];

                int ix = inputString.IndexOf(searchPattern, start, comparison);

                if ((ix >= 0) && (ix < minIx))
                {
                    minIx = ix;
                }
            }

            if (minIx == inputString.Length)
            {
                minIx = -1;
            }

            return minIx;
        }

        /// <summary>
        /// Finds the next occurance of the first match of a possible set of commands.
        /// </summary>
        private static IndexAndCommandType FindNext(string caret, string tilde, int searchIx, string formatString)
        {
            var commandStrings =
                new[]
                {
                    caret + CommandType.FN.ToString().ToLower(),
                    caret + CommandType.CC.ToString().ToLower(),
                    tilde + CommandType.CC.ToString().ToLower(),
                };

            return FindSpecifiedCommand(searchIx, formatString, commandStrings);
        }

        /// <summary>
        /// Finds the next occurance ONLY of a '^' 'fn' or '^' 'cc' or a '~' 'cc' as a common command.
        /// </summary>
        private static IndexAndCommandType FindNextFnCommand(string caret, int searchIx, string formatString)
        {
            // Look for a '^' 'fn' or '^' 'cc' or a '~' 'cc'
            var result = FindNext(caret, COMMAND_PREFIX, searchIx, formatString);

            // If no '^' 'fn' or '^' 'cc' or a '~' 'cc' were found, then look for a common command
            if (result.Index == -1)
            {
                result = FindNext(FORMAT_PREFIX, Convert.ToChar(0x10).ToString(), searchIx, formatString);
            }

            return result;
        }

        private static int FindOccurance(List<FieldDescriptionData> fnFields, FieldDescriptionData descriptorData)
        {
            for (int i = 0; i < fnFields.Count; i++)
            {
                var fnField = fnFields[i];
                if (fnField.Number == descriptorData.Number)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Find the specified command - <paramref name="commandStrings"/> are the possible commands to find.
        /// </summary>
        private static IndexAndCommandType FindSpecifiedCommand(int searchIx, string formatString, string[] commandStrings)
        {
            CommandType commandType;
            int foundIx = IndexOf(formatString, commandStrings, searchIx, StringComparison.OrdinalIgnoreCase);

            if (foundIx > -1)
            {
                // Take the 2 characters after the prefix as a command and convert that string to a command type
                commandType = (CommandType) Enum.Parse(typeof(CommandType), formatString.Substring(foundIx + 1, 2), true);
            }
            else
            {
                commandType = CommandType.Unknown;
            }

            return new IndexAndCommandType(foundIx, commandType);
        }

        /// <summary>
        /// Parses the argument <paramref name="value"/> for a field <see href="https://www.zebra.com/content/dam/zebra/manuals/printers/common/programming/zpl-zbi2-pm-en.pdf#page=189">
        /// number</see> and field name.
        /// </summary>
        /// <exception cref="FormatException">The number field is not an integer that's greater than zero but less than 10,000.</exception>
        /// <param name="value">The argument of ^FN trimmed for whitespace that needs parsing.</param>
        private static FieldDescriptionData ParseFnCommand(string value)
        {
            var descriptorData = default(FieldDescriptionData);

            // <field#><"><fieldname>
            int fieldNameEnd = value.IndexOf('\"');

            // If a field name is not specified, just the field number...
            if (fieldNameEnd == -1)
            {
                try
                {
                    int fieldNumber = Convert.ToInt32(value.Trim());

                    if (fieldNumber < 1 || fieldNumber > 9999)
                    {
                        throw new FormatException("'^FN' integer must be between 1 and 9999");
                    }

                    return new FieldDescriptionData(fieldNumber, null);
                }
                catch (FormatException)
                {
                    throw new FormatException("'^FN' must be followed by an integer");
                }
                catch (OverflowException)
                {
                    throw new FormatException("'^FN' integer must be between 1 and 9999");
                }
            }

            // Else there is a name (skip if the number anchor point IS the last character):
            if ((fieldNameEnd + 1) < value.Length)
            {
                string fieldName = value.Substring(fieldNameEnd).Trim().Replace("\"", string.Empty);

                try
                {
                    int fieldNumber = Convert.ToInt32(value.Substring(0, fieldNameEnd).Trim());

                    if (fieldNumber < 1 || fieldNumber > 9999)
                    {
                        throw new FormatException("'^FN' integer must be between 1 and 9999");
                    }

                    descriptorData = new FieldDescriptionData(fieldNumber, fieldName);
                }
                catch (FormatException)
                {
                    throw new FormatException("'^FN' must be followed by an integer");
                }
                catch (OverflowException)
                {
                    throw new FormatException("'^FN' integer must be between 1 and 9999");
                }
            }

            return descriptorData;
        }
        
        /// <summary>
        /// Sends the bitmap to the printer.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="scaledImage">The scaled image.</param>
        /// <param name="startOfStream">The start of stream.</param>
        private static void SendBitmapToPrinter(IZebraPrinter printer, Bitmap scaledImage, string startOfStream)
        {
            using (scaledImage)
            {
                byte[] bytes = printer.Encoding.GetBytes(startOfStream);
                printer.Write(bytes, 0, bytes.Length);
                
                // Compressed the bitmap bytes into a stream then sends them to the printer.
                using (Stream imgStream = new CompressedBitmapOutputStreamZpl(printer))
                {
                    DitheredImageProvider.WriteDitheredImage(scaledImage, imgStream);
                }
            }
        }

        private static string GetCorrectedFileName(string printerDriveAndFileName)
        {
            var printerFile = PrinterFile.Parse(printerDriveAndFileName);

            return String.Format("{0}:{1}.GRF", ParsePrinterDrive(printerFile.Drive), printerFile.FileName);
        }
    }
}
