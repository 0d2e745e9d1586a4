/*
 * Checks whether three characters form an AIM symbology identifier. The first must be ']', the
 * second a symbology code, and the third a modifier allowed for that code. The static constructor
 * fills a dictionary that maps each code to its allowed modifier characters. The byte-array
 * overload reads three bytes from a buffer, casts each to a char, and passes them down through the
 * char overloads to the dictionary lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Native.DeviceManagement.Hid.ReportProcessors
{
    internal static class AimSymbologyIdValidator
    {
        /// <summary>
        /// Placed in a modifier list, this means any character accepted by IsValidModifier is
        /// allowed.
        /// </summary>
        private const Char ANY_VALID_MODIFIERS = '*';
        private static readonly IDictionary<AIM_ID, Char[]> _SymbologyDictionary;

        /// <summary>
        /// Some members share a value: CODE128 and ISBT are both 67, and AZTEC and MESA are both
        /// 122. Because the dictionary keys on the numeric value, each pair resolves to the same
        /// single entry.
        /// </summary>
        internal enum AIM_ID : byte
        {
            AZTEC = 122,
            CODABAR = 70,
            CODABLOCK = 79,
            CODE11 = 72,
            CODE128 = 67,
            CODE39 = 65,
            CODE49 = 84,
            CODE93 = 71,
            DATAMATRIX = 100,
            GS1DATABAR = 101,
            IATA25 = 82,
            INT25 = 73,
            ISBT = 67,
            MAXICODE = 85,
            MESA = 122,
            MSI = 77,
            NONBARCODE = 90,
            OCR = 111,
            OTHER = 88,
            PDF417 = 76,
            PHARMA = 112,
            PLESSY = 80,
            QR = 81,
            STANDARD25 = 83,
            TELEPEN = 66,
            UPC_EAN = 69,
        }

        /// <summary>
        /// Only the digits 0-9 and uppercase A-F pass; lowercase a-f returns false.
        /// </summary>
        private static Boolean IsValidModifier(Char value)
        {
            switch (value)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsValid(Byte[] data, int startIndex)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Three bytes are needed from startIndex, so startIndex + 2 must be below Length. For
            // a 3-byte array, only startIndex 0 passes.
            if (startIndex < 0 || startIndex + 2 >= data.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            // Each byte is cast directly to a char, so the values map to characters 0-255.
            return IsValid((Char)data[startIndex], (Char)data[startIndex + 1], (Char)data[startIndex + 2]);
        }

        public static Boolean IsValid(Char prefix, Char symbology, Char modifier)
        {
            return (prefix == ']') && IsValid(symbology, modifier);
        }

        public static Boolean IsValid(Char symbology)
        {
            // The char is cast to AIM_ID without checking that the value is a declared member, so
            // only the dictionary decides. For example, 'A' is 65, which maps to CODE39.
            return _SymbologyDictionary.ContainsKey((AIM_ID)symbology);
        }

        public static Boolean IsValid(Char symbology, Char modifier)
        {
            var ret = false;
            Char[] valid;
            if (_SymbologyDictionary.TryGetValue((AIM_ID)symbology, out valid))
            {
                // An exact match in the list wins first. Failing that, a '*' list accepts any hex
                // digit. For example, 'p' (112, PHARMA) with 'B' passes through the wildcard,
                // while 'd' (100, DATAMATRIX) with '7' fails because that list stops at '6'.
                ret = valid.Contains(modifier) || (valid.Contains(ANY_VALID_MODIFIERS) && IsValidModifier(modifier));
            }
            return ret;
        }

        static AimSymbologyIdValidator()
        {
            // The symbology character equals the key's numeric value, such as 'E' (69) for UPC_EAN
            // and 'z' (122) for AZTEC.
            _SymbologyDictionary = new Dictionary<AIM_ID, Char[]>
                {
                    { AIM_ID.CODE39, new Char[] { '0', '1', '3', '4', '5', '7' } },
                    { AIM_ID.TELEPEN, new Char[] { '0', '1', '2', '4' } },
                    { AIM_ID.CODE128, new Char[] { '0', '1', '2', '4' } },
                    { AIM_ID.DATAMATRIX, new Char[] { '0', '1', '2', '3', '4', '5', '6' } },
                    { AIM_ID.GS1DATABAR, new Char[] { '0' } },
                    { AIM_ID.UPC_EAN, new Char[] { '0', '1', '2', '3', '4' } },
                    { AIM_ID.CODABAR, new Char[] { '0', '1', '2', '4' } },
                    { AIM_ID.CODE93, new Char[] { '0' } },
                    { AIM_ID.CODE11, new Char[] { '0', '1', '3' } },
                    { AIM_ID.INT25, new Char[] { '0', '1', '3' } },
                    { AIM_ID.PDF417, new Char[] { '0', '1', '2', '3', '4', '5' } },
                    { AIM_ID.MSI, new Char[] { '0', '1' } },
                    { AIM_ID.CODABLOCK, new Char[] { '0', '1', '4', '5', '6' } },
                    { AIM_ID.PHARMA, new Char[] { ANY_VALID_MODIFIERS } },
                    { AIM_ID.PLESSY, new Char[] { '0' } },
                    { AIM_ID.QR, new Char[] { '0', '1', '2', '3', '4', '5', '6' } },
                    { AIM_ID.IATA25, new Char[] { '0', '1', '3' } },
                    { AIM_ID.STANDARD25, new Char[] { '0' } },
                    { AIM_ID.MAXICODE, new Char[] { '0', '1', '2', '3' } },
                    { AIM_ID.OTHER, new Char[] { ANY_VALID_MODIFIERS } },
                    { AIM_ID.AZTEC, new Char[] { ANY_VALID_MODIFIERS } },
                    { AIM_ID.NONBARCODE, new Char[] { ANY_VALID_MODIFIERS } }
                };
        }
    }
}
