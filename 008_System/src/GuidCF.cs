using System.Globalization;
using System.Linq;

namespace System
{
    /// <summary>
    /// Parses GUID text into a Guid by first reducing it to 32 hex digits, accepting the braced
    /// hex-list form, the braced or parenthesised 38-character form, the dashed 36-character form
    /// and the bare 32-character form.
    /// </summary>
    public class GuidCF
    {

        /// <summary>
        /// Converts the specified string representation of a GUID to the
        /// equivalent System.Guid structure, provided that the string is
        /// in the correct format. As well as accepting the standard 36
        /// and 32 character representations
        /// </summary>
        /// <param name="input">The string containing the GUID to convert</param>
        /// <param name="result">A suitable Guid object</param>
        /// <returns>Returns true if valid string</returns>
        public static bool TryParse(string input, out Guid result)
        {
            bool bResult = true;
            string normal;
            // Short-circuits, so parsing runs only on text that normalized to exactly 32 hex
            // digits; any failure yields Guid.Empty.
            if (!TryNormalize(input, out normal) || !TryParseGuidNormalized(normal, out result))
            {
                bResult = false;
                result = Guid.Empty;
            }
            return bResult;
        }

        /// <summary>
        /// Normalize input to GUID_32
        /// </summary>
        /// <param name="input"></param>
        /// <param name="result">Normalized Guid string</param>
        /// <returns>Returns true if valid string.</returns>
        static bool TryNormalize(string input, out string result)
        {
            // Upper-casing lets the hex check and the prefix test match only capital letters.
            result = input.ToUpper();

            // Strips every "0X", comma and brace, so "{0x12345678,0x1234,...}" collapses to its
            // concatenated hex digits; each part must be written at full width for the result to
            // land at 32 digits.
            if (result.StartsWith("{0X"))
            {
                // Remove the 0x curley brackets and commas
                result = result.Replace("0X", string.Empty).Replace(",", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
            }

            // Remove curly brackets and parenthesis if necessary
            if (result.Length == 38)
            {
                // Tests the original input, not the upper-cased copy; this matters only because
                // both brackets are not letters.
                switch (input[0])
                {
                    case '{':
                        if (result[37] != '}')
                            result = null;
                        else
                            result = result.Substring(1, 36);
                        break;
                    case '(':
                        if (result[37] != ')')
                            result = null;
                        else
                            result = result.Substring(1, 36);
                        break;

                }
            }

            // Remove dashes if necessary
            if (result != null && result.Length == 36)
            {
                // Dashes must sit exactly at 8, 13, 18 and 23, giving the 8-4-4-4-12 grouping.
                if (result[8] != '-' || result[13] != '-' || result[18] != '-' || result[23] != '-')
                    result = null;
                else
                    result = result.Replace("-", string.Empty);
            }

            // Check if remaining is a valid hex value
            if (result != null)
            {
                // Anything not exactly 32 upper-case hex digits is rejected here, including text
                // of any other length that skipped the earlier steps.
                if (result.Length != 32 || !result.All(IsHexDigit))
                    result = null;
            }
            
            return result != null;
        }
        /// <summary>
        /// Only upper-case letters are accepted, so this relies on the earlier upper-casing.
        /// </summary>
        static bool IsHexDigit(char value)
        {
            switch (value)
            {
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                    return true;
                default:
                    return char.IsDigit(value);
            }
        }

        /// <summary>
        /// Converts the specified string representation of a GUID to the
        /// equivalent System.Guid structure, provided that the string is
        /// in the correct format. No leading spaces characters, trailing space
        /// characters, curley brackets, nor dashes are allowed.
        /// </summary>
        /// <param name="guidString">The string containing the GUID to convert</param>
        /// <param name="result">A suitable Guid object</param>
        /// <returns>Returns true if the input string is in the correct format to be parsed by this method.</returns>
        static bool TryParseGuidNormalized(string guidString, out Guid result)
        {
            // Expects exactly 32 hex digits; slices are 8, 4, 4, 4 and 12 digits.
            int data1 = int.Parse(guidString.Substring(0, 8), NumberStyles.HexNumber);
            // Values above 7FFF parse as negative shorts via hex style, keeping the bit pattern,
            // e.g. "FFFF" gives -1.
            short data2 = short.Parse(guidString.Substring(8, 4), NumberStyles.HexNumber);
            short data3 = short.Parse(guidString.Substring(12, 4), NumberStyles.HexNumber);
            int clockSequence = int.Parse(guidString.Substring(16, 4), NumberStyles.HexNumber);
            // The last 12 digits fit in 48 bits, so a long holds them without sign trouble.
            long node = long.Parse(guidString.Substring(20), NumberStyles.HexNumber);
            byte clockSequenceHigh = (byte)(clockSequence >> 8);
            byte clockSequenceLow = (byte)clockSequence;
            // Shifts of 40 down to 0 pick the six bytes of the last group from most to least
            // significant, e.g. "0123456789AB" gives 01, 23, 45, 67, 89, AB.
            byte node0 = (byte)(node >> 40);
            byte node1 = (byte)(node >> 32);
            byte node2 = (byte)(node >> 24);
            byte node3 = (byte)(node >> 16);
            byte node4 = (byte)(node >> 8);
            byte node5 = (byte)node;
            result = new Guid(data1, data2, data3, clockSequenceHigh, clockSequenceLow, node0, node1, node2, node3, node4, node5);
            return true;
        }
    }
}
