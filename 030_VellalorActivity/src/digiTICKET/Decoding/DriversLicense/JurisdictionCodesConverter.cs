/*
 * Converts jurisdiction codes to and from text made of codes, a delimiter and a description, with
 * " Desc: " as the default delimiter. Reading splits the text and trims the parts; writing joins
 * whichever of the two parts are non-empty. The type-converter overrides and the public instance
 * overloads all route to the static TryConvert methods. Convert wraps them and throws when text
 * cannot be read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.DriversLicense
{
    public class JurisdictionCodesConverter : CustomTypeConverter<IJurisdictionCodes>
    {
        #region Constants (1)

        /// <summary>
        /// The surrounding spaces belong to the delimiter, so "A Desc: B" splits cleanly. This
        /// value is passed to Regex.Split as a pattern.
        /// </summary>
        private const string DELIMITER = " Desc: ";

        #endregion Constants

        #region Methods (4)

        // Public Methods (4)

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IJurisdictionCodes value, out string result)
        {
            return TryConvert(value, DELIMITER, out result);
        }

        public bool TryConvertFrom(IJurisdictionCodes value, String delimiter, out string result)
        {
            return TryConvert(value, delimiter, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IJurisdictionCodes result)
        {
            return TryConvert(value, DELIMITER, out result);
        }

        public bool TryConvertTo(string value, String delimiter, out IJurisdictionCodes result)
        {
            return TryConvert(value, delimiter, out result);
        }

        #endregion Methods

        #region Methods (6)

        // Public Methods (6)

        public static IJurisdictionCodes Convert(string value)
        {
            IJurisdictionCodes result;
            if (!TryConvert(value, out result))
            {
                // With the default delimiter, TryConvert fails only for null or empty text, so
                // that is the input that throws here.
                throw new InvalidOperationException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'",
                        "JurisdictionCodesConverter",
                        value,
                        "IJurisdictionCodes"));
            }
            return result;
        }

        public static String Convert(IJurisdictionCodes value)
        {
            // Uses the delimiter format with the default delimiter.
            String result;
            // Returns null when value is null or both of its parts are empty.
            TryConvert(value, out result);
            return result;
        }

        public static bool TryConvert(string value, out IJurisdictionCodes result)
        {
            return TryConvert(value, DELIMITER, out result);
        }

        public static bool TryConvert(string value, String delimiter, out IJurisdictionCodes result)
        {
            result = null;
            if (!String.IsNullOrEmpty(value))
            {
                // An empty delimiter keeps the whole text as codes. Otherwise the delimiter is a
                // regular expression, so characters such as '.' or '(' in a custom delimiter carry
                // regex meaning.
                String[] splitValue = String.IsNullOrEmpty(delimiter) ? new[] { value } : Regex.Split(value, delimiter);

                // Only the first two pieces are used: "A B Desc: Motorcycle" gives codes "A B" and
                // description "Motorcycle", and a third piece after another delimiter is dropped.
                if (splitValue.Length > 1)
                {
                    result = new JurisdictionCodes
                    {
                        Codes = splitValue[0].Trim(),
                        Description = splitValue[1].Trim(),
                    };
                }
                else
                {
                    // When the delimiter is not found, the trimmed text becomes the codes and the
                    // description stays null, so "  DM " gives "DM".
                    result = new JurisdictionCodes
                    {
                        Codes = splitValue[0].Trim(),
                    };
                }
            }
            return result != null;
        }

        public static Boolean TryConvert(IJurisdictionCodes value, out String result)
        {
            return TryConvert(value, DELIMITER, out result);
        }

        public static Boolean TryConvert(IJurisdictionCodes value, String delimiter, out String result)
        {
            result = null;
            if (value != null)
            {
                // Empty parts are left out so that no delimiter is written beside nothing: codes
                // "A" with no description give "A", and both parts give "A Desc: B".
                List<string> joinable = new List<string>();
                if (!String.IsNullOrEmpty(value.Codes))
                {
                    joinable.Add(value.Codes);
                }
                if (!String.IsNullOrEmpty(value.Description))
                {
                    joinable.Add(value.Description);
                }

                // When both parts are empty, result stays null and the method reports failure.
                if (joinable.Count > 0)
                {
                    result = String.Join(delimiter, joinable.ToArray());
                }
            }
            return result != null;
        }

        #endregion Methods
    }
}
