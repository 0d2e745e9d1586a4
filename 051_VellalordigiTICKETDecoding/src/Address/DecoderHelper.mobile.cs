using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Vellalor.digiTICKET.Decoding.Address {
	/// <summary>
	/// Helpers for building alternation and named-group patterns and for safe indexed character
	/// tests.
	/// </summary>
	static class DecoderHelper {
		#region Member Fields

		const int CAPTURE_GROUP_NAME_ESCAPE_DIGITS = 3;
		const string CAPTURE_GROUP_NAME_ESCAPE_PREFIX = "CHR";

		#endregion Member Fields
		#region Member Methods

		#region CreateRegexOrPattern

		public static string CreateRegexOrPattern(IEnumerable<char> values) {
			var escapeValues = true;
			// Each character becomes its own escaped alternative, e.g. ['.', '-'] gives "\.|\-".
			return CreateRegexOrPattern(escapeValues, values.Select(x => x.ToString()));
		}

		/// <summary>
		/// Creates a RegExp-compatible pattern string.
		/// </summary>
		/// <param name="values">The planned matched string values with which to compose a RegExp-compatible pattern string.</param>
		/// <returns>A RegExp-compatible pattern string comprised of all the matching string values passed in argument <paramref name="values"/> found in expression 'x' OR expression 'y'.</returns>
		public static string CreateRegexOrPattern(params string[] values) {
			return values == null ? string.Empty : CreateRegexOrPattern(true, (IEnumerable<string>)values);
		}

		/// <summary>
		/// Creates a RegExp-compatible pattern string.
		/// </summary>
		/// <param name="escapeValues">
		/// A value indicating whether each value passed in argument <paramref name="values"/> should be escaped with <see cref="Regex.Escape"/>.
		/// </param>
		/// <param name="values">
		/// The planned matched string values with which to compose a RegExp-compatible pattern string.
		/// </param>
		/// <returns>
		/// A RegExp-compatible pattern string comprised of all the matching string values passed in argument '<paramref name="values"/>' found in 'x' OR 'y'.
		/// </returns>
		public static string CreateRegexOrPattern(bool escapeValues, params string[] values) {
			return values == null ? string.Empty : CreateRegexOrPattern(escapeValues, (IEnumerable<string>)values);
		}

		/// <summary>
		/// Creates a RegExp-compatible pattern string.
		/// </summary>
		/// <param name="values">
		/// The planned matched string values with which to compose a RegExp-compatible pattern string.
		/// </param>
		/// <returns>
		/// A RegExp-compatible pattern string comprised of all the matching string values passed in argument '<paramref name="values"/>' found in 'x' OR 'y'.
		/// </returns>
		public static string CreateRegexOrPattern(IEnumerable<string> values) {
			return CreateRegexOrPattern(true, values);
		}

		/// <summary>
		/// Creates a RegExp-compatible pattern string.
		/// </summary>
		/// <param name="escapeValues">
		/// A value indicating whether each value passed in argument <paramref name="values"/> should be escaped with <see cref="Regex.Escape"/>.
		/// </param>
		/// <param name="values">
		/// The planned matched string values with which to compose a RegExp-compatible pattern string.
		/// </param>
		/// <returns>
		/// A RegExp-compatible pattern string comprised of all the matching string values passed in argument '<paramref name="values"/>' found in 'x' OR 'y'.
		/// </returns>
		public static string CreateRegexOrPattern(bool escapeValues, IEnumerable<string> values) {
			// An empty sequence gives an empty pattern, which matches everywhere.
			return String.Join("|", values.Select(x => escapeValues ? Regex.Escape(x) : x).ToArray());
		}

		#endregion CreateRegexOrPattern

		#region CreateRegexOrReplacePattern

		/// <summary>
		/// Creates a RegExp-compatible replacement pattern string.
		/// </summary>
		/// <param name="values">
		/// An <see cref="IEnumerable{T}"/> of type <see cref="KeyValuePair{TKey, TValue}"/> where each key represents the planned value to be replaced, and where each value is the replacement value.
		/// </param>
		/// <returns>
		/// A RegExp-compatible replacement string comprised of all the matching key, value pairs passed in argument '<paramref name="values"/>'.
		/// </returns>
		public static string CreateRegexOrReplacePattern(IEnumerable<KeyValuePair<string, string>> values)
		{
			return CreateRegexOrReplacePattern(true, values);
		}

		/// <summary>
		/// Creates a RegExp-compatible replacement pattern string.
		/// </summary>
		/// <param name="escapeValues">
		/// A value indicating whether each key passed in argument <paramref name="values"/> should be escaped with <see cref="Regex.Escape"/>.
		/// </param>
		/// <param name="values">
		/// An <see cref="IEnumerable{T}"/> of type <see cref="KeyValuePair{TKey, TValue}"/> where each key represents the planned value to be replaced, and where each value is the replacement value.
		/// </param>
		/// <returns>
		/// A RegExp-compatible replacement string comprised of all the matching key, value pairs passed in argument '<paramref name="values"/>'.
		/// </returns>
		public static string CreateRegexOrReplacePattern(bool escapeValues, IEnumerable<KeyValuePair<string, string>> values)
		{
			// Each pair becomes a named group "(?<name>key)", with the value as the group name, so
			// the matched group name identifies the replacement. Values must be non-empty or
			// EscapeCaptureGroupName throws.
			return String.Join("|", values.Select(x => String.Format(CultureInfo.InvariantCulture, "(?<{1}>{0})",
				escapeValues ? Regex.Escape(x.Key) : x.Key,
				EscapeCaptureGroupName(x.Value))).ToArray());
		}

		#endregion CreateRegexOrReplacePattern

		#region EscapeCaptureGroup

		static string EscapeCaptureGroupChar(char value) {
			// Casting to byte keeps only the low 8 bits, so characters above 255 do not round-trip
			// through UnescapeCaptureGroupName.
			return String.Format(CultureInfo.InvariantCulture, "{0}{1:000}", CAPTURE_GROUP_NAME_ESCAPE_PREFIX, (byte)value);
		}

		/// <summary>
		/// Makes text usable as a .NET group name: the first character must be a letter and the
		/// rest letters or digits; anything else becomes "CHR" plus three digits, e.g. "1 a" gives
		/// "CHR049CHR032a".
		/// </summary>
		public static string EscapeCaptureGroupName(string value) {
			if (String.IsNullOrEmpty(value)) {
				throw new ArgumentOutOfRangeException("value");
			}

			var sb = new StringBuilder();

			var firstChar = value[0];
			if (Char.IsLetter(firstChar)) {
				sb.Append(firstChar);
			} else {
				sb.Append(EscapeCaptureGroupChar(firstChar));
			}

			for (var index = 1; index < value.Length; index++) {
				var currentChar = value[index];
				if (Char.IsLetterOrDigit(currentChar)) {
					sb.Append(currentChar);
				} else {
					sb.Append(EscapeCaptureGroupChar(currentChar));
				}
			}

			return sb.ToString();
		}

		#endregion EscapeCaptureGroup

		#region MergeValues

		/// <summary>
		/// The input is stored last-to-first: the slice is taken first, empties are dropped, then
		/// it is reversed back, e.g. ["c","","b","a"] with 0,3 gives "b c".
		/// </summary>
		internal static string MergeReversedValues(IEnumerable<string> reversedValues, int startIndex, int length) {
			return reversedValues == null
				? null
				: String.Join(" ", reversedValues.Skip(startIndex).Take(length).Where(x => !String.IsNullOrEmpty(x)).Reverse().ToArray());
		}

		internal static string MergeReversedValues(IEnumerable<string> reversedValues) {
			return reversedValues == null
				? null
				: String.Join(" ", reversedValues.Where(x => !String.IsNullOrEmpty(x)).Reverse().ToArray());
		}

		internal static string MergeValues(IEnumerable<string> values, int startIndex, int length) {
			return values == null
				? null
				: String.Join(" ", values.Skip(startIndex).Take(length).Where(x => !String.IsNullOrEmpty(x)).ToArray());
		}

		internal static string MergeValues(IEnumerable<string> values) {
			return values == null
				? null
				: String.Join(" ", values.Where(x => !String.IsNullOrEmpty(x)).ToArray());
		}

		#endregion MergeValues

		#region UnescapeCaptureGroup

		static char UnescapeCaptureGroupChar(string value) {
			return (char)Byte.Parse(value.Substring(CAPTURE_GROUP_NAME_ESCAPE_PREFIX.Length));
		}

		/// <summary>
		/// Inverse of EscapeCaptureGroupName. Any literal "CHR" followed by three digits is also
		/// decoded, so such text in a value is not preserved.
		/// </summary>
		public static string UnescapeCaptureGroupName(string value) {
			var sb = new StringBuilder();

			var escapePrefixLength = CAPTURE_GROUP_NAME_ESCAPE_PREFIX.Length;
			for (var index = 0; index < value.Length; index++) {
				var isEscaped = true;

				// Ensures prefix plus three digits fit before the end, so the inner index reads
				// stay in range.
				if (index + escapePrefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS - 1 < value.Length) {
					for (var prefixIndex = 0; prefixIndex < escapePrefixLength; prefixIndex++) {
						if (value[index + prefixIndex] != CAPTURE_GROUP_NAME_ESCAPE_PREFIX[prefixIndex]) {
							isEscaped = false;
							break;
						}
					}
				} else {
					isEscaped = false;
				}

				if (isEscaped) {
					for (var numberIndex = 0; numberIndex < CAPTURE_GROUP_NAME_ESCAPE_DIGITS; numberIndex++) {
						if (!Char.IsDigit(value[index + escapePrefixLength + numberIndex])) {
							isEscaped = false;
							break;
						}
					}
				}

				if (isEscaped) {
					sb.Append(UnescapeCaptureGroupChar(value.Substring(index, escapePrefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS)));
					// Skips the rest of the escape; the loop increment supplies the last step.
					index += escapePrefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS - 1;
				} else {
					sb.Append(value[index]);
				}
			}

			return sb.ToString();
		}

		#endregion UnescapeCaptureGroup

		#region Xamarin Comparisons

		#region IsSpace

		/// <summary>
		/// A negative index throws, while an index past the end just returns false.
		/// </summary>
		public static bool IsDigitSafe(char[] values, int index) {
			if (index<0) {
				throw new InvalidOperationException();
			}
			return index < values.Length && Char.IsDigit(values[index]);
		}

		public static bool IsLetterSafe(char[] values, int index) {
			if (index < 0) {
				throw new InvalidOperationException();
			}
			return index < values.Length && Char.IsLetter(values[index]);
		}

		#endregion IsSpace

		#region IsChar

		public static bool IsCharSafe(char[] values, int index, char value) {
			if (index < 0) {
				throw new InvalidOperationException();
			}
			return index < values.Length && Char.ToUpper(values[index]) == Char.ToUpper(value);
		}

		/// <summary>
		/// Unlike the others, out-of-range on either side counts as a match instead of throwing.
		/// </summary>
		public static bool IsSpaceOrNotExistSafe(char[] values, int index) {
			return index < 0 || index >= values.Length || values[index] == ' ';
		}

		public static bool IsSpaceSafe(char[] values, int index) {
			if (index < 0) {
				throw new InvalidOperationException();
			}
			return index < values.Length && values[index] == ' ';
		}

		#endregion IsChar

		#region TryGetChar

		/// <summary>
		/// Out-of-range indexes return false with '\0' rather than throwing.
		/// </summary>
		public static bool TryGetChar(char[] values, int index, out char result) {
			if (index > -1 && index < values.Length) {
				result = values[index];
				return true;
			} else {
				result = '\0';
				return false;
			}
		}

		#endregion TryGetChar

		#endregion Xamarin Comparisons

		#endregion Member Methods
	}
}
