/*
 * Converts text to and from an escaped form, and maps that form to UTF-8 bytes without a byte
 * order mark. In the escaped form, each character that a subclass's IsCharValid rejects is written
 * as its hexadecimal code between EscapeStartChar and EscapeEndChar. The string and char-array
 * Encode and Decode methods go to one lazily created EscapedEncoder and EscapedDecoder per
 * instance. The byte-oriented Encoding overrides use the same objects, escaping before UTF-8
 * encoding and unescaping after UTF-8 decoding. CreateSimple builds an instance from two delimiter
 * characters and a predicate instead of a subclass.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Vellalor.Activity.belsaTro.Utilities.Converters
{
	public abstract class EscapedEncoding : Encoding
	{
		/// <summary>
		/// Shared by every instance for the byte conversion; false means no preamble bytes are
		/// written.
		/// </summary>
		private static Encoding _TextEncoding = new UTF8Encoding(false);

		/// <summary>
		/// An escape body with more hex digits than this is left as literal text by the decoder.
		/// </summary>
		private const int MAX_HEX_DIGITS = 5;

		/// <summary>
		/// Shorter bodies, including an empty start/end pair, are not unescaped.
		/// </summary>
		private const int MIN_HEX_DIGITS = 2;

		private EscapedDecoder _InternalDecoder;

		private EscapedEncoder _InternalEncoder;

		public Decoder Decoder => InternalDecoder;

		public Encoder Encoder => InternalEncoder;

		/// <summary>
		/// Created on first use and then reused; the null check is not locked, so concurrent first
		/// calls may each build a decoder, and these are equivalent because each holds only the
		/// owning encoding.
		/// </summary>
		private EscapedDecoder InternalDecoder
		{
			get
			{
				if (_InternalDecoder == null)
				{
					_InternalDecoder = new EscapedDecoder(this);
				}

				return _InternalDecoder;
			}
		}

		private EscapedEncoder InternalEncoder
		{
			get
			{
				if (_InternalEncoder == null)
				{
					_InternalEncoder = new EscapedEncoder(this);
				}

				return _InternalEncoder;
			}
		}

		protected abstract char EscapeEndChar { get; }

		protected abstract char EscapeStartChar { get; }

		/// <summary>
		/// Receives the character and its position relative to the start of the range being
		/// encoded; false makes the encoder write it as an escape sequence, and the decoder never
		/// consults it.
		/// </summary>
		protected abstract bool IsCharValid(char value, int index);

		public string Decode(string value)
		{
			return InternalDecoder.Decode(value);
		}

		public char[] Decode(char[] value, int offset, int count)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			return InternalDecoder.Decode(value, offset, count);
		}

		public string Encode(string value)
		{
			return InternalEncoder.Encode(value);
		}

		public char[] Encode(char[] value, int offset, int count)
		{
			return InternalEncoder.Encode(value, offset, count);
		}

		public override int GetByteCount(char[] chars, int index, int count)
		{
			if (chars == null)
			{
				throw new ArgumentNullException(nameof(chars));
			}

			// The encoder ignores flush and keeps no state between calls, so each call converts
			// its range as a complete unit.
			return Encoder.GetByteCount(chars, index, count, true);
		}

		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (chars == null)
			{
				throw new ArgumentNullException(nameof(chars));
			}
			else if (bytes == null)
			{
				throw new ArgumentNullException(nameof(bytes));
			}

			return Encoder.GetBytes(chars, charIndex, charCount, bytes, byteIndex, true);
		}

		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException(nameof(bytes));
			}

			return Decoder.GetCharCount(bytes, index, count);
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException(nameof(bytes));
			}
			else if (chars == null)
			{
				throw new ArgumentNullException(nameof(chars));
			}

			return Decoder.GetChars(bytes, byteIndex, byteCount, chars, charIndex, true);
		}

		public override int GetMaxByteCount(int charCount)
		{
			// Multiplied in long so a large charCount cannot overflow before the range check;
			// 400,000,000 chars gives 2,800,000,000, which exceeds int.MaxValue and throws.
			long result = charCount * 7L;
			if (result > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(charCount));
			}

			return (int)result;
		}

		public override int GetMaxCharCount(int byteCount)
		{
			long result = byteCount * 2L;
			if (result > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(byteCount));
			}

			return (int)result;
		}

		/// <summary>
		/// The predicate gets each character and its index relative to the start of the encoded
		/// range; the two delimiters are not checked against each other or against the predicate.
		/// </summary>
		public static EscapedEncoding CreateSimple(char escapeStart, char escapeEnd, Func<char, int, bool> isCharValidPredicate)
		{
			if (isCharValidPredicate == null)
			{
				throw new ArgumentNullException(nameof(isCharValidPredicate));
			}

			return new DynamicEscapedEncoding(escapeStart, escapeEnd, isCharValidPredicate);
		}

		private class DynamicEscapedEncoding : EscapedEncoding
		{
			private readonly char _EscapeEnd;

			private readonly char _EscapeStart;

			private readonly Func<char, int, bool> _IsCharValidPredicate;

			protected override char EscapeEndChar => _EscapeEnd;

			protected override char EscapeStartChar => _EscapeStart;

			public DynamicEscapedEncoding(char escapeStart, char escapeEnd, Func<char, int, bool> isCharValidPredicate)
			{
				_EscapeStart = escapeStart;
				_EscapeEnd = escapeEnd;
				_IsCharValidPredicate = isCharValidPredicate ?? throw new ArgumentNullException(nameof(isCharValidPredicate));
			}

			protected override bool IsCharValid(char value, int index)
			{
				return _IsCharValidPredicate(value, index);
			}
		}

		/// <summary>
		/// Provides a converter that can convert a string encoded by <see cref="EscapedEncoder"/> to a <see cref="string"/>.
		/// </summary>
		/// <seealso cref="System.Text.Decoder" />
		private class EscapedDecoder : Decoder
		{
			private readonly EscapedEncoding _EscapedEncoding;

			internal EscapedDecoder(EscapedEncoding escapedEncoding)
			{
				_EscapedEncoding = escapedEncoding;
			}

			public string Decode(string value)
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				char[] input = value.ToCharArray();
				char[] output = Decode(input, 0, input.Length);
				// In debug builds, asserts that re-encoding the decoded text reproduces the input
				// exactly, so the input is expected to be in the form the encoder produces.
				Debug.Assert(new string(_EscapedEncoding.InternalEncoder.Encode(output, 0, output.Length)) == value);

				return new string(output);
			}

			/// <summary>
			/// Walks the range once: a start character that begins a well-formed escape is replaced
			/// by one decoded character, and any other character, including a start character whose
			/// escape fails, is copied unchanged. With '{' and '}', "a{41}b" becomes "aAb" while
			/// "a{4G}b" stays as it is.
			/// </summary>
			public char[] Decode(char[] value, int offset, int count)
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				StringBuilder builder = new StringBuilder();

				for (int i = offset; i < offset + count; i++)
				{
					char c = value[i];

					// On success TryUnescape moves i onto the end character, so the loop's i++
					// resumes just after the escape.
					if (c == _EscapedEncoding.EscapeStartChar && TryUnescape(value, offset, count, ref i, out char unescapedValue))
					{
						builder.Append(unescapedValue);
					}
					else
					{
						builder.Append(c);
					}
				}

				return builder.ToString().ToCharArray();
			}

			public override int GetCharCount(byte[] bytes, int index, int count)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException(nameof(bytes));
				}

				return ToChars(bytes, index, count).Length;
			}

			public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException(nameof(bytes));
				}
				else if (chars == null)
				{
					throw new ArgumentNullException(nameof(chars));
				}

				char[] output = ToChars(bytes, byteIndex, byteCount);
				// Output is cut to the room left in chars rather than throwing; the return value
				// is the number actually copied.
				int count = Math.Min(chars.Length - charIndex, output.Length);

				Array.Copy(output, 0, chars, charIndex, count);

				return count;
			}

			private char[] ToChars(byte[] bytes, int index, int count)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException(nameof(bytes));
				}

				char[] output = _TextEncoding.GetChars(bytes, index, count);

				return Decode(output, 0, output.Length);
			}

			/// <summary>
			/// Attempts to unescape the escape sequence that starts at the specified current index.
			/// </summary>
			/// <param name="value">The characters to unescape from.</param>
			/// <param name="offset">The offset within the value at which the range starts.</param>
			/// <param name="count">The length of the range within the value.</param>
			/// <param name="currentIndex">The index of the escape start character; moved to the escape end character on success.</param>
			/// <param name="result">The unescaped character.</param>
			/// <returns><c>true</c> if the value can be unescaped; otherwise, <c>false</c>.</returns>
			private bool TryUnescape(char[] value, int offset, int count, ref int currentIndex, out char result)
			{
				result = '\0';
				bool unescaped = false;
				int hexDigits = 0;
				bool foundEndChar = false;

				// Scans forward from just after the start character and stops at the end
				// character, at a character for which IsHex is false, or once a sixth digit is
				// counted.
				for (int i = currentIndex + 1; i < offset + count; i++)
				{
					char c = value[i];

					if (c == _EscapedEncoding.EscapeEndChar)
					{
						foundEndChar = true;

						break;
					}
					else if (!c.IsHex())
					{
						// Resetting the count makes the range check below fail, so a non-hex
						// character inside the body leaves the sequence literal.
						hexDigits = 0;

						break;
					}
					else if (++hexDigits > MAX_HEX_DIGITS)
					{
						break;
					}
				}

				// A scan that reaches the end of the range without an end character also fails, so
				// "{41" is copied as three literal characters.
				if (foundEndChar && hexDigits >= MIN_HEX_DIGITS && hexDigits <= MAX_HEX_DIGITS)
				{
					string hex = new string(value, currentIndex + 1, hexDigits);

					if (!short.TryParse(hex, NumberStyles.AllowHexSpecifier, null, out short hexResult))
					{
						throw new FormatException();
					}

					result = (char)hexResult;
					// Moves the caller's index from the start character to the end character; a
					// start at 1 with two digits gives 1 + 2 + 1 = 4.
					currentIndex += hexDigits + 1;
					unescaped = true;
				}

				// A well-formed sequence succeeds even when it decodes to char zero.
				return unescaped;
			}
		}

		/// <summary>
		/// Provides a converter that escapes the characters of a <see cref="string"/> that are not valid
		/// as their hexadecimal value between the escape start and end characters.
		/// </summary>
		/// <seealso cref="System.Text.Encoder" />
		private class EscapedEncoder : Encoder
		{
			private readonly EscapedEncoding _EscapedEncoding;

			internal EscapedEncoder(EscapedEncoding escapedEncoding)
			{
				_EscapedEncoding = escapedEncoding;
			}

			public string Encode(string value)
			{
				char[] input = value.ToCharArray();
				char[] output = Encode(input, 0, input.Length);
				Debug.Assert(new string(_EscapedEncoding.InternalDecoder.Decode(output, 0, output.Length)) == value);

				return new string(output);
			}

			/// <summary>
			/// Clamps count to the characters left after offset; an empty array, a non-positive
			/// count, or an offset at or past the end yields an empty array.
			/// </summary>
			public char[] Encode(char[] chars, int offset, int count)
			{
				if (chars == null)
				{
					throw new ArgumentNullException(nameof(chars));
				}

				StringBuilder builder = new StringBuilder();
				if (chars.Length != 0 && count > 0 && offset < chars.Length)
				{
					count = Math.Min(count, chars.Length - offset);
					char c = chars[offset];

					// The first character is tested separately with index 0, and the loop passes i
					// - offset, so the predicate always sees indices relative to the range start.
					if (_EscapedEncoding.IsCharValid(c, 0))
					{
						builder.Append(c);
					}
					else
					{
						builder.Append(Escape(c));
					}

					for (int i = offset + 1; i < offset + count; i++)
					{
						c = chars[i];

						if (_EscapedEncoding.IsCharValid(c, i - offset))
						{
							builder.Append(c);
						}
						else
						{
							builder.Append(Escape(c));
						}
					}
				}

				return builder.ToString().ToCharArray();
			}

			private string Escape(char value)
			{
				return string.Format(CultureInfo.InvariantCulture, "{0}{1:X2}{2}",
					_EscapedEncoding.EscapeStartChar, (short)value, _EscapedEncoding.EscapeEndChar);
			}

			public override int GetByteCount(char[] chars, int index, int count, bool flush)
			{
				if (chars == null)
				{
					throw new ArgumentNullException(nameof(chars));
				}

				return ToBytes(chars, index, count).Length;
			}

			public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
			{
				if (chars == null)
				{
					throw new ArgumentNullException(nameof(chars));
				}
				else if (bytes == null)
				{
					throw new ArgumentNullException(nameof(bytes));
				}

				byte[] output = ToBytes(chars, charIndex, charCount);
				// The buffer must have room for all the bytes; the return value is the number
				// copied.
				if (output.Length > bytes.Length - byteIndex)
				{
					throw new ArgumentException("The output buffer is too small.", nameof(bytes));
				}

				int count = output.Length;

				Array.Copy(output, 0, bytes, byteIndex, count);

				return count;
			}

			private byte[] ToBytes(char[] chars, int index, int count)
			{
				if (chars == null)
				{
					throw new ArgumentNullException(nameof(chars));
				}

				char[] output = Encode(chars, index, count);

				// Byte counts therefore reflect the escaped text: one escaped space becomes four
				// UTF-8 bytes.
				return _TextEncoding.GetBytes(output);
			}
		}
	}
}
