/*
 * Static TryParse methods for int that forward to NumberParser; intCF adds no members and offers a
 * second name for them, which the protected internal constructor allows.
 */
using System.Globalization;

namespace System {

    public class Int32CF
    {

        protected internal Int32CF() {}
        
        public static bool TryParse(string value, out int result)
        {

            return NumberParser.TryParse(value, out result);
        }

        public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out int result)
        {
            return NumberParser.TryParse(value, numberStyles, provider, out result);
        }
    }
    
    public class intCF : Int32CF {}
}
