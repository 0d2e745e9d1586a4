/*
 * Exposes float parsing through SingleCF, whose two TryParse overloads pass their arguments
 * straight to NumberParser; floatCF only adds a public parameterless constructor over SingleCF's
 * protected internal one.
 */
using System;
using System.Globalization;

namespace System
{
    public class SingleCF
    {
        protected internal SingleCF() { }
        
        public static bool TryParse(string value, out float result)
        {
            return NumberParser.TryParse(value, out result);
        }
        
        public static bool TryParse(string value, NumberStyles numberStyles, IFormatProvider provider, out float result)
        {
            return NumberParser.TryParse(value, numberStyles, provider, out result);
        }
    }

    public class floatCF : SingleCF
    {
        public floatCF() { }
    }

}
