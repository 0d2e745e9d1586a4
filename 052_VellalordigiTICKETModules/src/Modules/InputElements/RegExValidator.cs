/*
 * Turns a regular expression into validation failures and readable length messages. Validate tests
 * an input against the stored pattern and, on a mismatch, yields one result whose message joins a
 * field prefix with a phrase derived from the length quantifier found in the pattern, such as {5},
 * {3,}, {1,10} or {3,8}. The static helpers also work the other way: they build those quantifier
 * strings from numbers and read minimum or maximum lengths back out of a pattern.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    internal class RegExValidator
    {
        #region Constant Fields

        /// <summary>
        /// Each capture pattern finds a brace quantifier anywhere in the pattern, because
        /// Regex.Match searches rather than anchors; this one matches only a single number such as
        /// {5}, since a comma breaks the digit run.
        /// </summary>
        private const string EXACT_LENGTH_CAPTURE = "\\{(\\d+)\\}";
        /// <summary>
        /// Matches only upper bounds whose lower bound is a literal 1, such as {1,10}; a quantifier
        /// like {2,10} falls to the range pattern instead.
        /// </summary>
        private const string MAX_LENGTH_CAPTURE = "\\{[1]\\,(\\d+)\\}";
        /// <summary>
        /// Matches open-ended quantifiers such as {3,}, with nothing between the comma and the
        /// closing brace.
        /// </summary>
        private const string MIN_LENGTH_CAPTURE = "\\{(\\d+)\\,\\}";
        private const string RANGE_LENGTH_CAPTURE = "\\{(\\d+)\\,(\\d+)\\}";

        #endregion Constant Fields

        #region Static Fields

        /// <summary>
        /// Keys are the capture patterns, and each value turns a successful match into the message
        /// tail. A quantifier such as {1,10} satisfies both the maximum key and the range key, so
        /// its message depends on which entry the enumeration reaches first.
        /// </summary>
        private static IDictionary<string, Func<Match, string>> _RegexCapturePatternValidations = new Dictionary<string, Func<Match, string>>
        {
            {EXACT_LENGTH_CAPTURE, x => string.Format(CultureInfo.InvariantCulture, "must be exactly {0} characters long.", GetCapturedValue(x))},
            {MIN_LENGTH_CAPTURE, x => string.Format(CultureInfo.InvariantCulture, "must be at least {0} characters.", GetCapturedValue(x))},
            {MAX_LENGTH_CAPTURE, x => string.Format(CultureInfo.InvariantCulture, "must be {0} characters or fewer.", GetCapturedValue(x))},
            {RANGE_LENGTH_CAPTURE, x => string.Format(CultureInfo.InvariantCulture, "must be between {0} and {1} characters long.", x.Groups[1].Captures[0].Value, x.Groups[2].Captures[0].Value)},
        };

        #endregion Static Fields

        #region Fields

        private readonly string _FieldName;
        private readonly string _MatchPattern;
        private readonly string _MessagePrefix;
        private readonly RegexOptions _Options;

        #endregion Fields

        #region Properties

        private string Message
        {
            get
            {
                // Prep prefix
                var prefixRoot = _MessagePrefix ?? string.Format("The '{0}' field", _FieldName);
                var prefix = prefixRoot.TrimEnd();

                // Throws FormatException when the pattern contains none of the quantifier forms,
                // so such a pattern can only fail with an exception instead of a message.
                return prefix + " " + GetRegularExpressionValidationMessage(_MatchPattern);
            }
        }

        #endregion Properties

        #region Constructors

        public RegExValidator(string fieldName, [CanBeNull] string messagePrefix, string matchPattern, RegexOptions options)
        {
            _FieldName = fieldName;
            _MessagePrefix = messagePrefix;
            _MatchPattern = matchPattern;
            _Options = options;
        }

        #endregion Constructors

        #region Public Methods

        #region Validate

        /// <summary>
        /// Runs lazily as an iterator: nothing is matched until the result is enumerated, and a
        /// matching value yields an empty sequence.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(string value)
        {
            if (!Regex.IsMatch(value, _MatchPattern, _Options))
            {
                // The message is built only here, so a pattern without a recognized quantifier
                // throws at this point rather than at construction.
                yield return new ValidationResult(Message, new[] { _FieldName });
            }
        }

        #endregion Validate

        #region GetCapturedValue

        private static string GetCapturedValue(Match value)
        {
            return GetCapturedValues(value).First();
        }

        #endregion GetCapturedValue

        #region GetCapturedValues

        private static IEnumerable<string> GetCapturedValues(Match value)
        {
            // Group 0 is the whole match, so captured values start at group 1; for "{3,8}" against
            // the range pattern this yields "3" and then "8".
            for (int i = 1; i < value.Groups.Count; i++)
            {
                yield return value.Groups[i].Captures[0].Value;
            }
        }

        #endregion GetCapturedValues

        #region GetExactLengthMatch

        private static Match GetExactLengthMatch(string value)
        {
            return Regex.Match(value, EXACT_LENGTH_CAPTURE);
        }

        #endregion GetExactLengthMatch

        #region GetExactLengthPattern

        public static string GetExactLengthPattern(int value)
        {
            // Doubled braces are escapes in string.Format, so 5 gives "{5}".
            return string.Format("{{{0}}}", value);
        }

        #endregion GetExactLengthPattern

        #region GetMaxLengthMatch

        private static Match GetMaxLengthMatch(string value)
        {
            return Regex.Match(value, MAX_LENGTH_CAPTURE);
        }

        #endregion GetMaxLengthMatch

        #region GetMaxLengthPattern

        public static string GetMaxLengthPattern(int value)
        {
            // 10 gives "{1,10}", which the maximum capture pattern reads back.
            return string.Format("{{1,{0}}}", value);
        }

        #endregion GetMaxLengthPattern

        #region GetMinLengthMatch

        private static Match GetMinLengthMatch(string value)
        {
            return Regex.Match(value, MIN_LENGTH_CAPTURE);
        }

        #endregion GetMinLengthMatch

        #region GetMinLengthPattern

        public static string GetMinLengthPattern(int value)
        {
            // 3 gives "{3,}".
            return string.Format("{{{0},}}", value);
        }

        /// <summary>
        /// Despite its name this builds a range quantifier: (3, 8) gives "{3,8}".
        /// </summary>
        public static string GetMinLengthPattern(int lowValue, int highValue)
        {
            return string.Format("{{{0},{1}}}", lowValue, highValue);
        }

        #endregion GetMinLengthPattern

        #region GetRangeLengthMatch

        private static Match GetRangeLengthMatch(string value)
        {
            return Regex.Match(value, RANGE_LENGTH_CAPTURE);
        }

        #endregion GetRangeLengthMatch

        #region GetRegularExpressionValidationMessage

        private static string GetRegularExpressionValidationMessage(string value)
        {
            string column;
            // Tries each key against the pattern and takes the first message produced; a null
            // message becomes an empty string.
            if (!(from x in _RegexCapturePatternValidations
                  let match = Regex.Match(value, x.Key)
                  where match.Success
                  select x.Value(match) ?? string.Empty).TryGetFirst(out column))
            {
                throw new System.FormatException(string.Format("Unable to parse expression '{0}'", value));
            }
            return column;
        }

        #endregion GetRegularExpressionValidationMessage

        #region TryGetMaxLength

        public static bool TryGetMaxLength(string input, out int result)
        {
            // Checks exact, then maximum, then range quantifiers, and the first form found wins.
            // "^\d{3,8}$" fails the first two and gives 8 from the range's second group, while
            // "{3,}" matches none and returns false with result 0.
            result = 0;
            var match = GetExactLengthMatch(input);
            if (match.Success)
            {
                result = int.Parse(GetCapturedValue(match));
            }
            else if ((match = GetMaxLengthMatch(input)).Success)
            {
                result = int.Parse(GetCapturedValue(match));
            }
            else if ((match = GetRangeLengthMatch(input)).Success)
            {
                result = int.Parse(GetCapturedValues(match).Skip(1).First());
            }

            // match holds the last attempt, so its Success reports whether any of the three forms
            // matched.
            return match.Success;
        }

        #endregion TryGetMaxLength

        #region TryGetMinLength

        public static bool TryGetMinLength(string pattern, out int result)
        {
            // Mirrors TryGetMaxLength but reads lower bounds: "{3,}" and "{3,8}" both give 3.
            // "{1,8}" is not open-ended, so it reaches the range pattern and gives 1.
            result = 0;
            var match = GetExactLengthMatch(pattern);
            if (match.Success)
            {
                result = int.Parse(GetCapturedValue(match));
            }
            else if ((match = GetMinLengthMatch(pattern)).Success)
            {
                result = int.Parse(GetCapturedValue(match));
            }
            else if ((match = GetRangeLengthMatch(pattern)).Success)
            {
                result = int.Parse(GetCapturedValue(match));
            }

            return match.Success;
        }

        #endregion TryGetMinLength

        #endregion Public Methods
    }
}
