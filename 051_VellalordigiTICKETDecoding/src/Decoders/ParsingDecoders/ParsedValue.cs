/*
 * Holds one parsed element's raw string together with its element map, and reads it back as text,
 * integer or date. When TrimValue is set, the Value getter trims on every read and turns a stored
 * null into an empty string, so every typed reader sees the trimmed text. With a format, a date
 * must match that format exactly under the invariant culture. With no format, it tries a general
 * parse first and then a digit-group fallback. The TryGetValue overloads wrap the nullable readers
 * in the try-pattern, and SetValue stores ints as invariant text and bytes as Base64.
 */
using System;
using System.Globalization;
using Parse = Vellalor.digiTICKET.Utilities.Parsing.Parse;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    // ReSharper disable UnusedMemberInSuper.Global
    internal class ParsedValue : ElementMap, IParsedValue
    {
        #region Private Data

        private string _Value;

        #endregion

        #region Properties

        public string Value
        {
            // With trimming on, a stored null reads as empty, so null only comes back when
            // TrimValue is false.
            get { return TrimValue ? (_Value ?? string.Empty).Trim() : _Value; }
            set { _Value = value; }
        }

        public DateTime? ValueAsDate(string format)
        {
            DateTime? result = null;
            try
            {
                // Non-Date maps, empty values and empty formats give null, and a length mismatch
                // is rejected before parsing: an 8-character value is only tried against an
                // 8-character format.
                if( ElementType == ElementType.Date
                    && !string.IsNullOrEmpty(Value)
                    && !string.IsNullOrEmpty(format)
                    && Value.Length == format.Length )
                {
                    result = DateTime.ParseExact(Value, format, CultureInfo.InvariantCulture);
                }
            }
            catch( Exception )
            {
                // Any parse failure becomes null instead of an exception.
                result = null;
            }
            return result;
        }

        public DateTime? ValueAsDate()
        {
            DateTime? result = null;
            if (!string.IsNullOrEmpty(Value))
            {
                switch (ElementType)
                {
                    case ElementType.Date:
                        // The general parse goes first, and the digit-group fallback runs only
                        // when it gives null.
                        var date = GetDate(Value);
                        result = date ?? GetDateBruteForce(Value);
                        break;
                    default:
                        // Only Date maps may be read this way: any other element type with a
                        // non-empty value throws, while an empty value gives null for any type.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return result;
        }

        public int? ValueAsInt()
        {
            int? result = null;
            int intValue;
            if (Parse.TryParse(ValueAsString(), out intValue))
            {
                result = intValue;
            }
            return result;
        }

        public string ValueAsString()
        {
            return Value;
        }

        public void SetValue(string value) { Value = value; }

        public void SetValue(int value) { Value = value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>
        /// A null array makes Convert.ToBase64String throw ArgumentNullException.
        /// </summary>
        public void SetValue(byte[] value) { Value = Convert.ToBase64String(value); }

        /// <summary>
        /// A null format reads the value as ValueAsDate() does.
        /// </summary>
        public bool TryGetValue(string format, out DateTime result)
        {
            var date = format == null ? ValueAsDate() : ValueAsDate(format);
            result = date.GetValueOrDefault();
            return date.HasValue;
        }

        public bool TryGetValue(out DateTime result) { return TryGetValue(null, out result); }

        public bool TryGetValue(out int result)
        {
            var value = ValueAsInt();
            result = value.GetValueOrDefault();
            return value.HasValue;
        }

        public bool TryGetValue(out string result)
        {
            // Reports false only for a stored null, which can come back only when trimming is off.
            result = Value;
            return result != null;
        }

        #endregion

        #region Public Static Methods

        private static DateTime? GetDate(string value)
        {
            DateTime? result = null;
            if (!string.IsNullOrEmpty(value))
            {
                DateTime dateTime;
                if (Parse.TryParse(value, out dateTime))
                {
                    result = dateTime;
                }
            }
            return result;
        }

        private static DateTime? GetDateBruteForce(string value)
        {
            return DateDigitGroup.Parse(value);
        }

        #endregion

        #region Constructors

        public ParsedValue(string encodedName, string decodedName, ElementType elementType)
                : base(encodedName, decodedName, elementType)
        {
        }

        public ParsedValue(string encodedName, string decodedName)
                : base(encodedName, decodedName)
        {
        }

        /// <summary>
        /// Copies all four settings from another map, including a TrimValue of false, which the two
        /// shorter constructors would set to true.
        /// </summary>
        public ParsedValue(IElementMap elementMap)
                : base(elementMap.EncodedName, elementMap.DecodedName, elementMap.ElementType, elementMap.TrimValue)
        {
        }

        #endregion
    }

    // ReSharper restore UnusedMemberInSuper.Global
}
