/*
 * Converts a captured vehicle colour between three-letter codes and full colour names, in the
 * direction set by the InputFormat and OutputFormat elements read from XML. SetValueFromXml must
 * have set both formats before Format is called, or Format throws. Format first collapses
 * slash-separated colour lists via CleanseMultiColor. It then either passes the value through or
 * maps it with TryGetDescription or TryGetCode, which look the value up by enum name and give an
 * empty string when no mapping exists. The two private enums serve only as name tables for those
 * lookups.
 */
using System;
using System.Linq;
using System.Xml;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class VehicleColorCapturePattern : CapturePattern
    {
        /// <summary>
        /// Element names matched in SetValueFromXml; CODE and DESCRIPTION are the only format
        /// values Format accepts, compared case-sensitively.
        /// </summary>
        private const string INPUT_FORMAT = "InputFormat";
        private const string OUTPUT_FORMAT = "OutputFormat";
        private const string CODE = "CODE";
        private const string DESCRIPTION = "DESCRIPTION";

        /// <summary>
        /// Only the member names matter, since TryGetDescription parses the input as a name and
        /// switches on it, so adding a code needs both a member here and a case there.
        /// </summary>
        private enum ColorCode
        {
            AME,
            BGE,
            BLK,
            BLU,
            BRO,
            BRZ,
            CAM,
            COM,
            CPR,
            CRM,
            GLD,
            GRN,
            LAV,
            MAR,
            MUL,
            MVE,
            ONG,
            PLE,
            PNK,
            RED,
            SIL,
            TAN,
            TEA,
            TPE,
            TRQ,
            WHI,
            YEL,
            GRY
        }

        /// <summary>
        /// Several of these map to the same code in TryGetCode (ALUMINUM and SILVER to SIL,
        /// BURGUNDY and MAROON to MAR, IVORY and CREAM to CRM, CHROME and STAINLESSSTEEL to COM),
        /// so converting a description to a code and back can change it: IVORY becomes CRM and then
        /// CREAM.
        /// </summary>
        private enum ColorDescription
        {
            ALUMINUM,
            AMETHYST,
            BEIGE,
            BLACK,
            BLUE,
            BRONZE,
            BROWN,
            BURGUNDY,
            CAMOUFLAGE,
            CHROME,
            COPPER,
            CREAM,
            GOLD,
            GRAY,
            GREEN,
            IVORY,
            LAVENDER,
            MAROON,
            MAUVE,
            MULTICOLORED,
            ORANGE,
            PINK,
            PURPLE,
            RED,
            SILVER,
            STAINLESSSTEEL,
            TAN,
            TAUPE,
            TEAL,
            TURQUOISE,
            WHITE,

            YELLOW
        }

        /// <summary>
        /// Both stay null until their element is read; a null format falls to a default branch in
        /// Format and raises NotSupportedException.
        /// </summary>
        private string _InputFormat;
        private string _OutputFormat;

        /// <summary>
        /// The two format elements are consumed here, and any other element name is passed to the
        /// base class to handle.
        /// </summary>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case INPUT_FORMAT:
                    _InputFormat = reader.ReadElementContentAsString();
                    break;
                case OUTPUT_FORMAT:
                    _OutputFormat = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Returns the converted value, or an empty string when a lookup fails; e.g. with CODE to
        /// DESCRIPTION, "BLK/WHI" becomes MUL and then MULTICOLORED, while "XYZ" gives an empty
        /// string.
        /// </summary>
        public override string Format(string value)
        {
            // Runs before the format switch so that even the pass-through cases return the
            // trimmed, collapsed value.
            value = CleanseMultiColor(value);
            string retVal;
            switch (_InputFormat)
            {
                case CODE:
                    switch (_OutputFormat)
                    {
                        case CODE:
                            retVal = value;
                            break;
                        case DESCRIPTION:
                            // The success flag is ignored: on failure retVal is already an empty
                            // string, and that is what gets returned.
                            TryGetDescription(value, out retVal);
                            break;
                        default:
                            throw new NotSupportedException($"Output format \"{_OutputFormat}\" not supported.");
                    }
                    break;
                case DESCRIPTION:
                    switch (_OutputFormat)
                    {
                        case CODE:
                            // As above, an unrecognised description yields an empty string, except
                            // the MUL code from the multi-colour step, which is kept.
                            if (!TryGetCode(value, out retVal) && value == ColorCode.MUL.ToString())
                            {
                                retVal = value;
                            }
                            break;
                        case DESCRIPTION:
                            retVal = value;
                            break;
                        default:
                            throw new NotSupportedException($"Output format \"{_OutputFormat}\" not supported.");
                    }
                    break;
                default:
                    // An unknown or missing InputFormat is rejected before any output format is
                    // checked.
                    throw new NotSupportedException($"Input format \"{_InputFormat}\" not supported.");
            }

            return retVal;
        }

        /// <summary>
        /// Trims the value and, if it lists colours separated by '/', reduces it to one: the first
        /// entry when every entry matches it, otherwise MUL. A null value throws at Trim.
        /// </summary>
        private static string CleanseMultiColor(string value)
        {
            value = value.Trim();
            var retVal = value;
            if (value.Contains("/"))
            {
                // Entries are not trimmed, so "BLK / BLK" splits into "BLK " and " BLK", which
                // differ and give MUL. Empty entries are dropped, so "RED/" leaves a single entry
                // and the whole trimmed string "RED/" is returned unchanged, as is "/" itself.
                var values = value.Split(new [] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Count() > 1)
                {
                    var firstItem = values[0];
                    // Compared ignoring case with the invariant culture, so "Red/RED" yields
                    // "Red", keeping the first entry's casing.
                    if (values.Skip(1).All(s => string.Equals(firstItem, s, StringComparison.InvariantCultureIgnoreCase)))
                        retVal = firstItem;
                    else
                        retVal = ColorCode.MUL.ToString();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Maps a code to its description by parsing it as a ColorCode name, which is
        /// case-sensitive, so "blk" fails. Every ColorCode member has a case; the default branch is
        /// reached only by a parsed value outside the named members, such as a numeric string.
        /// </summary>
        private static bool TryGetDescription(string value, out string retVal)
        {
            retVal = "";
            ColorCode color;
            if (Enum.TryParse<ColorCode>(value, out color))
            {
                switch (color)
                {
                    case ColorCode.AME:
                        retVal = "AMETHYST";
                        break;

                    case ColorCode.BGE:
                        retVal = "BEIGE";
                        break;

                    case ColorCode.BLK:
                        retVal = "BLACK";
                        break;

                    case ColorCode.BLU:
                        retVal = "BLUE";
                        break;

                    case ColorCode.BRO:
                        retVal = "BROWN";
                        break;

                    case ColorCode.BRZ:
                        retVal = "BRONZE";
                        break;

                    case ColorCode.CAM:
                        retVal = "CAMOUFLAGE";
                        break;

                    case ColorCode.COM:
                        retVal = "CHROME";
                        break;

                    case ColorCode.CPR:
                        retVal = "COPPER";
                        break;

                    case ColorCode.CRM:
                        retVal = "CREAM";
                        break;

                    case ColorCode.GLD:
                        retVal = "GOLD";
                        break;

                    case ColorCode.GRN:
                        retVal = "GREEN";
                        break;

                    case ColorCode.GRY:
                        retVal = "GRAY";
                        break;

                    case ColorCode.LAV:
                        retVal = "LAVENDER";
                        break;

                    case ColorCode.MAR:
                        retVal = "MAROON";
                        break;

                    case ColorCode.MUL:
                        retVal = "MULTICOLORED";
                        break;

                    case ColorCode.MVE:
                        retVal = "MAUVE";
                        break;

                    case ColorCode.ONG:
                        retVal = "ORANGE";
                        break;

                    case ColorCode.PLE:
                        retVal = "PURPLE";
                        break;

                    case ColorCode.PNK:
                        retVal = "PINK";
                        break;

                    case ColorCode.RED:
                        retVal = "RED";
                        break;

                    case ColorCode.SIL:
                        retVal = "SILVER";
                        break;

                    case ColorCode.TAN:
                        retVal = "TAN";
                        break;

                    case ColorCode.TEA:
                        retVal = "TEAL";
                        break;

                    case ColorCode.TPE:
                        retVal = "TAUPE";
                        break;

                    case ColorCode.TRQ:
                        retVal = "TURQUOISE";
                        break;

                    case ColorCode.WHI:
                        retVal = "WHITE";
                        break;

                    case ColorCode.YEL:
                        retVal = "YELLOW";
                        break;

                    default:
                        break;
                }
            }
            // Success is judged from the output rather than the parse, so a value that parses but
            // has no case still counts as failure.
            return !string.IsNullOrEmpty(retVal);
        }

        /// <summary>
        /// Mirrors TryGetDescription in the other direction, parsing the value as a case-sensitive
        /// ColorDescription name; "MULTICOLORED" becomes MUL, while "MUL" itself is not a
        /// description and fails here.
        /// </summary>
        private static bool TryGetCode(string value, out string retVal)
        {
            retVal = "";
            ColorDescription color;
            if (Enum.TryParse<ColorDescription>(value, out color))
            {
                switch (color)
                {
                    case ColorDescription.ALUMINUM:
                        retVal = "SIL";
                        break;

                    case ColorDescription.AMETHYST:
                        retVal = "AME";
                        break;

                    case ColorDescription.BEIGE:
                        retVal = "BGE";
                        break;

                    case ColorDescription.BLACK:
                        retVal = "BLK";
                        break;

                    case ColorDescription.BLUE:
                        retVal = "BLU";
                        break;

                    case ColorDescription.BRONZE:
                        retVal = "BRZ";
                        break;

                    case ColorDescription.BROWN:
                        retVal = "BRO";
                        break;

                    case ColorDescription.BURGUNDY:
                        retVal = "MAR";
                        break;

                    case ColorDescription.CAMOUFLAGE:
                        retVal = "CAM";
                        break;

                    case ColorDescription.CHROME:
                        retVal = "COM";
                        break;

                    case ColorDescription.COPPER:
                        retVal = "CPR";
                        break;

                    case ColorDescription.CREAM:
                        retVal = "CRM";
                        break;

                    case ColorDescription.GOLD:
                        retVal = "GLD";
                        break;

                    // GRY is a member of ColorCode, so converting it back to a description
                    // gives GRAY.
                    case ColorDescription.GRAY:
                        retVal = "GRY";
                        break;

                    case ColorDescription.GREEN:
                        retVal = "GRN";
                        break;

                    case ColorDescription.IVORY:
                        retVal = "CRM";
                        break;

                    case ColorDescription.LAVENDER:
                        retVal = "LAV";
                        break;

                    case ColorDescription.MAROON:
                        retVal = "MAR";
                        break;

                    case ColorDescription.MAUVE:
                        retVal = "MVE";
                        break;

                    case ColorDescription.MULTICOLORED:
                        retVal = "MUL";
                        break;

                    case ColorDescription.ORANGE:
                        retVal = "ONG";
                        break;

                    case ColorDescription.PINK:
                        retVal = "PNK";
                        break;

                    case ColorDescription.PURPLE:
                        retVal = "PLE";
                        break;

                    case ColorDescription.RED:
                        retVal = "RED";
                        break;

                    case ColorDescription.SILVER:
                        retVal = "SIL";
                        break;

                    case ColorDescription.STAINLESSSTEEL:
                        retVal = "COM";
                        break;

                    case ColorDescription.TAN:
                        retVal = "TAN";
                        break;

                    case ColorDescription.TAUPE:
                        retVal = "TPE";
                        break;

                    case ColorDescription.TEAL:
                        retVal = "TEA";
                        break;

                    case ColorDescription.TURQUOISE:
                        retVal = "TRQ";
                        break;

                    case ColorDescription.WHITE:
                        retVal = "WHI";
                        break;

                    case ColorDescription.YELLOW:
                        retVal = "YEL";
                        break;

                    default:
                        break;
                }
            }
            return !string.IsNullOrEmpty(retVal);
        }
    }
}
