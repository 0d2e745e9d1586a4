/*
 * Converts a string dictionary to one line of text and back. Each pair becomes key, comma, value,
 * and pairs are joined by semicolons. A comma, semicolon or backslash inside a key or value gets a
 * backslash before it, and a null is written as an exclamation mark. Parsing scans for unescaped
 * commas and semicolons, counting the backslashes before each one to tell escaped ones apart, and
 * then decodes each piece. EncodeValue and DecodeValue share one builder under a lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace Vellalor.digiTICKET.Utilities.Converters
{
	public class DictionaryTypeConverter : CustomTypeConverter<IDictionary<string, string>>
	{
		public static readonly DictionaryTypeConverter Default = new DictionaryTypeConverter();
		private static readonly char[] _SpecialChars = new char[] { KEY_VALUE_DELIMITER, PAIR_DELIMITER, ESC };
		private const char KEY_VALUE_DELIMITER = ',';
		private const char PAIR_DELIMITER = ';';
		private const char NULL = '!';
		private const char ESC = '\\';
		/// <summary>
		/// There is one builder per instance. The lock stops concurrent calls on the same instance,
		/// such as the shared Default, from interleaving in it.
		/// </summary>
		private readonly StringBuilder _EncodeDecodeBuilder = new StringBuilder();

		public override bool TryConvertFrom(IDictionary<string, string> value, out string result)
		{
			if (value != null && value.Count > 0)
			{
				var builder = new StringBuilder();
				foreach (var pair in value)
				{
					// For example, {"a,b": null, "c": "d"} gives "a\,b,!;c,d;", and the next line
					// trims the trailing semicolon.
					builder.Append(EncodeValue(pair.Key)).Append(KEY_VALUE_DELIMITER).Append(EncodeValue(pair.Value)).Append(PAIR_DELIMITER);
				}
				builder.Length = (builder.Length - 1);
				result = builder.ToString();
			}
			else
			{
				result = null;
			}
			return !Equals(result, null);
		}
		public override bool TryConvertTo(string value, out IDictionary<string, string> result)
		{
			// A null or empty string gives a null result and false.
			if (!string.IsNullOrEmpty(value))
			{
				result = new Dictionary<string, string>();
				var array = value.ToCharArray();
				var length = array.Length;
				var colonIndex = -1;
				var startIndex = 0;
				// colonIndex marks the last delimiter consumed. Tracing "a\,b,!;c,d": the escaped
				// comma at 2 is skipped, key "a,b" ends at 4, value "!" decodes to null, and then
				// "c","d" fills colonIndex to length, which ends the loop.
				while (colonIndex < (length - 1))
				{
					// Finds the next comma. A comma that is missing, or an escaped comma as the last
					// character, makes the whole parse fail with null.
					colonIndex = array.IndexOf(KEY_VALUE_DELIMITER, colonIndex + 1);
					if (colonIndex == -1 || (colonIndex == (length - 1) && IsEscaped(array, colonIndex)))
					{
						result = null;
						break;
					}
					if (!IsEscaped(array, colonIndex))
					{
						// A Dictionary cannot take a null key, so a key written as "!" is stored
						// as the string "!".
						var key = DecodeValue(new string(array, startIndex, colonIndex - startIndex)) ?? NULL.ToString();
						startIndex = colonIndex + 1;
						// Looks for the first unescaped semicolon. With none, the value runs to
						// the end and colonIndex becomes length, which ends the outer loop.
						while (colonIndex < length)
						{
							colonIndex = (colonIndex < (length - 1)) ? array.IndexOf(PAIR_DELIMITER, colonIndex + 1) : -1;
							if (colonIndex == -1)
							{
								colonIndex = length;
								result.Add(key, DecodeValue(new string(array, startIndex, colonIndex - startIndex)));
								break;
							}
							if (!IsEscaped(array, colonIndex))
							{
								// A key that appears twice makes Dictionary.Add throw
								// ArgumentException instead of returning false.
								result.Add(key, DecodeValue(new string(array, startIndex, colonIndex - startIndex)));
								break;
							}
						}
						startIndex = colonIndex + 1;
					}
				}
			}
			else
			{
				result = null;
			}
			return !Equals(result, null);
		}

		private string EncodeValue(string value)
		{
			string output;
			if (value == null)
			{
				output = NULL.ToString();
			}
			else
			{
				lock (_EncodeDecodeBuilder)
				{
					_EncodeDecodeBuilder.Length = 0;
					int length = value.Length, index = 0, nextIndex;
					// Copies the run before each special character, then the backslash and that
					// character. For example, "a,b" becomes "a\,b".
					while (index < length && (nextIndex = value.IndexOfAny(_SpecialChars, index)) > -1)
					{
						if (nextIndex > index)
						{
							_EncodeDecodeBuilder.Append(value, index, nextIndex - index);
						}
						_EncodeDecodeBuilder.Append(ESC).Append(value[nextIndex]);
						index = (nextIndex + 1);
					}
					if (index < length)
					{
						_EncodeDecodeBuilder.Append(value, index, (length - index));
					}
					output = _EncodeDecodeBuilder.ToString();
				}
			}
			return output;
		}
		private string DecodeValue(string value)
		{
			string output;
			if (value == NULL.ToString())
			{
				output = null;
			}
			else
			{
				lock (_EncodeDecodeBuilder)
				{
					_EncodeDecodeBuilder.Length = 0;
					int length = value.Length, startIndex = 0, endIndex;
					// Each backslash is dropped and the character after it is kept as is, skipping
					// both. A lone backslash at the end is dropped.
					while (startIndex < length && (endIndex = value.IndexOf(ESC, startIndex)) > -1)
					{
						if (endIndex > startIndex)
						{
							_EncodeDecodeBuilder.Append(value, startIndex, (endIndex - startIndex));
						}
						if (endIndex < (length - 1))
						{
							_EncodeDecodeBuilder.Append(value[endIndex + 1]);
						}
						startIndex = (endIndex + 2);
					}
					if (startIndex < length)
					{
						_EncodeDecodeBuilder.Append(value, startIndex, (length - startIndex));
					}
					output = _EncodeDecodeBuilder.ToString();
				}
			}
			return output;
		}
		/// <summary>
		/// A character is escaped when an odd number of backslashes directly precede it. With two
		/// backslashes before a comma, the comma is a real delimiter.
		/// </summary>
		private static bool IsEscaped(char[] value, int index)
		{
			var count = 0;
			for (int i = (index - 1); i > -1; i--)
			{
				if (value[i] != ESC)
				{
					break;
				}
				else
				{
					count++;
				}
			}
			return ((count % 2) == 1);
		}
	}
}
