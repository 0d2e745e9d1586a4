/*
 * Reads a 10-character version record made of a two-character code followed by two 16-bit numbers.
 * In text mode the numbers are four-digit decimals at positions 2–5 and 6–9. In binary mode they
 * are raw bytes at offsets 2 and 6, read with BitConverter after Encoding.Default conversion,
 * which assumes one byte per character.
 */
namespace DriverLicense
{
    using Microsoft.VisualBasic;
    using System;
    using System.Text;

    internal sealed class JurisdictionVersion
    {
        public string JurisdictionCode;
        public ushort NumericPartOne;
        public ushort NumericPartTwo;

        internal JurisdictionVersion(string str, bool binary = false)
        {
            // Any length other than 10 throws, with the actual length appended to the message.
            if (str.Length != 10)
            {
                throw new ArgumentException(EmbeddedResources.hz(10761) + str.Length.ToString(LicensingModule.Culture));
            }
            this.JurisdictionCode = Strings.Left(str, 2);
            if (binary)
            {
                byte[] bytes = Encoding.Default.GetBytes(str);
                this.NumericPartOne = BitConverter.ToUInt16(bytes, 2);
                this.NumericPartTwo = BitConverter.ToUInt16(bytes, 6);
            }
            else
            {
                // Example: "AB00120034" gives JurisdictionCode "AB", NumericPartOne 12 and
                // NumericPartTwo 34.
                this.NumericPartOne = ushort.Parse(str.Substring(2, 4));
                this.NumericPartTwo = ushort.Parse(str.Substring(6, 4));
            }
        }

        public override string ToString()
        {
            return string.Format(LicensingModule.Culture, EmbeddedResources.hz(10654), this.JurisdictionCode, this.NumericPartOne, this.NumericPartTwo);
        }
    }
}
