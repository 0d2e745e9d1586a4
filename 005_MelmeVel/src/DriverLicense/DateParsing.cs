/*
 * Provides an exact-format date parse that reports failure instead of throwing, plus a local
 * string-split options enum.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace DriverLicense
{
    internal static partial class DateParsing
    {
        /// <summary>
        /// Any exception from ParseExact, including one for null input, yields false and leaves
        /// Parsed unchanged; the null provider means the current culture applies.
        /// </summary>
        public static bool TryParseExact(string Value, string Format, ref DateTime Parsed)
        {
            bool Returned;
            try
            {
                Parsed = DateTime.ParseExact(Value, Format, null);
                Returned = true;
            }
            catch (Exception Whatever)
            {
                ProjectData.SetProjectError(Whatever);
                Returned = false;
                ProjectData.ClearProjectError();
            }
            return Returned;
        }

        public enum StringSplitOptions
        {
            None = 0,
            RemoveEmptyEntries = 1
        }
    }
}
