using System;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.TypeConverters
{
    /// <summary>Extension methods for <see cref="Int32"/> values.</summary>
    internal static class Int32Extends
    {
        /// <summary>Gets the English ordinal suffix of the value: "st", "nd", "rd" or "th" (11th, 12th, 13th).</summary>
        public static string ToOrdinalSuffix(this int value)
        {
            var n = Math.Abs(value) % 100;
            if (n >= 11 && n <= 13)
                return "th";
            switch (n % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }
    }
}
