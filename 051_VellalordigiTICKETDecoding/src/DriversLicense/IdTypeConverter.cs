/*
 * Converts between IdType values and text for the type-converter base, matching text
 * case-insensitively against a fixed set of spellings. Several spellings share one value, so a
 * round trip need not give back the same text: "driver" becomes License, which converts back to
 * "License". The instance overrides forward to the static TryConvert overloads, and ConvertOrNull
 * turns a failed text conversion into null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
    public class IdTypeConverter : CustomTypeConverter<IdType>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IdType value, out string result)
        {
            return TryConvert(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IdType result)
        {
            return TryConvert(value, out result);
        }

        public static IdType? ConvertOrNull(string value)
        {
            IdType? result = null;
            IdType idType;
            if (TryConvert(value, out idType))
            {
                result = idType;
            }
            return result;
        }

        public static bool TryConvert(string value, out IdType result)
        {
            bool bResult = false;
            // On failure the result is still IdOnly, so callers must check the returned flag, not
            // the value.
            result = IdType.IdOnly;
            if (!string.IsNullOrEmpty(value))
            {
                bResult = true;
                // Upper-casing lets "Id Only", "id only" and "ID ONLY" all match the same case.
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
                    bResult = false;
                    break;
                }
            }
            return bResult;
        }

        public static bool TryConvert(IdType value, out string result)
        {
            result = value.ToString();

            return true;
        }
    }
}
