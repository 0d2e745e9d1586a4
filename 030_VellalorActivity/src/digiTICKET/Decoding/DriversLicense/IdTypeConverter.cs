/*
 * Converts between text and the IdType enum for the CustomTypeConverter base. TryConvertTo and
 * ConvertOrNull go from text to IdType through the string overload of TryConvert, and
 * TryConvertFrom goes the other way through the enum overload.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.DriversLicense
{
    public class IdTypeConverter : CustomTypeConverter<IdType>
    {
        #region Methods (2)

        // Public Methods (2)

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IdType value, out string result)
        {
            return TryConvert(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IdType result)
        {
            return TryConvert(value, out result);
        }

        #endregion Methods

        #region Methods (3)

        // Public Methods (3)

        public static IdType? ConvertOrNull(string value)
        {
            // Returns null instead of IdType.IdOnly when the text is not recognised, so callers
            // can tell a failed parse from a real IdOnly value.
            IdType? result = null;
            IdType parsed;
            if (TryConvert(value, out parsed))
            {
                result = parsed;
            }
            return result;
        }

        public static Boolean TryConvert(string value, out IdType result)
        {
            Boolean isConverted = false;
            // IdOnly is also the out value on failure, so only the return value tells whether
            // parsing worked.
            result = IdType.IdOnly;
            if (!String.IsNullOrEmpty(value))
            {
                isConverted = true;
                // Matching ignores case but is otherwise exact, with no trimming: "driver" gives
                // License, while " ID" or "Driver's" fail. The names written by the other
                // overload, such as "IdOnly" and "Military", upper-case to listed keys and so read
                // back.
                switch (value.ToUpperInvariant())
                {
                    case "IDONLY":
                    case "ID ONLY":
                    case "ID":
                        result = IdType.IdOnly;
                        break;

                    case "PERMIT":
                        result = IdType.Permit;
                        break;

                    case "LICENSE":
                    case "DRIVER":
                        result = IdType.License;
                        break;

                    case "MILITARY":
                        result = IdType.Military;
                        break;

                    default:
                        isConverted = false;
                        break;
                }
            }
            return isConverted;
        }

        public static Boolean TryConvert(IdType value, out String result)
        {
            // Uses the enum's ToString, and it returns true for every value.
            result = value.ToString();
            return true;
        }

        #endregion Methods
    }
}
