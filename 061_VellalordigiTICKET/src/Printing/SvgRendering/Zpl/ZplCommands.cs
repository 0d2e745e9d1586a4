/*
 * Builds ZPL printer command text from drawing values such as points, rectangles, rotations, sizes
 * and images, and holds the two- and three-character command mnemonics grouped by printer
 * function. Most builders format numbers with "{0:0}", so fractional dot values are rounded to
 * whole numbers before they reach the printer. Text for field data passes through the nested
 * CharacterSet, whose replacement mode is chosen once from the configured locale count and then
 * kept. Images become download commands through ImageConverter with a converter picked from the
 * requested GraphicFieldFormat, either returned as bytes or written straight to a PrinterStream.
 * The builders return fragments, and the caller joins them in printer order: a field origin, then
 * its content, then a field separator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter;
using ImageConverter = Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageConverter;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Zpl
{
    /// <summary>
    /// Holds no state apart from the static encoding fields and the cached locale flag inside
    /// CharacterSet, so its methods can be called in any order. Most of them return one command
    /// string and send nothing, while the two Write methods emit their output into the
    /// PrinterStream they are given.
    /// </summary>
    internal static class ZplCommands
    {
        public enum MediaType
        {
            Thermal = 0,
            Direct = 1
        }

        /// <summary>
        /// Only Normal is tested by Network.GetSetPrintOrientationCommand, so every other value,
        /// including an undefined integer cast to this enum, produces the inverted option.
        /// </summary>
        public enum PrintOrientation
        {
            Normal = 0,
            Inverted = 1
        }

        /// <summary>
        /// GetSetInternationalFontCommand writes each member's integer verbatim after the mnemonic,
        /// so the explicit numbers must be kept as they are. No member has a value from 18 to 23.
        /// </summary>
        public enum InternationalFont
        {
            Usa1 = 0,
            Usa2 = 1,
            UnitedKingdom = 2,
            Holland = 3,
            DenmarkNorway = 4,
            SwedenFinland = 5,
            Germany = 6,
            France1 = 7,
            France2 = 8,
            Italy = 9,
            Spain = 10,
            Miscellaneous = 11,
            Japan = 12,
            IbmCodePage850 = 13,
            Utf16 = 14,
            ShiftJis = 15,
            EucKanji = 16,
            Unicode = 17,
            Utf8 = 24,
            Reserved = 25,
            Asian = 26
        }

        /// <summary>
        /// Download.GetSaveGraphicCommand and WriteSaveGraphicCommand switch on this value to
        /// choose which image converter builds the download data.
        /// </summary>
        public enum GraphicFieldFormat
        {
            Ascii = 0,
            CompressedAscii = 1,
            Binary = 2,
            CompressedBinary = 3
        }

        /// <summary>
        /// The first four members reuse GraphicFieldFormat's numbers, so a cast between the two
        /// enums keeps its meaning. Png has no explicit value and so takes 4, one past
        /// CompressedBinary.
        /// </summary>
        public enum DownloadGraphcisFormat
        {
            Ascii = GraphicFieldFormat.Ascii,
            CompressedAscii = GraphicFieldFormat.CompressedAscii,
            Binary = GraphicFieldFormat.Binary,
            CompressedBinary = GraphicFieldFormat.CompressedBinary,
            Png
        }

        /// <summary>
        /// GetMediaFeedOption maps each member to one letter. A member added here without a
        /// matching case there makes that helper throw.
        /// </summary>
        public enum MediaFeedType
        {
            None = 0,
            FirstWebAfterSensor = 1,
            Calibration = 2,
            Length = 3
        }

        /// <summary>
        /// This is a static field initializer, so a failure to create the encoding would surface as
        /// a TypeInitializationException on the first use of any ZplCommands member.
        /// </summary>
        private static readonly Encoding _OutputImageEncoding =
            Encoding.GetEncoding(850);

        /// <summary>
        /// Rows of command output are separated by a bare line feed, not a carriage return and line
        /// feed pair.
        /// </summary>
        public const string ROW_DELIMITER = "\n";

        /// <summary>
        /// This is the byte form of ROW_DELIMITER in the output image encoding, for code that
        /// writes raw bytes rather than strings. Being static readonly, the same array instance is
        /// handed to every caller.
        /// </summary>
        public static readonly byte[] RowDelimiter = _OutputImageEncoding.GetBytes(ROW_DELIMITER);

        #region Helpers

        /// <summary>
        /// Maps a drawing rotation to ZPL's one-letter orientation field, where Left becomes 'B',
        /// not 'L'. Any value outside the four named members throws ArgumentOutOfRangeException.
        /// The font, barcode and field orientation builders all call this, so a change here alters
        /// every one of them.
        /// </summary>
        private static char GetRotationOption(Rotation value)
        {
            char result;
            switch (value)
            {
                case Rotation.None:
                    result = 'N';
                    break;
                case Rotation.Right:
                    result = 'R';
                    break;
                case Rotation.Inverted:
                    result = 'I';
                    break;
                case Rotation.Left:
                    result = 'B';
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            return result;
        }

        /// <summary>
        /// Only inch, millimetre and dots can be sent. Display and Pixel both map to dots,
        /// Document, World and Point throw NotSupportedException, and any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static char GetUnitsOfMeasurementOption(GraphicsUnit value)
        {
            char result;
            switch (value)
            {
                case GraphicsUnit.Inch:
                    result = 'I';
                    break;
                case GraphicsUnit.Millimeter:
                    result = 'M';
                    break;
                case GraphicsUnit.Display:
                case GraphicsUnit.Pixel:
                    result = 'D';
                    break;
                case GraphicsUnit.Document:
                case GraphicsUnit.World:
                case GraphicsUnit.Point:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            return result;
        }

        /// <summary>
        /// FirstWebAfterSensor gives 'F' and Length gives 'L', for example. An undefined enum value
        /// throws ArgumentOutOfRangeException naming "type".
        /// </summary>
        private static char GetMediaFeedOption(MediaFeedType type)
        {
            char result;
            switch (type)
            {
                case MediaFeedType.None:
                    result = 'N';
                    break;
                case MediaFeedType.FirstWebAfterSensor:
                    result = 'F';
                    break;
                case MediaFeedType.Calibration:
                    result = 'C';
                    break;
                case MediaFeedType.Length:
                    result = 'L';
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
            return result;
        }

        /// <summary>
        /// Rewrites text bound for ^FD fields. Both modes replace '{', '}' and the no-break space,
        /// so none of these reach the printer unchanged; only the replacement values differ between
        /// modes.
        /// </summary>
        private static class CharacterSet
        {
            /// <summary>
            /// Stays null until the first read, then holds the computed flag for the rest of the
            /// process.
            /// </summary>
            private static bool? _IsReplaceLocalized;

            /// <summary>
            /// Reads AppConfig.SupportedLocales only on the first access. After that the cached
            /// value is returned, so later changes to the configured locales do not switch the
            /// replacement mode.
            /// </summary>
            private static bool IsReplaceLocalized
            {
                get
                {
                    if (!_IsReplaceLocalized.HasValue)
                    {
                        _IsReplaceLocalized = AppConfig.SupportedLocales.Count > 1;
                    }
                    return _IsReplaceLocalized.GetValueOrDefault();
                }
            }

            public static string FixTextValue(string value)
            {
                return IsReplaceLocalized ? ReplaceTextLocalized(value) : ReplaceTextNormal(value);
            }

            /// <summary>
            /// The three Replace calls touch different characters, so their order does not matter.
            /// Each swap replaces one character with one character, so the length is unchanged.
            /// </summary>
            private static string ReplaceTextNormal(string value)
            {
                return value.Replace("{", "[")
                    .Replace("}", "]")
                    .Replace('\u00a0', ' ');
            }

            /// <summary>
            /// Works on a char array so that every position is visited exactly once. Because of
            /// this, '№' becomes '¶', and that new '¶' is not remapped again the way an input '¶'
            /// would be. Characters without a case stay as they are, the result has the same length
            /// as the input, and an empty string yields an empty string. The target values are
            /// fixed in this switch and are not derived from any Encoding object.
            /// </summary>
            private static string ReplaceTextLocalized(string value)
            {
                var characters = value.ToCharArray();
                for (var index = 0; index < characters.Length; index++)
                {
                    switch (characters[index])
                    {
                        case '•':
                            characters[index] = (char)0x83;
                            break;
                        case '\u00a0':
                            characters[index] = ' ';
                            break;
                        case '…':
                            characters[index] = (char)0x81;
                            break;
                        case '{':
                            characters[index] = (char)0x7f;
                            break;
                        case '}':
                            characters[index] = (char)0x80;
                            break;
                        case '‰':
                            characters[index] = (char)0x82;
                            break;
                        case '©':
                            characters[index] = (char)0x85;
                            break;
                        case '§':
                            characters[index] = (char)0x86;
                            break;
                        case '®':
                            characters[index] = (char)0x87;
                            break;
                        case '°':
                            characters[index] = (char)0x88;
                            break;
                        case '¶':
                            characters[index] = (char)0x89;
                            break;
                        case '™':
                            characters[index] = (char)0x84;
                            break;
                        case '№':
                            characters[index] = '¶';
                            break;
                        case 'Œ':
                            characters[index] = (char)0x8a;
                            break;
                        case 'œ':
                            characters[index] = (char)0x8b;
                            break;
                        case '¡':
                            characters[index] = (char)0x8c;
                            break;
                        case '«':
                            characters[index] = (char)0x8d;
                            break;
                        case '»':
                            characters[index] = (char)0x8e;
                            break;
                        case '¿':
                            characters[index] = (char)0x8f;
                            break;
                        case 'À':
                            characters[index] = (char)0x90;
                            break;
                        case 'Á':
                            characters[index] = (char)0x91;
                            break;
                        case 'Â':
                            characters[index] = (char)0x92;
                            break;
                        case 'Æ':
                            characters[index] = (char)0x93;
                            break;
                        case 'Ç':
                            characters[index] = (char)0x94;
                            break;
                        case 'È':
                            characters[index] = (char)0x95;
                            break;
                        case 'É':
                            characters[index] = (char)0x96;
                            break;
                        case 'Ê':
                            characters[index] = (char)0x97;
                            break;
                        case 'Ë':
                            characters[index] = (char)0x98;
                            break;
                        case 'Í':
                            characters[index] = (char)0x99;
                            break;
                        case 'Î':
                            characters[index] = (char)0x9a;
                            break;
                        case 'Ï':
                            characters[index] = (char)0x9b;
                            break;
                        case 'Ñ':
                            characters[index] = (char)0x9c;
                            break;
                        case 'Ó':
                            characters[index] = (char)0x9d;
                            break;
                        case 'Ô':
                            characters[index] = (char)0x9e;
                            break;
                        case 'Ù':
                            characters[index] = (char)0x9f;
                            break;
                        case 'Ú':
                            characters[index] = (char)0xa0;
                            break;
                        case 'Û':
                            characters[index] = (char)0xa1;
                            break;
                        case 'Ü':
                            characters[index] = (char)0xa2;
                            break;
                        case 'à':
                            characters[index] = (char)0xa3;
                            break;
                        case 'á':
                            characters[index] = (char)0xa4;
                            break;
                        case 'â':
                            characters[index] = (char)0xa5;
                            break;
                        case 'æ':
                            characters[index] = (char)0xa6;
                            break;
                        case 'ç':
                            characters[index] = (char)0xa7;
                            break;
                        case 'è':
                            characters[index] = (char)0xa8;
                            break;
                        case 'é':
                            characters[index] = (char)0xa9;
                            break;
                        case 'ê':
                            characters[index] = (char)0xaa;
                            break;
                        case 'ë':
                            characters[index] = (char)0xab;
                            break;
                        case 'í':
                            characters[index] = (char)0xac;
                            break;
                        case 'î':
                            characters[index] = (char)0xad;
                            break;
                        case 'ï':
                            characters[index] = (char)0xae;
                            break;
                        case 'ñ':
                            characters[index] = (char)0xaf;
                            break;
                        case 'ó':
                            characters[index] = (char)0xb0;
                            break;
                        case 'ô':
                            characters[index] = (char)0xb1;
                            break;
                        case 'ù':
                            characters[index] = (char)0xb2;
                            break;
                        case 'ú':
                            characters[index] = (char)0xb3;
                            break;
                        case 'û':
                            characters[index] = (char)0xb4;
                            break;
                        case 'ü':
                            characters[index] = (char)0xb5;
                            break;
                    }
                }
                // Builds a new string from the modified array and leaves the input string
                // untouched.
                return new string(characters);
            }

        }
        #endregion

        #region ZhplCommandGroups

        #region Class Font

        /// <summary>
        /// Font builders take their orientation from GetRotationOption, so any Rotation that helper
        /// rejects also fails here.
        /// </summary>
        public class Font
        {
            public const string CHANGE_ALPHANUMERIC_DEFAULT_FONT = "^CF";

            public const string CHANGE_INTERNATIONAL_FONT = "^CI";

            public const string FONT_IDENTIFIER = "^CW";

            public const string SCALABLE_BITMAPPED_FONT = "^A";

            public const string USE_FONT_NAMETO_CALL_FONT = "^A@";

            /// <summary>
            /// Passing 'Q', 'E' and "MYFONT.TTF" gives "^CWQ,E:MYFONT.TTF". The name is written
            /// exactly as given, with nothing appended.
            /// </summary>
            public static string GetAssignFontIdCommand(
                char fontId, char storageLocation, string fontName)
            {
                return String.Format("{0}{1},{2}:{3}",
                    FONT_IDENTIFIER, fontId, storageLocation, fontName);
            }

            /// <summary>
            /// A null height or width formats as empty text, and TrimEnd then removes only trailing
            /// commas. With font '0' and rotation None: height 30 and no width gives "^A0N,30," and
            /// is trimmed to "^A0N,30"; both null gives "^A0N"; a null height with width 20 stays
            /// "^A0N,,20". The sizes use default float formatting and are not rounded.
            /// </summary>
            private static string GetSetFontCommand(char fontId, Rotation rotation,
                float? height, float? width)
            {
                string value =
                    String.Format("{0}{1}{2},{3},{4}",
                    SCALABLE_BITMAPPED_FONT, fontId, GetRotationOption(rotation),
                    height, width);
                return value.TrimEnd(',');
            }

            /// <summary>
            /// A null size selects only the font and rotation. When a size is given, its Height is
            /// placed before its Width.
            /// </summary>
            public static string GetSetFontCommand(
                char fontId, Rotation rotation, SizeF? size)
            {
                return GetSetFontCommand(fontId, rotation,
                    size.HasValue ? size.Value.Height : (float?)null,
                    size.HasValue ? size.Value.Width : (float?)null);
            }

            /// <summary>
            /// Font '0' with width 20.4 and height 30.6 gives "^CF0,31,20". Height comes first and
            /// both values are rounded, unlike in GetSetFontCommand.
            /// </summary>
            public static string GetSetDefaultFontCommand(char fontId, SizeF size)
            {
                return String.Format("{0}{1},{2:0},{3:0}",
                    CHANGE_ALPHANUMERIC_DEFAULT_FONT, fontId,
                    size.Height, size.Width);
            }

            /// <summary>
            /// Writes the enum's integer, so Utf8 gives "^CI24".
            /// </summary>
            public static string GetSetInternationalFontCommand(
                InternationalFont font)
            {
                return String.Format("{0}{1}",
                    CHANGE_INTERNATIONAL_FONT, (int)font);
            }

            /// <summary>
            /// Both bytes are written as decimal numbers after the font number, so Usa1 with 10 and
            /// 20 gives "^CI0,10,20".
            /// </summary>
            public static string GetSetInternationalFontCommand(
                InternationalFont font, byte source, byte destination)
            {
                return String.Format("{0}{1},{2},{3}",
                    CHANGE_INTERNATIONAL_FONT, (int)font, source, destination);
            }
        }
        #endregion

        #region Class Barcode
        public class Barcode
        {
            public const string ANSI_CODABAR = "^BK";
            public const string AZTEC_PARAMETERS = "^BO";
            public const string CODABLOCK = "^BB";
            public const string CODE11 = "^B1";
            public const string CODE128 = "^BC";
            public const string CODE39 = "^B3";
            public const string CODE49 = "^B4";
            public const string CODE93 = "^BA";
            public const string CODE_VALIDATION = "^CV";
            public const string DATA_MATRIX = "^BX";
            public const string EAN_13 = "^BE";
            public const string EAN_8 = "^B8";
            public const string FIELD_DEFAULT = "^BY";
            public const string INDUSTRIAL_2_OF_5 = "^BI";
            public const string INTERLEAVED2_OF5 = "^B2";
            public const string LOGMARS = "^BL";
            public const string MICRO_PDF417 = "^BF";
            public const string MSI = "^BM";
            public const string PDF417 = "^B7";
            public const string PLANET_CODEBARCODE = "^B5";
            public const string PLESSEY = "^BP";
            public const string POSTNET = "^BZ";
            public const string QR_CODE = "^BQ";
            public const string RSS = "^BR";
            public const string STANDARD_2_OF_5 = "^BJ";
            public const string TLC39_BARCODE = "^BT";
            public const string UPC_A = "^BU";
            public const string UPC_E = "^B9";
            public const string UPC_EAN_EXTENSIONS = "^BS";
            public const string UPS_MAXI_CODE = "^BD";

            /// <summary>
            /// Output order is width, ratio, height, which differs from the parameter order. For
            /// example, glyphWidth 2.2, glyphHeight 49.6 and ratio 3 give "^BY2,3,50". Width and
            /// height are rounded, while the int ratio is written as it is.
            /// </summary>
            public static string GetSetBarcodeDefault(
                float glyphWidth, float glyphHeight, int ratio)
            {
                return String.Format("{0}{1:0},{2},{3:0}", FIELD_DEFAULT,
                    glyphWidth, ratio, glyphHeight).TrimEnd(',');
            }

            /// <summary>
            /// Looks up the stored string parameters for the symbology and places them by position
            /// around the orientation and height. Only Code39, CodePdf417, Code93 and Code128 are
            /// handled, and any other symbology throws InvalidOperationException. Code39 and Code93
            /// read three parameters and the other two read four, so a shorter list throws
            /// IndexOutOfRangeException. Parameter strings are inserted without any checks.
            /// </summary>
            public static string GetBarcodeCommand(BarcodeSymbology symbology,
                Rotation rotation, float height)
            {
                var barcodeInfo = ZplBarcodeInfo.GetPrinterZplBarcodeInfo(symbology);
                var parameters = barcodeInfo.Parameters.ToArray();

                string result;

                switch (symbology)
                {
                    // For Code39 the first stored parameter goes before the height, because
                    // GetCode39Command takes the check flag ahead of the height.
                    case BarcodeSymbology.Code39:
                        result = GetCode39Command(
                            rotation, parameters[0], height, parameters[1], parameters[2]);
                        break;
                    case BarcodeSymbology.CodePdf417:
                        result = GetPdf417Command(rotation, height, parameters[0],
                            parameters[1], parameters[2], parameters[3]);
                        break;
                    case BarcodeSymbology.Code93:
                        result = GetCode93Command(rotation, height, parameters[0],
                            parameters[1], parameters[2]);
                        break;
                    case BarcodeSymbology.Code128:
                        result = GetCode128Command(rotation, height, parameters[0],
                            parameters[1], parameters[2], parameters[3]);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                return result;
            }

            /// <summary>
            /// None, "N", 100.4, "Y" and "N" give "^B3N,N,100,Y,N", with only the height rounded.
            /// </summary>
            public static string GetCode39Command(Rotation rotation, string checkFlag,
                float height, string printLine, string lineAbove)
            {
                return String.Format("{0}{1},{2},{3:0},{4},{5}", CODE39,
                    GetRotationOption(rotation), checkFlag, height, printLine, lineAbove);
            }

            /// <summary>
            /// The height is rounded, then the four strings follow in the order security level,
            /// columns, rows, truncate. For example, None, 10, "5", "3", "4", "N" give
            /// "^B7N,10,5,3,4,N".
            /// </summary>
            public static string GetPdf417Command(Rotation rotation, float height,
                string secLevel, string columns, string rows, string truncate)
            {
                return String.Format("{0}{1},{2:0},{3},{4},{5},{6}", PDF417,
                    GetRotationOption(rotation), height, secLevel, columns, rows, truncate);
            }

            /// <summary>
            /// Right, 80, "Y", "N" and "N" give "^BAR,80,Y,N,N".
            /// </summary>
            public static string GetCode93Command(Rotation rotation, float height,
                string printLine, string lineAbove, string checkFlag)
            {
                return String.Format("{0}{1},{2:0},{3},{4},{5}", CODE93,
                    GetRotationOption(rotation), height,  printLine, lineAbove, checkFlag);
            }

            /// <summary>
            /// Same layout as Code93 with the mode appended, so Normal rotation, 80, "Y", "N", "N"
            /// and "N" give "^BCN,80,Y,N,N,N".
            /// </summary>
            public static string GetCode128Command(Rotation rotation, float height,
                string printLine, string lineAbove, string checkFlag, string mode)
            {
                return String.Format("{0}{1},{2:0},{3},{4},{5},{6}", CODE128,
                    GetRotationOption(rotation), height,  printLine, lineAbove, checkFlag, mode);
            }
        }
        #endregion

        #region Class Memory
        /// <summary>
        /// Download and Field build their delete and recall commands from OBJECT_DELETE and
        /// RECALL_GRAPHIC here.
        /// </summary>
        public class Memory
        {
            public const string CACHE_ON = "^CO";

            public const string CHANGE_MEMORY_LETTER_DESIGNATION = "^CM";

            public const string IMAGE_LOAD = "^IL";

            public const string IMAGE_MOVE = "^IM";

            public const string IMAGE_SAVE = "^IS";

            public const string INITIALIZE_FLASH_MEMORY = "^JB";

            public const string OBJECT_DELETE = "^ID";

            public const string RECALL_FORMAT = "^XF";

            public const string RECALL_GRAPHIC = "^XG";

            public const string RESET_OPTIONAL_MEMORY = "~JB";

            public const string TRANSFER_OBJECT = "^TO";
        }
        #endregion

        #region Class Download
        public class Download
        {
            public const string ABORT_GRAPHIC = "~DN";

            public const string BITMAP_FONT = "~DB";

            public const string ENCODING = "~DE";

            public const string ERASE_GRAPHICS = "~EG";

            public const string FORMAT = "^DF";

            public const string GRAPHICS = "~DG";

            public const string GRAPHICS_ANY = "~DY";

            private const string GRAPHICS_FORMAT = GRAPHICS + "{0}:{1},{2},{3},";

            public const string SCALABLE_FONT = "~DS";

            public const string TRUE_TYPE_FONT = "~DT";

            public const string UNBOUNDED_TRUE_TYPE_FONT = "~DU";

            /// <summary>
            /// A null image throws ArgumentException before a converter is built. The converter
            /// receives the storage area, image name and encoding, and ImageConverter.Convert
            /// returns the finished bytes. Use the same storage area and name in later
            /// GetImageCommand and GetDeleteGraphicCommand calls so that they address this graphic.
            /// </summary>
            public static byte[] GetSaveGraphicCommand(Image value, char storageArea,
                string imageName, GraphicFieldFormat format, Encoding encoding)
            {
                if (value == null)
                {
                    throw new ArgumentException("Parameter 'imageObject' was null.");
                }

                ZplImageConversion converter;
                // Keep this switch in step with the one in WriteSaveGraphicCommand. Both choose
                // the converter the same way and differ only in where the encoding comes from and
                // where the output goes.
                switch (format)
                {
                    case GraphicFieldFormat.Ascii:
                        converter = new
                            ZplImageConversion(storageArea, imageName, encoding);
                        break;
                    case GraphicFieldFormat.CompressedAscii:
                        converter = new
                            ZplCompressedImageConversion(storageArea, imageName, encoding);
                        break;
                    case GraphicFieldFormat.Binary:
                        throw new NotImplementedException();
                    case GraphicFieldFormat.CompressedBinary:
                        throw new NotImplementedException();
                    default:
                        throw new ArgumentOutOfRangeException("format");
                }

                return ImageConverter.Convert(value, converter);
            }

            /// <summary>
            /// Streams the converted image into the PrinterStream instead of building a byte array.
            /// The encoding is taken from the stream, so the image data matches the stream's other
            /// text. A null image throws ArgumentException, and a null stream throws once
            /// stream.Encoding is read while the converter is being created.
            /// </summary>
            public static void WriteSaveGraphicCommand(Image value, char storageArea,
                string imageName, GraphicFieldFormat format, PrinterStream stream)
            {
                if (value == null)
                {
                    throw new ArgumentException("Parameter 'imageObject' was null.");
                }

                ZplImageConversion converter;
                switch (format)
                {
                    case GraphicFieldFormat.Ascii:
                        converter = new
                            ZplImageConversion(storageArea, imageName, stream.Encoding);
                        break;
                    case GraphicFieldFormat.CompressedAscii:
                        converter = new
                            ZplCompressedImageConversion(storageArea, imageName, stream.Encoding);
                        break;
                    case GraphicFieldFormat.Binary:
                        throw new NotImplementedException();
                    case GraphicFieldFormat.CompressedBinary:
                        throw new NotImplementedException();
                    default:
                        throw new ArgumentOutOfRangeException("format");
                }

                ImageConverter.Convert(value, converter, stream);
            }

            /// <summary>
            /// Storage 'R' with name "LOGO" gives "^IDR:LOGO.GRF^FS". The ".GRF" suffix matches
            /// GetImageCommand, so both commands address the same stored graphic.
            /// </summary>
            public static string GetDeleteGraphicCommand(char storageArea, string imageName)
            {
                return String.Format(Memory.OBJECT_DELETE + "{0}:{1}.GRF" + Field.FIELD_SEPARATOR,
                    storageArea, imageName);
            }
        }
        #endregion

        #region Class Field
        public class Field
        {
            public const string COMMENT = "^FX";

            public const string FIELD_BLOCK = "^FB";

            public const string FIELD_DATA = "^FD";

            public const string FIELD_HEXADECIMAL_INDICATOR = "^FH";

            public const string FIELD_NUMBER = "^FN";

            public const string FIELD_ORIENTATION = "^FW";

            public const string FIELD_ORIGIN = "^FO";

            public const string FIELD_PARAMETER = "^FP";

            public const string FIELD_REVERSE_PRINT = "^FR";

            public const string FIELD_SEPARATOR = "^FS";

            public const string FIELD_TYPESET = "^FT";

            public const string FIELD_VARIABLE = "^FV";

            public const string GRAPHIC_BOX = "^GB";

            public const string GRAPHIC_CIRCLE = "^GC";

            public const string GRAPHIC_DIAGONAL_LINE = "^GD";

            public const string GRAPHIC_ELLIPSE = "^GE";

            public const string GRAPHIC_FIELD = "^GF";

            public const string GRAPHIC_SYMBOL = "^GS";

            public const string HOST_GRAPHIC = "^HG";

            public const string LABEL_HOME = "^LH";

            public const string LABEL_LENGTH = "^LL";

            public const string LABEL_REVERSE_PRINT = "^LR";

            public const string LABEL_SHIFT = "^LS";

            public const string LABEL_TOP = "^LT";

            public const string MAP_CLEAR = "^MC";

            public const string MULTIPLE_FIELD_ORIGIN_LOCATIONS = "^FM";

            public const string SERIALIZATION_DATA = "^SN";

            public const string SERIALIZATION_FIELD = "^SF";

            public const string SLEWTO_HOME_POSITION = "~PH";

            public const string SLEW_GIVEN_NUMBEROF_DOT_ROWS = "^PF";

            public const string ZPL_OBJECT = "^HF";

            /// <summary>
            /// PointF(10.6, 20.2) gives "^FO11,20". Negative points are not rejected.
            /// </summary>
            public static string GetFieldOriginCommand(PointF point)
            {
                return String.Format("{0}{1:0},{2:0}", FIELD_ORIGIN, point.X, point.Y);
            }

            /// <summary>
            /// Writes the same text as GetFieldOriginCommand directly to the stream, so the two
            /// format strings must stay identical.
            /// </summary>
            public static void WriteFieldOriginCommand(PointF point, PrinterStream stream)
            {
                stream.Write(String.Format("{0}{1:0},{2:0}", FIELD_ORIGIN, point.X, point.Y));
            }

            /// <summary>
            /// In normal mode, "{x}" gives "^FD[x]". No separator is appended, so the caller must
            /// add GetFieldSeparatorCommand after the data.
            /// </summary>
            public static string GetFieldDataCommand(string fieldData)
            {
                return String.Format(FIELD_DATA + "{0}", CharacterSet.FixTextValue(fieldData));
            }

            public static string GetFieldSeparatorCommand()
            {
                return FIELD_SEPARATOR;
            }

            /// <summary>
            /// Only the Width and Height of bounds are written, followed by the thickness; width
            /// 100.4, height 2 and thickness 2 give "^GB100,2,2". The position must come from a
            /// preceding field origin command.
            /// </summary>
            public static string GetRectangleCommand(RectangleF bounds, float thickness)
            {
                return String.Format(GRAPHIC_BOX + "{0:0},{1:0},{2:0}", bounds.Width, bounds.Height, thickness);
            }

            /// <summary>
            /// Produces exactly the rectangle command, so a line is drawn as a box sized by its
            /// bounds and thickness.
            /// </summary>
            public static string GetLineCommand(RectangleF bounds, float thickness)
            {
                return GetRectangleCommand(bounds, thickness);
            }

            /// <summary>
            /// Storage 'R' with file name "LOGO" gives "^XGR:LOGO.GRF", the same name form that
            /// GetDeleteGraphicCommand removes.
            /// </summary>
            public static string GetImageCommand(char storageArea, string filename, Encoding encoding)
            {
                return String.Format(Memory.RECALL_GRAPHIC + "{0}:{1}.GRF", storageArea, filename);
            }

            #region Engine Configuration Commands

            /// <summary>
            /// Negative shifts are allowed and rounded, so -3.6 gives "^LS-4".
            /// </summary>
            public static string GetLabelShiftCommand(float value)
            {
                return String.Format(LABEL_SHIFT + "{0:0}", value);
            }

            /// <summary>
            /// Zero is accepted, and a negative value throws before anything is formatted. For
            /// example, 12.2 gives "^LT12".
            /// </summary>
            public static string GetLabelTopCommand(float value)
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                return String.Format(LABEL_TOP + "{0:0}", value);
            }

            /// <summary>
            /// Follows the same rule as GetLabelTopCommand: a negative value throws, and otherwise
            /// the value is rounded, so 1218.7 gives "^LL1219".
            /// </summary>
            public static string GetSetLabelLengthCommand(float value)
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                return String.Format(LABEL_LENGTH + "{0:0}", value);
            }

            /// <summary>
            /// true gives "^LRY" and false gives "^LRN".
            /// </summary>
            public static string GetSetLabelReversePrintCommand(bool isReverse)
            {
                return String.Format(LABEL_REVERSE_PRINT + "{0}", isReverse ? "Y" : "N");
            }

            /// <summary>
            /// true gives "^MCY" and false gives "^MCN".
            /// </summary>
            public static string GetMapClearCommand(bool clearBitmap)
            {
                return String.Format(MAP_CLEAR + "{0}", clearBitmap ? "Y" : "N");
            }

            /// <summary>
            /// Either coordinate below zero throws. Otherwise both are rounded, so (10.4, 0) gives
            /// "^LH10,0".
            /// </summary>
            public static string GetLabelHomeCommand(PointF homeDots, float yDots)
            {
                if (homeDots.X < 0 || homeDots.Y < 0)
                {
                    throw new ArgumentOutOfRangeException("homeDots");
                }
                return String.Format("{0}{1:0},{2:0}", LABEL_HOME, homeDots.X, homeDots.Y);
            }

            /// <summary>
            /// Inverted gives "^FWI". The letter comes from GetRotationOption, so its exceptions
            /// apply here too.
            /// </summary>
            public static string GetSetFieldOrientationCommand(Rotation value)
            {
                return String.Format(FIELD_ORIENTATION + "{0}", GetRotationOption(value));
            }

            #endregion
        }
        #endregion

        #region Class Status
        public class Status
        {
            public const string BATTERY_STATUS = "~HB";

            public const string CONFIGURATION_LABEL_RETURN = "^HH";

            public const string DISPLAY_DESCRIPTION_INFORMATION = "^HZ";

            public const string HEAD_TEMPERATURE_INFORMATION = "~HD";

            public const string HOST_DIRECTORY_LIST = "^HW";

            public const string HOST_IDENTIFICATION = "~HI";

            public const string HOST_RAM_STATUS = "~HM";

            public const string HOST_STATUS_RETURN = "~HS";

            public const string HOST_VERIFICATION = "^HV";

            public const string RETURN_ZEBRA_NET_ALERT_CONFIGURATION = "~HU";

            public const string UPLOAD_GRAPHICS = "^HY";
        }
        #endregion

        #region Class Actions
        public class Actions
        {
            public const string CANCEL_ALL = "~JA";

            public const string CANCEL_CURRENT_PARTIALLY_INPUT_FORMAT = "~JX";

            public const string PAUSEAND_CANCEL_FORMAT = "~JP";

            public const string PRINTER_SLEEP = "^ZZ";

            public const string PRINT_START = "~PS";
        }
        #endregion

        #region Class Configuration
        /// <summary>
        /// Holds printer setup mnemonics together with the builders that format their arguments;
        /// the network, wireless and RFID groups are nested below.
        /// </summary>
        public class Configuration
        {

            public const string CHANGE_BACKFEED_SEQUENCE = "~JS";

            public const string CONFIGURATION_UPDATE = "^JU";

            public const string DEFINE_LANGUAGE = "^KL";

            public const string DEFINE_PASSWORD = "^KP";

            public const string DEFINE_PRINTER_NAME = "^KN";

            public const string DISABLE_DIAGNOSTICS = "~JE";

            public const string ENABLE_COMMUNICATIONS_DIAGNOSTICS = "~JD";

            public const string GRAPHING_SENSOR_CALIBRATION = "~JG";

            public const string HALT_ZEBRA_NET_ALERT = "^SQ";

            public const string HEAD_TEST_FATAL = "~JN";

            public const string HEAD_TEST_INTERVAL = "^JT";

            public const string HEAD_TEST_NONFATAL = "~JO";

            public const string KILL_BATTERY = "~KB";

            public const string MAXIMUM_LABEL_LENGTH = "^ML";

            public const string MEDIA_DARKNESS = "^MD";

            public const string MEDIA_FEED = "^MF";

            public const string MEDIA_TRACKING = "^MN";

            public const string MEDIA_TYPE = "^MT";

            public const string MODE_PROTECTION = "^MP";

            public const string MODIFY_HEAD_COLD_WARNING = "^MW";

            public const string POWER_ON_RESET = "~JR";

            public const string PRINT_CONFIGURATION_LABEL = "~WC";

            public const string PRINT_DIRECTORY_LABEL = "^WD";

            public const string PRINT_MODE = "^MM";

            public const string PRINT_WIDTH = "^PW";

            public const string REPRINT_AFTER_ERROR = "^JZ";

            public const string RESET_ADVANCED_COUNTER = "~RO";

            public const string SELECT_DATE_AND_TIME_FORMAT = "^KD";

            public const string SELECT_ENCODING = "^SE";

            public const string SENSOR_SELECT = "^JS";

            public const string SET_AUXILIARY_PORT = "^JJ";

            public const string SET_BATTERY_CONDITION = "~JF";

            public const string SET_CLOCK_MODE_AND_LANGUAGE = "^SL";

            public const string SET_CLOCK_OFFSET = "^SO";

            public const string SET_DARKNESS = "~SD";

            public const string SET_DATEAND_TIME = "^ST";

            public const string SET_DOTSPER_MILLIMETER = "^JM";

            public const string SET_LABEL_LENGTH = "~JL";

            public const string SET_MEDIA_SENSORS = "^SS";

            public const string SET_MEDIA_SENSOR_CALIBRATION = "~JC";

            public const string SET_PRINTHEAD_RESISTANCE = "^SR";

            public const string SET_RIBBON_TENSION = "^JW";

            public const string SET_SERIAL_COMMUNICATIONS = "^SC";

            public const string SET_UNITS_OF_MEASUREMENT = "^MU";

            public const string SET_ZEBRA_NET_ALERT = "^SX";

            public const string SET_ZPL = "^SZ";

            public const string TEAR_OFF_ADJUST_POSITION = "~TA";

            /// <summary>
            /// Millimeter gives "^MUM", while Pixel and Display both give "^MUD". Exceptions from
            /// GetUnitsOfMeasurementOption pass through unchanged.
            /// </summary>
            public static string GetSetUnitsOfMeasurementCommand(GraphicsUnit value)
            {
                return String.Format(SET_UNITS_OF_MEASUREMENT + "{0}",
                    GetUnitsOfMeasurementOption(value));
            }

            /// <summary>
            /// Writes the integer unchanged, with no range check.
            /// </summary>
            public static string GetSetMediaDarknessCommand(int value)
            {
                return String.Format(MEDIA_DARKNESS + "{0}", value);
            }

            // -30 to 30 in ZPL scale.
            public static string GetSetMediaDarknessCommand(float percentage)
            {
                // Maps 0 to 1 linearly: 0 gives "^MD-30", 0.5 gives "^MD0", 0.75 gives "^MD15" and
                // 1 gives "^MD30". Values outside 0 to 1 are not clamped, so 1.5 gives "^MD60". An
                // int argument such as 1 binds to the int overload and sends "^MD1", not full
                // darkness.
                return String.Format(MEDIA_DARKNESS + "{0:0}",
                    percentage * 60 - 30);
            }

            /// <summary>
            /// true gives "^MNM" and false gives "^MNN".
            /// </summary>
            public static string GetSetMediaTrackingCommand(bool isMediaMarkSensing)
            {
                return String.Format(MEDIA_TRACKING + "{0}",
                    isMediaMarkSensing ? "M" : "N");
            }

            /// <summary>
            /// The power-up type comes first, then the after-close type, so FirstWebAfterSensor and
            /// Calibration give "^MFF,C". Either argument being undefined throws from
            /// GetMediaFeedOption.
            /// </summary>
            public static string GetSetMediaFeedCommand(
                MediaFeedType typeAtPowerUp, MediaFeedType afterClosePrinthead)
            {
                return String.Format(
                    MEDIA_FEED + "{0},{1}",
                    GetMediaFeedOption(typeAtPowerUp),
                    GetMediaFeedOption(afterClosePrinthead));
            }

            /// <summary>
            /// Negative widths throw, while zero is allowed. The value is rounded, so 831.6 gives
            /// "^PW832".
            /// </summary>
            public static string GetSetPrintWidthCommand(float value)
            {
                if(value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                return String.Format("{0}{1:0}", PRINT_WIDTH, value);
            }

            #region Class Network
            public class Network
            {
                public const string APPLICATOR_REPRINT = "~PR";

                public const string CHANGE_NETWORKING_SETTINGS = "^NS";

                public const string NETWORK_CONNECT = "~NC";

                public const string NETWORK_ID_NUMBER = "^NI";

                public const string PRINTING_MIRROR_IMAGEOF_LABEL = "^PM";

                public const string PRINT_ORIENTATION = "^PO";

                public const string PRINT_QUANTITY = "^PQ";

                public const string PRINT_RATE = "^PR";

                public const string PROGRAMMABLE_PAUSE = "~PP";

                public const string SET_ALL_NETWORK_PRINTERS_TRANSPARENT = "~NR";

                public const string SET_CURRENTLY_CONNECTED_PRINTER_TRANSPARENT = "~NT";

                /// <summary>
                /// Normal gives "^PON", and any other value gives "^POI".
                /// </summary>
                public static string GetSetPrintOrientationCommand(PrintOrientation value)
                {
                    return String.Format(PRINT_ORIENTATION + "{0}",
                        value == PrintOrientation.Normal ? "N" : "I");
                }

                /// <summary>
                /// true gives "^PMY" and false gives "^PMN".
                /// </summary>
                public static string GetSetPrintMirrorImageCommand(bool isMirrorImage)
                {
                    return String.Format(PRINTING_MIRROR_IMAGEOF_LABEL + "{0}",
                        isMirrorImage ? "Y" : "N");
                }
            }
            #endregion

            #region Wireless Class Print Server

            public class WirelessPrintServer
            {
                public const string CHANGE_WIRED_NETWORKING_SETTINGS = "^NS";

                public const string CHANGE_WIRELESS_NETWORK_SETTINGS = "^WI";

                public const string DEFINE_PRINTER_PASSWORD = "^KP";

                public const string PRINT_NETWORK_CONFIGURATION_LABEL = "~WL";

                public const string RESET_WIRELESS_CARD = "~WR";

                public const string SEARCH_FOR_WIRED_PRINT_SERVERDURING_NETWORK_BOOT = "^NB";

                public const string SET_ANTENNA_PARAMETERS = "^WA";

                public const string SET_LEAP_PARAMETERS = "^WL";

                public const string SET_PRIMARY_SECONDARY_DEVICE = "^NP";

                public const string SET_SMTP = "^NT";

                public const string SET_SNMP = "^NN";

                public const string SET_TRANSMIT_RATE = "^WR";

                public const string SET_WEB_AUTHENTICATION_TIMEOUT_VALUE = "^NW";

                public const string SET_WIRELESS_CARD_VALUES = "^WS";

                public const string SET_WIRELESS_ENCRYPTION_VALUES = "^WE";

                public const string SET_WIRELESS_PASSWORD = "^WP";

            }

            #endregion

            #region Radio-Frequency Class Identity (Zebra Model Only)

            public class Rfid
            {
                public const string CALIBRATE_RFID_TRANSPONDER_POSITION = "^HR";

                public const string DEFINE_EPC_DATA_STRUCTURE = "^RB";

                public const string DETECT_MULTIPLE_RFID_TAGS_IN_ENCODING_FIELD = "^RN";

                public const string ENABLE_RFID_MOTION = "^RM";

                public const string READ_OR_WRITE_RFID_FORMAT = "^RF";

                public const string READ_RFID_TAG = "^RT";

                public const string RESET_ADVANCED_COUNTERS = "~RO";

                public const string RFID_SETUP = "^RS";

                public const string SET_RFID_READ_AND_WRITE_POWER_LEVELS = "^RW";

                public const string SET_RFID_TAG_PASSWORD = "^RZ";

                public const string SPECIFY_RFID_RETRIES_FOR_A_BLOCK = "^RR";

                public const string VERIFY_RFID_WRITE_OPERATION = "^WV";

                public const string WRITE_TAG = "^WT";
            }
            #endregion
        }
        #endregion

        #region Class Document
        /// <summary>
        /// A complete label starts with START_FORMAT and ends with END_FORMAT, and the field and
        /// configuration commands built above go between the two.
        /// </summary>
        public class Document
        {
            public const string END_FORMAT = "^XZ";

            public const string START_FORMAT = "^XA";

            public const string START_PRINT = "^SP";

            public const string SUPPRESS_BACKFEED = "^XB";
        }
        #endregion

        #endregion
    }
}
