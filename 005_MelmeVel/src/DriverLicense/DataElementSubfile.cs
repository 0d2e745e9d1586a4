/*
 * Splits one delimited data element into a separator character, a payload, a terminator '?' and an
 * optional trailing check character. It checks the element against per-version tables of allowed
 * separators and length bounds. The constructor validates the version and separator, finds where
 * the terminator sits to split the string, and passes the payload to the inherited FieldParser
 * through ParseData. It then either marks the element empty or enforces the length range.
 * HasLrcError compares the stored check character with the XOR check value that CalcLRC computes
 * over the separator, payload and terminator.
 */
namespace DriverLicense
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Text;

    internal class DataElementSubfile : FieldParser
    {
        /// <summary>
        /// All three tables are indexed by Version - 1. For example, version 2 allows total lengths
        /// 20 to 40 and separators ';' or '@'. The lengths count the whole input string, including
        /// the separator, terminator and check character.
        /// </summary>
        public static readonly int[] MaxLengths;
        public static readonly int[] MinLengths;
        public static readonly char[][] Separators;
        public const char DataTerminator = '?';
        public readonly byte Version;
        public readonly char Separator;
        public readonly string Payload;
        public readonly char Terminator;
        public readonly char CheckCharacter;
        public readonly bool IsEmpty;

        static DataElementSubfile()
        {
            MaxLengths = new int[] { 82, 40, 82 };
            MinLengths = new int[] { 10, 20, 30 };
            Separators = new char[][]
            {
                new char[] { '%' },
                new char[] { ';', '@' },
                new char[] { '%', '+', '#', '&' }
            };
        }

        /// <summary>
        /// A null or empty input skips the split entirely, so Separator, Terminator and
        /// CheckCharacter keep their defaults and Payload stays null.
        /// </summary>
        internal DataElementSubfile(byte Version, string ID_StartCode)
        {
            this.Version = Version;
            if (!string.IsNullOrEmpty(ID_StartCode))
            {
                this.Separator = ID_StartCode[0];
                // The version is checked before Separators is indexed with Version - 1, which
                // keeps that index between 0 and 2.
                if ((Version < 1) || (Version > 3))
                {
                    throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(9225), Version), EmbeddedResources.hz(9314));
                }
                if (Array.IndexOf<char>(Separators[checked(((int) Version) - 1)], this.Separator) == -1)
                {
                    throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(9331), Version, Strings.Asc(this.Separator)), EmbeddedResources.hz(1901));
                }
                // A terminator in the second-to-last position means a check character follows it.
                // Example: "%ABC?X" has length 6, so Payload is Substring(1, 3) = "ABC",
                // Terminator is '?' and CheckCharacter is 'X'.
                if (ID_StartCode[checked(ID_StartCode.Length - 2)] == '?')
                {
                    this.Payload = ID_StartCode.Substring(1, (ID_StartCode.Length - 3));
                    this.Terminator = ID_StartCode[checked(ID_StartCode.Length - 2)];
                    this.CheckCharacter = ID_StartCode[checked(ID_StartCode.Length - 1)];
                }
                else if (ID_StartCode[checked(ID_StartCode.Length - 1)] == '?')
                {
                    this.Payload = ID_StartCode.Substring(1, (ID_StartCode.Length - 2));
                    this.Terminator = ID_StartCode[checked(ID_StartCode.Length - 1)];
                    this.CheckCharacter = '\0';
                }
                else
                {
                    throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(9448), Version), EmbeddedResources.hz(1901));
                }
                // Hands the payload to the base class so that field parsing works on the payload
                // alone, without the framing characters.
                this.ParseData = this.Payload;
            }
            // An empty payload, or one equal to the resource string, marks the element empty and
            // skips the length check, so the length bounds apply only to non-empty elements.
            if (Operators.CompareString(this.ParseData, EmbeddedResources.hz(9539), false) == 0)
            {
                this.IsEmpty = true;
            }
            else if (string.IsNullOrEmpty(this.ParseData))
            {
                this.IsEmpty = true;
            }
            else if ((ID_StartCode.Length < MinLengths[checked(((int) Version) - 1)]) || (ID_StartCode.Length > MaxLengths[checked(((int) Version) - 1)]))
            {
                throw new ArgumentException(string.Format(LicensingModule.Culture, EmbeddedResources.hz(9542), Version, MinLengths[checked(((int) Version) - 1)], MaxLengths[checked(((int) Version) - 1)], ID_StartCode.Length), EmbeddedResources.hz(1901));
            }
        }

        /// <summary>
        /// Returns true only when a check character is present and differs from the computed value.
        /// A missing check character ('\0') never counts as an error.
        /// </summary>
        public bool HasLrcError
        {
            get
            {
                if (this.CheckCharacter != '\0')
                {
                    char lrc = this.CalcLRC();
                    if (this.CheckCharacter != lrc)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected virtual char CalcLRC()
        {
            char ch;
            // An empty or null payload returns '\0'. Because HasLrcError only calls this when a
            // check character is present, an empty payload with a check character reports an
            // error.
            if (!string.IsNullOrEmpty(this.Payload))
            {
                byte bits;
                // Encoding.ASCII turns any non-ASCII character into a '?' byte before the XOR.
                byte[] bytes = Encoding.ASCII.GetBytes(this.Payload);
                // The XOR starts from the separator, then folds in every payload byte and finally
                // the terminator. Example: '%' (0x25) ^ 'A' (0x41) = 0x64, then 0x64 ^ '?' (0x3F)
                // = 0x5B '['.
                byte lrc = checked((byte) Strings.Asc(this.Separator));
                int last = checked(bytes.Length - 1);
                for (int i = 0; i <= last; i = checked(i + 1))
                {
                    lrc = (byte) (lrc ^ bytes[i]);
                }
                lrc = (byte) (lrc ^ checked((byte) Strings.Asc(this.Terminator)));
                // '#', '%', '&', '+' and '@' use the 7-bit adjustment and ';' uses the 5-bit one.
                // Any other separator throws, although the constructor has already limited the
                // separators.
                switch (this.Separator)
                {
                    case '#':
                    case '%':
                    case '&':
                    case '+':
                    case '@':
                        bits = 7;
                        break;

                    case ';':
                        bits = 5;
                        break;

                    default:
                        throw new ArgumentException(EmbeddedResources.hz(9152));
                }
                // Results in the control range below 0x20 are shifted into printable characters:
                // XOR 0x60 for 7-bit separators, XOR 0x30 for ';'. Example: 0x05 becomes 0x65 'e'
                // or 0x35 '5'.
                if (lrc < 0x20)
                {
                    if (bits == 7)
                    {
                        lrc = (byte) (lrc ^ 0x60);
                    }
                    else if (bits == 5)
                    {
                        lrc = (byte) (lrc ^ 0x30);
                    }
                }
                ch = Strings.Chr(lrc);
            }
            else
            {
                ch = '\0';
            }
            return ch;
        }
    }
}
