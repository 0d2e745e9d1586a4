#region Imports

using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

#endregion

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
    /// <summary>
    ///   A converter that converters to and from string and NcicSexCode.
    /// </summary>
    public class NcicSexCodeConverter : CustomTypeConverter<NcicSexCode>
    {
        /// <param name="culture">
        ///   Provides information about the language call type value to convert from.
        /// </param>
        /// <param name="value">
        ///   Specifies the source object that will be converted to string.
        /// </param>
        /// <param name="result">The string that will contains the converted value.</param>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NcicSexCode value,
                                            out string result)
        {
            // Every NcicSexCode value formats as its enum name, so this direction never fails.
            result = value.ToString();
            return true;
        }


        /// <param name="culture">
        ///   Provides information about the language call type value to convert from.
        /// </param>
        /// <param name="value">
        ///   Specifies the string that will be converted to NcicSexCode.
        /// </param>
        /// <param name="result">
        ///   The NcicSexCode that will contains the converted value.
        /// </param>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value,
                                          out NcicSexCode result)
        {
            // Assumes success; only the default branch clears the flag.
            var retVal = true;
            // No null check is made, so a null value throws here instead of returning false.
            // Matching ignores case but not surrounding whitespace.
            switch (value.ToUpperInvariant())
            {
                case "MALE":
                case "M":
                    result = NcicSexCode.M;
                    break;
                case "FEMALE":
                case "F":
                    result = NcicSexCode.F;
                    break;
                case "UNKNOWN":
                case "U":
                    result = NcicSexCode.U;
                    break;
                // M is only a placeholder on failure, identical to a real "M" or "MALE" match, so
                // callers must rely on the return value and not on result.
                default:
                    result = NcicSexCode.M;
                    retVal = false;
                    break;
            }

            return retVal;
        }
    }
}
