/*
 * Utility parsing helpers for card values. The number parsers use LicensingModule.Culture and
 * change the ref Result only on success, so callers can set a default beforehand. TryParseDate
 * tries two fixed eight-character layouts. The Split overloads call string.Split after casting
 * Options to System.StringSplitOptions.
 */
using System;
using System.IO;

namespace DriverLicense
{
    internal static partial class DateParsing
    {
        /// <summary>The whole content of a file.</summary>
        internal static byte[] lr(string Filename)
        {
            return File.ReadAllBytes(Filename);
        }

        /// <summary>A whole number from text; Result is left unchanged when the text is not one.</summary>
        internal static bool TryParseInt(string Value, ref int Result)
        {
            int parsed;
            // NumberStyles.Integer lets surrounding whitespace and a leading sign through.
            if (!int.TryParse(Value, System.Globalization.NumberStyles.Integer, LicensingModule.Culture, out parsed))
                return false;
            Result = parsed;
            return true;
        }

        /// <summary>A card date written as yyyyMMdd or MMddyyyy.</summary>
        internal static bool TryParseDate(string Value, ref DateTime Result)
        {
            // The year-first layout is tried first, so text that fits both layouts is read as
            // yyyyMMdd.
            return TryParseExact(Value, "yyyyMMdd", ref Result) || TryParseExact(Value, "MMddyyyy", ref Result);
        }

        internal static string[] Split(string Value, char[] Separators, StringSplitOptions Options)
        {
            return Value.Split(Separators, (System.StringSplitOptions)Options);
        }

        internal static string[] Split(string Value, string[] Separators, StringSplitOptions Options)
        {
            return Value.Split(Separators, (System.StringSplitOptions)Options);
        }

        internal static bool TryParseByte(string Value, ref byte Result)
        {
            byte parsed;
            // NumberStyles.None accepts digits only, with no sign or whitespace; anything above
            // 255 fails.
            if (!byte.TryParse(Value, System.Globalization.NumberStyles.None, LicensingModule.Culture, out parsed))
                return false;
            Result = parsed;
            return true;
        }
    }
}
