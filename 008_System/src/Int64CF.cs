/*
 * Static TryParse methods for long that forward to NumberParser; longCF adds no members and offers
 * a second name for them, which the protected internal constructor allows.
 */
using System.Globalization;

namespace System {

    public class Int64CF
    {

        protected internal Int64CF() {}

        public static bool TryParse(string value, out long result)
        {

            return NumberParser.TryParse(value, out result);
        }

        public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out long result)
        {
            return NumberParser.TryParse(value, numberStyles, provider, out result);
        }
    }
    public class longCF : Int64CF {}
}
