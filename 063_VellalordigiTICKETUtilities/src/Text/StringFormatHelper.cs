#region Namespaces

// .NET namespaces
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

// Solution namespaces
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;

// Project namespaces
using T = global::Vellalor.digiTICKET.Utilities.Text.StringFormatHelper;

#endregion

namespace Vellalor.digiTICKET.Utilities.Text
{
    /// <summary>
    /// Turns composite format strings into their placeholder indexes, and reverses formatting. A
    /// format becomes a regular expression with one named group per placeholder. That expression is
    /// matched against a formatted string, and the captured text can be converted back to typed
    /// values.
    /// </summary>
    public static class StringFormatHelper
    {
        #region Constants

        /// <summary>
        /// Must produce the same group name that CaptureRange.Value writes into the pattern,
        /// because TryUnformat looks groups up by this name.
        /// </summary>
        private const string CAPTURE_GROUP_NAME_FORMAT = "Item{0}";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the highest placeholder index plus one, not the number of placeholders: "{0}
        /// {0}" gives 1 and "{2}" gives 3.
        /// </summary>
        public static int GetArgumentCount([NotNull] string format)
        {
            if (format == null) { throw new ArgumentNullException("format"); }
            return T.GetArgumentCount(format, 0, format.Length);
        }

        public static int GetArgumentCount([NotNull] string format, int startIndex, int count)
        {
            if (format == null) { throw new ArgumentNullException("format"); }
            var retVal = 0;
            IEnumerable<int> indexSequence;
            // When TryGetAny hands back the index sequence, the count is its maximum plus one;
            // otherwise it stays 0, so "plain" or "{{0}}" yields 0. Enumerating the indexes is
            // where a malformed format throws InvalidOperationException.
            if (T.GetArgumentIndexes(format, startIndex, count).TryGetAny(out indexSequence)) { retVal = indexSequence.Max() + 1; }
            return retVal;
        }

        public static IEnumerable<int> GetArgumentIndexes([NotNull] string format)
        {
            if (format == null) { throw new ArgumentNullException("format"); }
            return T.GetArgumentIndexes(format, 0, format.Length);
        }

        /// <summary>
        /// Scans the given slice of format and yields each placeholder index in order of
        /// appearance, duplicates included, so "{1}{0}{1}" yields 1, 0, 1. Because this is an
        /// iterator, the argument checks below and the scan run only when the result is first
        /// enumerated.
        /// </summary>
        public static IEnumerable<int> GetArgumentIndexes([NotNull] string format, int startIndex, int count)
        {
            if (format == null) { throw new ArgumentNullException("format"); }
            var length = format.Length;
            // startIndex may equal the length only together with a count of 0.
            if (startIndex < 0 || startIndex > length) { throw new ArgumentOutOfRangeException("startIndex"); }
            if (count < 0 || count > length - startIndex) { throw new ArgumentOutOfRangeException("count"); }

            if (count > 0)
            {
                // State for the placeholder being read: inBraces after an unpaired '{', hasIndex
                // once a digit has been read, inFormatSpec after ',' or ':'.
                var inBraces = false;
                var hasIndex = false;
                var inFormatSpec = false;
                var index = 0;

                for (var i = startIndex; i < startIndex + count; i++)
                {
                    var current = format[i];
                    switch (current)
                    {
                        case '{':
                            // A second '{' right after the first toggles inBraces back off, so an
                            // escaped "{{" counts as text and "{{0}}" yields nothing. A '{' after
                            // digits inside a placeholder, as in "{0{", throws.
                            if (inBraces && hasIndex) { throw new InvalidOperationException(); }
                            inBraces = !inBraces;
                            break;

                        case '}':
                            // Only a '}' that closes a placeholder matters; a stray or escaped '}'
                            // outside braces is ignored. An empty placeholder "{}" throws.
                            if (inBraces)
                            {
                                if (!hasIndex) { throw new InvalidOperationException(); }
                                // The index is yielded only at the closing brace, so an unclosed
                                // "{0" at the end of the slice yields nothing.
                                yield return index;

                                // Reset so the next placeholder's digits start again from zero.
                                index = 0;
                                inBraces = false;
                                hasIndex = false;
                                inFormatSpec = false;
                            }
                            break;

                        case ',':
                        case ':':
                            if (inBraces)
                            {
                                // An alignment or format part with no index before it, as in
                                // "{:N}", throws.
                                if (!hasIndex) { throw new InvalidOperationException(); }
                                inFormatSpec = true;
                            }
                            break;

                        default:
                            // Characters after ':' or ',' are skipped, so an alignment such as
                            // "{0,5}" is accepted here.
                            if (inBraces && !inFormatSpec)
                            {
                                // Any other character before the spec, such as the space in "{ 0}"
                                // or the letter in "{a}", throws.
                                if (!char.IsDigit(current)) { throw new InvalidOperationException(); }
                                // Digits accumulate left to right: for "{12}" the index goes 1,
                                // then 1 * 10 + 2 = 12.
                                index = index * 10 + int.Parse(current.ToString());
                                hasIndex = true;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Had to seperate the try convert from the unformat method so it works with one argument also (which is to convert the capture group string to the real value)
        /// </summary>
        private static bool TryConvert<T>(string value, out T result)
        {
            // Any exception from the conversion is passed to ExceptionHandler.Handle with
            // ErrorImportance.Ignore and turned into false, leaving result at default(T).
            var retVal = false;
            result = default(T);
            try
            {
                result = SystemTypeConverter<T>.ConvertFromInvariantString(value);
                retVal = true;
            }
            catch (Exception ex) { ExceptionHandler.Handle(ex, ErrorImportance.Ignore); }
            return retVal;
        }

        /// <summary>
        /// Builds a regex pattern from format, with a named group "(?&lt;ItemN&gt;.+)" for each
        /// found placeholder index below itemCount and the text between them escaped. It fails when
        /// no placeholder is found or when two placeholders have no text between them.
        /// </summary>
        private static bool TryGetCapturePattern(string format, int itemCount, out string result)
        {
            result = null;

            // Get rid of {{ and }}
            string modifiedFormat = format.Replace("{{", "XX").Replace("}}", "XX");

            // 1. Midentify capture ranges
            IList<CaptureRange> captureList = new List<CaptureRange>();
            // Only the first occurrence of "{i" is taken for each index, so an index repeated in
            // the format gets a single group.
            for (int i = 0; i < itemCount; i++)
            {
                // Find matching start
                var captureRange = new CaptureRange(i)
                {
                        StartIndex = modifiedFormat.IndexOf(string.Format(CultureInfo.InvariantCulture, "{{{0}", i), StringComparison.Ordinal),
                };

                // Find matching end
                if (captureRange.StartIndex > -1)
                {
                    // The search for the closing brace starts after the '{' and the first digit.
                    captureRange.EndIndex = modifiedFormat.IndexOf("}", captureRange.StartIndex + 2, StringComparison.Ordinal);

                    // Add block if valid
                    if (captureRange.IsValid) { captureList.Add(captureRange); }
                }
            }

            // 2: Identify full ranges
            IList<ItemRange> itemList = new List<ItemRange>();
            // Example: "Row {0} of {1}" gives text "Row ", group 0, text " of ", group 1, and the
            // pattern "Row\ (?<Item0>.+)\ of\ (?<Item1>.+)". Each escape in modifiedFormat was
            // replaced by two characters, so its positions match format, and the text pieces are
            // cut from format itself.
            if (captureList.Count > 0)
            {
                int curIndex;

                // Get the capture ranges sorted by start-index
                captureList = captureList.OrderBy(x => x.StartIndex).ToList();

                curIndex = 0;
                foreach (CaptureRange item in captureList)
                {
                    // First the direct text before the capture range
                    if (item.StartIndex > curIndex) { itemList.Add(new TextRange(format.Substring(curIndex, item.StartIndex - curIndex))); }
                    else if (itemList.Count > 0)
                    {
                        // Something is not correct, get-out and fail
                        itemList = null;
                        // A range that starts at or before the end of the previous one fails the
                        // whole pattern. In "{0}{1}", {1} starts exactly at curIndex 3, so it
                        // fails. Only the first range may start at 0 with no text before it.
                        break;
                    }

                    // Then the capture range itself
                    itemList.Add(item);

                    // The next text piece starts just past this range's closing brace.
                    curIndex = item.EndIndex + 1;
                }

                if (itemList != null)
                {
                    // Add the remaining text, if any
                    if (curIndex < format.Length) { itemList.Add(new TextRange(format.Substring(curIndex))); }

                    // And now build the result
                    result = string.Join(string.Empty, itemList.Select(x => x.Value).ToArray());
                }
            }

            return result != null;
        }

        /// <summary>
        /// The call with an out string resolves to the non-generic string overload rather than back
        /// to this generic method, because C# prefers the non-generic candidate. The capture is
        /// then converted with TryConvert.
        /// </summary>
        public static bool TryUnformat<T1>(string value, string format, out T1 arg1)
        {
            arg1 = default(T1);
            string arg1StringCapture;                        // Value of {0} in formatted string,

            return T.TryUnformat(value, format, out arg1StringCapture)              // Then we need to check if the format is the same and if the number of arguments are the same
                   && TryConvert(arg1StringCapture, out arg1);                      // Then we have to convert the string value back to the "real" value
        }

        /// <summary>
        /// Returns the entry for {0}. If the format uses only higher indexes, as in "{1}", this
        /// entry is null, yet the method still returns true.
        /// </summary>
        public static bool TryUnformat([NotNull] string value, string format, out string arg1)
        {
            var retVal = false;
            arg1 = null;
            string[] valueCaptures;

            // First, we check the the format is the same and if the number of arguments are the same
            if (T.TryUnformat(value, format, out valueCaptures))
            {
                if (valueCaptures.Length > 0)
                {
                    arg1 = valueCaptures[0];
                    retVal = true;
                }
            }

            return retVal;
        }

        public static bool TryUnformat([NotNull] string value, string format, out string arg1, out string arg2)
        {
            var retVal = false;
            arg1 = null;
            arg2 = null;
            string[] valueCaptures;

            if (T.TryUnformat(value, format, out valueCaptures))
            {
                // Two outputs need an array of at least two entries, that is, a highest index of
                // at least 1; a format with only "{0}" fails here.
                if (valueCaptures.Length > 1)
                {
                    arg1 = valueCaptures[0];
                    arg2 = valueCaptures[1];
                    retVal = true;
                }
            }

            return retVal;
        }

        public static bool TryUnformat([NotNull] string value, string format, out string arg1, out string arg2, out string arg3)
        {
            var retVal = false;
            arg1 = null;
            arg2 = null;
            arg3 = null;
            string[] valueCaptures;

            if (T.TryUnformat(value, format, out valueCaptures))
            {
                if (valueCaptures.Length > 2)
                {
                    arg1 = valueCaptures[0];
                    arg2 = valueCaptures[1];
                    arg3 = valueCaptures[2];
                    retVal = true;
                }
            }

            return retVal;
        }

        public static bool TryUnformat([NotNull] string value, string format, out string arg1, out string arg2, out string arg3, out string arg4)
        {
            var retVal = false;
            arg1 = null;
            arg2 = null;
            arg3 = null;
            arg4 = null;
            string[] valueCaptures;

            if (T.TryUnformat(value, format, out valueCaptures))
            {
                if (valueCaptures.Length > 3)
                {
                    arg1 = valueCaptures[0];
                    arg2 = valueCaptures[1];
                    arg3 = valueCaptures[2];
                    arg4 = valueCaptures[3];
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Conversions run in order and stop at the first failure. Arguments converted before it
        /// keep their values, later ones stay at default, and the method returns false.
        /// </summary>
        public static bool TryUnformat<T1, T2>([NotNull] string value, string format, out T1 arg1, out T2 arg2)
        {
            arg1 = default(T1);
            arg2 = default(T2);
            string arg1StringCapture;
            string arg2StringCapture;

            return T.TryUnformat(value, format, out arg1StringCapture, out arg2StringCapture)
                   && TryConvert(arg1StringCapture, out arg1)
                   && TryConvert(arg2StringCapture, out arg2);
        }

        public static bool TryUnformat<T1, T2, T3>([NotNull] string value, string format, out T1 arg1, out T2 arg2, out T3 arg3)
        {
            arg1 = default(T1);
            arg2 = default(T2);
            arg3 = default(T3);
            string arg1StringCapture;
            string arg2StringCapture;
            string arg3StringCapture;

            return T.TryUnformat(value, format, out arg1StringCapture, out arg2StringCapture, out arg3StringCapture)
                   && TryConvert(arg1StringCapture, out arg1)
                   && TryConvert(arg2StringCapture, out arg2)
                   && TryConvert(arg3StringCapture, out arg3);
        }

        public static bool TryUnformat<T1, T2, T3, T4>([NotNull] string value, string format, out T1 arg1, out T2 arg2, out T3 arg3, out T4 arg4)
        {
            arg1 = default(T1);
            arg2 = default(T2);
            arg3 = default(T3);
            arg4 = default(T4);
            string arg1StringCapture;
            string arg2StringCapture;
            string arg3StringCapture;
            string arg4StringCapture;

            return T.TryUnformat(value, format, out arg1StringCapture, out arg2StringCapture, out arg3StringCapture, out arg4StringCapture)
                   && TryConvert(arg1StringCapture, out arg1)
                   && TryConvert(arg2StringCapture, out arg2)
                   && TryConvert(arg3StringCapture, out arg3)
                   && TryConvert(arg4StringCapture, out arg4);
        }

        /// <summary>
        /// Core of every TryUnformat overload. It returns false on a null value or format, on a
        /// format without placeholders, when no pattern can be built, or when any placeholder's
        /// group did not capture exactly once. A malformed format makes GetArgumentIndexes throw
        /// InvalidOperationException, which is not caught here.
        /// </summary>
        public static bool TryUnformat(string value, string format, out string[] retVal)
        {
            retVal = null;

            if (value != null && format != null)
            {
                // Get valid item indexes
                var itemIndexes = T.GetArgumentIndexes(format).ToArray();
                if (itemIndexes.Length > 0)
                {
                    // Create return value
                    retVal = new string[itemIndexes.Max() + 1];   // Make room for items so that if they are not in order, we have "Item" entries for index i
                    string capturePattern;

                    // Get capture pattern and process
                    if (T.TryGetCapturePattern(format, retVal.Length, out capturePattern))
                    {
                        Match match = new Regex(capturePattern).Match(value);
                        for (int i = 0; i < itemIndexes.Length; i++)
                        {
                            CaptureCollection curCapture = match.Groups[string.Format(CultureInfo.InvariantCulture, CAPTURE_GROUP_NAME_FORMAT, itemIndexes[i])].Captures;
                            // A failed match leaves each group with no captures, and a group name
                            // absent from the pattern gives an unsuccessful group, so both cases
                            // end in false.
                            if (curCapture.Count != 1)
                            {
                                retVal = null;
                                break;
                            }
                            // The group built for each scanned index is stored at that same
                            // index, whatever order the format lists them in.
                            retVal[itemIndexes[i]] = curCapture[0].Value;
                        }
                    }
                }
            }

            return retVal != null;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// One piece of the pattern; Value is its regex text, and the pieces are joined in order of
        /// position.
        /// </summary>
        private abstract class ItemRange
        {
            public abstract string Value { get; }
        }

        private class CaptureRange : ItemRange
        {
            /// <summary>
            /// Index written into the group name, matching CAPTURE_GROUP_NAME_FORMAT.
            /// </summary>
            private readonly int _ItemIndex;

            public int EndIndex { get; set; }

            /// <summary>
            /// Both ends must have been found and the end must follow the start; the constructor's
            /// -1 means not found.
            /// </summary>
            public bool IsValid => this.StartIndex > -1 && this.EndIndex > -1 && this.EndIndex > this.StartIndex;

            public int StartIndex { get; set; }

            /// <summary>
            /// ".+" needs at least one character, so a placeholder whose text in the value is empty
            /// does not match.
            /// </summary>
            public override string Value => string.Format(CultureInfo.InvariantCulture, "(?<Item{0}>.+)", _ItemIndex);

            public CaptureRange(int itemIndex)
            {
                _ItemIndex = itemIndex;
                this.StartIndex = -1;
                this.EndIndex = -1;
            }
        }

        private class TextRange : ItemRange
        {
            private readonly string _Text;

            /// <summary>
            /// The text is escaped so characters such as '.', '(' or spaces in the format match
            /// literally.
            /// </summary>
            public override string Value => Regex.Escape(_Text);

            public TextRange(string text) { _Text = text; }
        }

        #endregion
    }
}
