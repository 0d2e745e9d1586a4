/*
 * Validates vehicle identification numbers by their check character and wraps accepted ones in
 * VinObject. A 17-character string is checked as is. For a string of 18 to 25 characters, every
 * 17-character window is tried and the first one that validates wins. The check weights each
 * position, maps letters to numbers, takes the sum modulo 11 and compares it with the ninth
 * character, where 10 is written X. The byte overload decodes the text with the given encoding
 * before running the string check.
 */
using System;
using System.Text;

namespace Vellalor.digiTICKET.Decoding.Vin
{
    public class VinDecoder : Decoder<IVinDecoder, IDecodedVin>, IVinDecoder
    {
        public override DecoderPriorities Priority
        {
            get
            {
                return DecoderPriorities.Always;
            }
        }

        /// <summary>
        /// A null argument throws, and text with no valid 17-character VIN returns null.
        /// </summary>
        public IDecodedVin DecodeOrNull(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            IDecodedVin result = null;

            string check;
            if (TryMakeValid(value, out check))
            {
                result = new VinObject(check);
            }

            return result;
        }

        /// <summary>
        /// No validation happens here: any non-null string is wrapped, whatever its length or check
        /// character.
        /// </summary>
        public IDecodedVin ForceDecode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return new VinObject(value);
        }

        protected override bool TryDecode(byte[] value, Encoding encoding, out IDecodedVin result)
        {
            result = null;
            // A null or empty buffer or a null encoding returns false with a null result before
            // any decoding.
            return value != null && value.Length > 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result);
        }

        /// <summary>
        /// Any length other than 17 is rejected, and an invalid character makes the method return
        /// false at once. When the sum modulo 11 is 10 the ninth character must be X; otherwise it
        /// must be the single digit of the sum.
        /// </summary>
        internal static bool IsVinValid(string vin)
        {
            var result = false;
            if (vin.Length == 17)
            {
                var sum = 0;
                for (var i = 0; i < vin.Length; i++)
                {
                    int value;
                    if (!TryGetCheckSum(i, vin[i], out value))
                    {
                        return false;
                    }
                    sum += value;
                }
                sum %= 11;
                var check = vin[8];
                result = check == (sum == 10 ? 'X' : sum.ToString()[0]);
            }
            return result;
        }

        public static bool TryDecode(string value, out IDecodedVin decodedObject)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            decodedObject = null;

            string check;
            if (TryMakeValid(value, out check))
            {
                decodedObject = new VinObject(check);
            }

            return decodedObject != null;
        }

        /// <summary>
        /// Position weights are 8 down to 2 for indexes 0 to 6, 10 for index 7, 0 for index 8 (the
        /// check character itself), and 9 down to 2 for indexes 9 to 16. Letters map as A-H to 1-8,
        /// J-R to 1-9 with O and Q rejected, and S-Z to 2-9; digits keep their value. So K at index
        /// 0 gives 8 × 2 = 16. I, O, Q, lowercase letters and any other character return false.
        /// </summary>
        private static bool TryGetCheckSum(int index, char character, out int result)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var success = false;
            if (index < 7)
            {
                result = 8 - index;
            }
            else if (index == 7)
            {
                result = 10;
            }
            else if (index == 8)
            {
                result = 0;
            }
            else if (index < 17)
            {
                result = 18 - index;
            }
            else
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (character >= 'A' && character <= 'H')
            {
                result = result * (((int)character - (int)'A') + 1);
                success = true;
            }
            else if (character >= 'J' && character <= 'R' && character != 'O' && character != 'Q')
            {
                result = result * (((int)character - (int)'J') + 1);
                success = true;
            }
            else if (character >= 'S' && character <= 'Z')
            {
                result = result * (((int)character - (int)'S') + 2);
                success = true;
            }
            else if (character >= '0' && character <= '9')
            {
                result = result * ((int)character - (int)'0');
                success = true;
            }

            return success;
        }

        /// <summary>
        /// A 20-character input is tried at offsets 0 through 3. Inputs shorter than 17 or longer
        /// than 25 characters always fail.
        /// </summary>
        private static bool TryMakeValid(string value, out string result)
        {
            result = null;

            var length = value.Length;
            switch (length)
            {
                case 17:
                    if (IsVinValid(value))
                    {
                        result = value;
                    }
                    break;
                default:
                    if (value.Length > 17 && value.Length < 26)
                    {
                        for (var i = 0; i <= value.Length - 17; i++)
                        {
                            var check = value.Substring(i, 17);
                            if (IsVinValid(check))
                            {
                                result = check;
                                break;
                            }
                        }
                    }
                    break;
            }

            return result != null;
        }
    }
}
