/*
 * Converts between a RangeCollection<T> and text. Parsing is handed to
 * RangeCollection<T>.TryParse. Formatting calls JoinFormat with the current culture's list
 * separator, and it has special cases for null and empty collections.
 */
using System;
using Vellalor.digiTICKET.Utilities.Collections;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    public class RangeCollectionTypeConverter<T> : CustomTypeConverter<RangeCollection<T>>
        where T : IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// Shared instance for callers that need a converter typed as
        /// CustomTypeConverter&lt;RangeCollection&lt;T&gt;&gt;.
        /// </summary>
        public static readonly CustomTypeConverter<RangeCollection<T>> Default = new RangeCollectionTypeConverter<T>();

        public override bool TryConvertFrom(RangeCollection<T> value, out string result)
        {
            return TryConvert(value, out result);
        }

        public override bool TryConvertTo(string value, out RangeCollection<T> result)
        {
            return TryConvert(value, out result);
        }

        private static bool TryConvert(String value, out RangeCollection<T> result)
        {
            return RangeCollection<T>.TryParse(value, out result);
        }

        private static bool TryConvert(RangeCollection<T> value, out String result)
        {
            // A null collection gives null and false. An empty one gives String.Empty and true
            // without calling JoinFormat.
            if (value != null)
            {
                if (value.Count == 0)
                {
                    result = String.Empty;
                }
                else
                {
                    // The separator follows CultureInfo.CurrentCulture, so the same collection can
                    // be written with "," under one culture and ";" under another.
                    result = value.JoinFormat(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                }
            }
            else
            {
                result = null;
            }
            return result != null;
        }
    }
    /// <summary>
    /// Fixes the element type to Int32.
    /// </summary>
    public class RangeCollectionTypeConverter : RangeCollectionTypeConverter<Int32>
    {
    }
}
