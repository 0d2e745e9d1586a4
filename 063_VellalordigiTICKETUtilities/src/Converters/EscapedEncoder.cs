using System;
using System.Text;
using System.Globalization;
using System.Diagnostics;

namespace Vellalor.digiTICKET.Utilities.Converters
{
	/// <summary>
	/// Defines an encoding/decoding scheme that transforms unwanted/unsupported characters into an escaped representation.
	/// </summary>
	public abstract class EscapedEncoding : Encoding
	{
		#region Constans
		/// <summary>
		/// The maximum number of data hexadecimal digits to expect in an escaped sequence.
		/// </summary>
		private const int MAX_HEX_DIGITS = 5;
		/// <summary>
		/// The minimum number of data hexadecimal digits to expect in an escaped sequence.
		/// </summary>
		private const int MIN_HEX_DIGITS = 2;
		#endregion
		#region Static internal members
		/// <summary>
		/// The byte level text encoding used for converting to and from a byte representation.
		/// </summary>
		private static Encoding _TextEncoding = new UTF8Encoding(false);
		#endregion
		#region Member variables
		/// <summary>
		/// The internally used encoder instance.
		/// </summary>
		private EscapedEncoder _InternalEncoder;
		/// <summary>
		/// The internaly used decoder instance.
		/// </summary>
		private EscapedDecoder _InternalDecoder;
		#endregion
		#region Properties
		/// <summary>
		/// Gets the start escape character.
		/// </summary>
		protected abstract char EscapeStartChar { get; }

		/// <summary>
		/// Gets the end escape character.
		/// </summary>
		protected abstract char EscapeEndChar { get; }

		/// <summary>
		/// Gets the internal encoder instance.
		/// </summary>
		private EscapedEncoder InternalEncoder
		{
			// Created on first use and then reused; the check is not locked, so two threads
			// reading this at once can each build an encoder, which is harmless because the
			// encoder holds no state beyond its owning encoding.
			get
			{
				if (_InternalEncoder == null)
				{
					_InternalEncoder = new EscapedEncoder(this);
				}
				return _InternalEncoder;
			}
		}

		/// <summary>
		/// Gets the instance used to encode.
		/// </summary>
		public Encoder Encoder
		{
			get { return InternalEncoder; }
		}

		/// <summary>
		/// Gets the internal decoder instance.
		/// </summary>
		private EscapedDecoder InternalDecoder
		{
			// Created on first use and reused, like the encoder; the decoder also carries no
			// per-call state, so one instance serves every call.
			get
			{
				if (_InternalDecoder == null)
				{
					_InternalDecoder = new EscapedDecoder(this);
				}
				return _InternalDecoder;
			}
		}

		/// <summary>
		/// Gets the instance used to decode.
		/// </summary>
		public Decoder Decoder
		{
			get { return InternalDecoder; }
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="EscapedEncoding"/> class.
		/// </summary>
		protected EscapedEncoding() { }
		#endregion
		#region Methods
		/// <summary>
		/// Returns <see langword="true"/> if the specified <paramref name="value"/> and <paramref name="index"/> values represent a valid character.
		/// </summary>
		/// <param name="value">The value to verify.</param>
		/// <param name="index">The index in the string where the character resides.</param>
		/// <returns><see langword="true"/> if the <paramref name="value"/> is a valid character, otherwise <see langword="false"/>.</returns>
		protected abstract bool IsCharValid(char value, int index);

		/// <summary>
		/// Encodes a <paramref name="value"/> into an equivalent escaped sequence.
		/// </summary>
		/// <param name="value"> The <see langword="string"/> to encode into an equivalent escaped sequence..</param>
		/// <returns>The <paramref name="value"/> escaped into a returned <see langword="string"/>.</returns>
		public string Encode(string value)
		{
			return InternalEncoder.Encode(value);
		}

		/// <summary>
		/// Encodes a <see langword="char[]"/> array in the specified sub-set of an object array.
		/// </summary>
		/// <param name="value">The <see langword="char[]"/> to encode into an equivalent escaped sequence.</param>
		/// <param name="offset">The beginning sub-set index in the <paramref name="value"/> array.</param>
		/// <param name="count">The maximum bytes to expect/escape.</param>
		/// <returns>The <paramref name="value"/> escaped into a returned <see langword="char[]"/> array.</returns>
		public char[] Encode(char[] value, int offset, int count)
		{
			return InternalEncoder.Encode(value, offset, count);
		}

		/// <summary>
		/// Decodes the specified escaped <paramref name="value"/> into its unescaped equivalent.
		/// </summary>
		/// <param name="value">The escaped <paramref name="value"/> to decode into the equivalent unescaped characters.</param>
		/// <returns>The unescaped equivalent characters.</returns>
		public string Decode(string value)
		{
			return InternalDecoder.Decode(value);
		}

		/// <summary>
		/// Decodes the specified escaped <see langword="char[]"/> sub-set array in the specified <paramref name="offset"/> of <paramref name="value"/> into its unescaped equivalent.
		/// </summary>
		/// <param name="value">The escaped <see cref="char[]"/> array containing the character sub-set to decode into the equivalent unescaped characters.</param>
		/// <param name="offset">The starting offset index from <paramref name="value"/> to decode.</param>
		/// <param name="count">The number of indice positions in <paramref name="value"/> to decode.</param>
		/// <returns>The unescaped equivalent characters.</returns>
		public char[] Decode(char[] value, int offset, int count)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			return InternalDecoder.Decode(value, offset, count);
		}

		/// <summary>
		/// Calculates the number of bytes produced by <see cref="EscapedEncoding.Encode(char[], int, int)"/> encoding a set of characters from the specified <see cref="char"/> array.
		/// </summary>
		/// <param name="chars">The <see langword="char[]" /> array containing the set of characters to encode.</param>
		/// <param name="index">The index for the first character to encode.</param>
		/// <param name="count">The number of characters to encode.</param>
		/// <returns>The number of bytes produced by encoding the specified <see cref="char"/> array.</returns>
		public override int GetByteCount(char[] chars, int index, int count)
		{
			if (chars == null)
			{
				throw new ArgumentNullException("chars");
			}

			// Passes flush as true because this encoder keeps no partial state between calls, so
			// every call is complete on its own.
			return Encoder.GetByteCount(chars, index, count, true);
		}

		/// <summary>
		/// Encodes a set of characters from the specified <see cref="char"/> array into the specified byte array.
		/// </summary>
		/// <param name="chars">The character array containing the set of characters to encode.</param>
		/// <param name="charIndex">The index of the first character to encode.</param>
		/// <param name="charCount">The number of characters to encode.</param>
		/// <param name="bytes">The byte array to contain the resulting sequence of bytes.</param>
		/// <param name="byteIndex">The index at which to start writing the resulting sequence of bytes.</param>
		/// <returns>The actual number of bytes written into <paramref name="bytes"/>.</returns>
		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (chars == null)
			{
				throw new ArgumentNullException("chars");
			}
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}
			return Encoder.GetBytes(chars, charIndex, charCount, bytes, byteIndex, true);
		}

		/// <summary>
		/// Calculates the number of characters produced by <see cref="EscapedEncoding.Decode(char[], int, int)"/> decoding a sequence of bytes from the specified byte array.
		/// </summary>
		/// <param name="bytes">The byte array containing the sequence of bytes to decode.</param>
		/// <param name="index">The index of the first byte to decode.</param>
		/// <param name="count">The number of bytes to decode.</param>
		/// <returns>The number of characters produced by decoding the specified sequence of bytes.</returns>
		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}
			return Decoder.GetCharCount(bytes, index, count);
		}

		/// <summary>
		/// Decodes a sequence of bytes from the specified byte array into the specified <see cref="char"/> array.
		/// </summary>
		/// <param name="bytes">The <see cref="byte[]"/> array containing the sequence of bytes to decode.</param>
		/// <param name="byteIndex">The index of the first byte to decode.</param>
		/// <param name="byteCount">The number of bytes to decode.</param>
		/// <param name="chars">The <see cref="char[]"/> array to contain the resulting set of characters.</param>
		/// <param name="charIndex">The index at which to start writing the resulting set of characters.</param>
		/// <returns>The actual number of characters written into <paramref name="chars"/>.</returns>
		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}
			if (chars == null)
			{
				throw new ArgumentNullException("chars");
			}
			return Decoder.GetChars(bytes, byteIndex, byteCount, chars, charIndex, true);
		}

		/// <summary>
		/// Calculates the maximum number of bytes produced by encoding the specified number of characters.
		/// </summary>
		/// <param name="charCount">The number of characters to encode.</param>
		/// <returns>The maximum number of bytes produced by encoding the specified number of characters.</returns>
		public override int GetMaxByteCount(int charCount)
		{
			// The product is computed in int before it is widened to long, so for charCount above
			// about 306 million it wraps and the range check below does not catch it.
			long value = charCount * 7;
			if (value > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("charCount");
			}
			return (int)value;
		}

		/// <summary>
		/// Calculates the maximum number of characters produced by decoding the specified number of bytes.
		/// </summary>
		/// <param name="byteCount">The number of bytes to decode.</param>
		/// <returns>The maximum number of characters produced by decoding the specified number of bytes.</returns>
		public override int GetMaxCharCount(int byteCount)
		{
			// The 2L literal makes the multiply happen in long, so for example 1,500,000,000 bytes
			// gives 3,000,000,000, which exceeds int.MaxValue and throws instead of wrapping.
			long value = byteCount * 2L;
			if (value > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("byteCount");
			}
			return (int)value;
		}
		#endregion

		/// <summary>
		/// Creates a new dynamic escaped encoding that can be used to encode values into escaped sequences.
		/// </summary>
		/// <param name="escapeStart">The starting character used to indicate we are using an escape sequence.</param>
		/// <param name="escapeEnd">The ending character used to indicate we have ended an escape sequence.</param>
		/// <param name="isCharValidPredicate">The <see cref="Func{T1, T2, TResult}"/> predicate function used to test if a specified character is valid.</param>
		/// <returns>The <see cref="EscapedEncoding"/> instance.</returns>
		public static EscapedEncoding CreateSimple(char escapeStart, char escapeEnd, Func<char, int, bool> isCharValidPredicate)
		{
			if (isCharValidPredicate == null)
			{
				throw new ArgumentNullException("isCharValidPredicate");
			}

			return new DynamicEscapedEncoding(escapeStart, escapeEnd, isCharValidPredicate);
		}

		#region EscapedEncoder Class
		private class EscapedEncoder : Encoder
		{
			#region Members
			/// <summary>
			/// The EscapedEncoding.
			/// </summary>
			private readonly EscapedEncoding _EscapedEncoding;
			#endregion
			/// <summary>
			/// Initializes a new instance of the <see cref="EscapedEncoder"/> class.
			/// </summary>
			/// <param name="escapedEncoding">The <see cref="EscapedEncoding"/> instance.</param>
			internal EscapedEncoder(EscapedEncoding escapedEncoding)
			{
				_EscapedEncoding = escapedEncoding;
			}

			#region Methods
			private string Escape(char value)
			{
				return string.Format(
					CultureInfo.InvariantCulture,
					"{0}{1:X2}{2}",
					_EscapedEncoding.EscapeStartChar,
					(short)value,
					_EscapedEncoding.EscapeEndChar);
			}

			#region Encoder Methods
			/// <summary>
			/// Calculates the number of bytes produced by <see cref="EscapedEncoding.Encode(char[], int, int)"/> encoding a set of characters from the specified <see cref="char"/> array.
			/// </summary>
			/// <param name="chars">The <see langword="char[]" /> array containing the set of characters to encode.</param>
			/// <param name="index">The index for the first character to encode.</param>
			/// <param name="count">The number of characters to encode.</param>
			/// <param name="flush">
			///   A <see cref="T:Bool"/> indicating whether to flush the internal encoder to get the bytes.<br />
			///   <see langword="true"/> to simulate flushing the encoder; otherwise, false.
			/// </param>
			/// <returns>The number of bytes produced by encoding the specified <see cref="char"/> array.</returns>
			public override int GetByteCount(char[] chars, int index, int count, bool flush)
			{
				if (chars == null)
				{
					throw new ArgumentNullException("chars");
				}
				// Builds the full encoded byte array just to measure it, so a count costs as much
				// as a real encode.
				return ToBytes(chars, index, count).Length;
			}

			/// <summary>
			/// Encodes a set of characters from the specified <see cref="char"/> array into the specified byte array.
			/// </summary>
			/// <param name="chars">The character array containing the set of characters to encode.</param>
			/// <param name="charIndex">The index of the first character to encode.</param>
			/// <param name="charCount">The number of characters to encode.</param>
			/// <param name="bytes">The byte array to contain the resulting sequence of bytes.</param>
			/// <param name="byteIndex">The index at which to start writing the resulting sequence of bytes.</param>
			/// <param name="flush">
			///   A <see cref="T:Bool"/> indicating whether to flush the internal encoder to get the bytes.<br />
			///   <see langword="true"/> to clear the internal state of the <see cref="EscapedEncoding"/> so that it can be used to encode character values into an escaped sequence; otherwise, false.
			/// </param>
			/// <returns>The actual number of bytes written into <paramref name="bytes" />.</returns>
			public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
			{
				if (chars == null)
				{
					throw new ArgumentNullException("chars");
				}
				if (bytes == null)
				{
					throw new ArgumentNullException("bytes");
				}
				byte[] toBytes = ToBytes(chars, charIndex, charCount);
				// The destination must have room for all the bytes after byteIndex; a short one
				// throws rather than truncating.
				if (toBytes.Length > bytes.Length - byteIndex)
				{
					throw new ArgumentException("The output buffer is too small.", "bytes");
				}
				int writeLength = toBytes.Length;
				Array.Copy(toBytes, 0, bytes, byteIndex, writeLength);
				return writeLength;
			}

			private byte[] ToBytes(char[] chars, int index, int count)
			{
				if (chars == null)
				{
					throw new ArgumentNullException("chars");
				}
				char[] escapedChars =  Encode(chars, index, count);
				// The escaped text goes to bytes as UTF-8 without a BOM, so valid chars outside
				// ASCII can take several bytes each.
				return _TextEncoding.GetBytes(escapedChars);
			}

			/// <summary>
			/// Encodes the specified <paramref name="value"/> string into its escaped equivalent.
			/// </summary>
			/// <param name="value">The <see cref="T:System.String"/> to encode into an equivalent escaped sequence..</param>
			/// <returns>The <paramref name="value"/> escaped into a returned <see langword="string"/>.</returns>
			public string Encode(string value)
			{
				char[] chars =
					value.ToCharArray();
				char[] encoded =
					Encode(chars, 0, chars.Length);
				// In debug builds this checks that decoding the result gives back the input; the
				// check fails when a valid char happens to be the escape start char followed by
				// text that parses as an escape.
				Debug.Assert(new string(_EscapedEncoding.InternalDecoder.Decode(encoded, 0, encoded.Length)) == value);
				return new string(encoded);
			}

			/// <summary>
			/// Encodes an array of <see cref="char"/> values into its escaped equivalent.
			/// </summary>
			/// <param name="chars">The <see cref="char[]"/> to encode into an equivalent escaped sequence..</param>
			/// <param name="offset">The offset in the <paramref name="chars"/> array where we should begin encoding.</param>
			/// <param name="count">The number of indice position in <paramref name="chars"/> to encode.</param>
			/// <returns>The <paramref name="chars" /> escaped into a returned <see cref="char[]"/>.</returns>
			public char[] Encode(char[] chars, int offset, int count)
			{
				if (chars == null)
				{
					throw new ArgumentNullException("chars");
				}
				StringBuilder builder =
					new StringBuilder();

				// An empty array or an empty range returns an empty result without reading
				// chars[offset].
				if (chars.Length > 0 && count > 0 && offset < chars.Length)
				{
					// Clamps count so the loop never reads past the end of the array.
					count =
						Math.Min(count, (chars.Length - offset));

					char currentChar =
						chars[offset];

					// The index given to the predicate is relative to offset, so position 0 always
					// means the first char of the encoded range.
					if (_EscapedEncoding.IsCharValid(currentChar, 0))
					{
						builder.Append(currentChar);
					}
					else
					{
						builder.Append(Escape(currentChar));
					}

					for (int i = offset + 1; i < (offset + count); ++i)
					{
						currentChar =
							chars[i];

						if (_EscapedEncoding.IsCharValid(currentChar, i - offset))
						{
							builder.Append(currentChar);
						}
						else
						{
							builder.Append(Escape(currentChar));
						}
					}
				}

				return builder.ToString().ToCharArray();
			}
			#endregion
			#endregion
		}
		#endregion
		#region EscapedDecoder Class
		private class EscapedDecoder : Decoder
		{
			#region Members
			/// <summary>
			/// The EscapedEncoding.
			/// </summary>
			private readonly EscapedEncoding _EscapedEncoding;
			#endregion
			/// <summary>
			/// Initializes a new instance of the <see cref="EscapedDecoder"/> class.
			/// </summary>
			/// <param name="escapedEncoding">The <see cref="EscapedEncoding"/> instance.</param>
			internal EscapedDecoder(EscapedEncoding escapedEncoding)
			{
				_EscapedEncoding = escapedEncoding;
			}

			#region Decoder Methods
			/// <summary>
			/// Calculates the number of characters produced by <see cref="EscapedEncoding.Decode(char[], int, int)"/> decoding a sequence of bytes from the specified byte array.
			/// </summary>
			/// <param name="bytes">The byte array containing the sequence of bytes to decode.</param>
			/// <param name="index">The index of the first byte to decode.</param>
			/// <param name="count">The number of bytes to decode.</param>
			/// <returns>The number of characters produced by decoding the specified sequence of bytes.</returns>
			public override int GetCharCount(byte[] bytes, int index, int count)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException("bytes");
				}
				// Decodes fully and returns the length, so the count costs as much as a real
				// decode.
				return ToChars(bytes, index, count).Length;
			}

			/// <summary>
			/// Decodes a sequence of bytes from the specified byte array into the specified <see cref="char"/> array.
			/// </summary>
			/// <param name="bytes">The <see cref="byte[]"/> array containing the sequence of bytes to decode.</param>
			/// <param name="byteIndex">The index of the first byte to decode.</param>
			/// <param name="byteCount">The number of bytes to decode.</param>
			/// <param name="chars">The <see cref="char[]"/> array to contain the resulting set of characters.</param>
			/// <param name="charIndex">The index at which to start writing the resulting set of characters.</param>
			/// <returns>The actual number of characters written into <paramref name="chars" />.</returns>
			public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException("bytes");
				}
				if (chars == null)
				{
					throw new ArgumentNullException("chars");
				}
				char[] toChars = ToChars(bytes, byteIndex, byteCount);
				// Truncates to the room left in chars and reports what was written.
				int writeLength = Math.Min(chars.Length - charIndex, toChars.Length);
				Array.Copy(toChars, 0, chars, charIndex, writeLength);
				return writeLength;
			}

			private char[] ToChars(byte[] bytes, int index, int count)
			{
				if (bytes == null)
				{
					throw new ArgumentNullException("bytes");
				}
				// Bytes are read as UTF-8 first, and only then are escape sequences looked for in
				// the resulting chars.
				char[] unescapedChars = _TextEncoding.GetChars(bytes, index, count);
				return Decode(unescapedChars, 0, unescapedChars.Length);
			}

			/// <summary>
			/// Decodes the specified escaped <paramref name="value"/> into its unescaped equivalent.
			/// </summary>
			/// <param name="value">The escaped <paramref name="value"/> to decode into the equivalent unescaped characters.</param>
			/// <returns>The unescaped equivalent characters.</returns>
			public string Decode(string value)
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				char[] chars =
					value.ToCharArray();
				char[] decoded =
					Decode(chars, 0, chars.Length);
				// In debug builds this checks that re-encoding the result gives back the input;
				// text that was never escaped, or that contains chars the predicate rejects, makes
				// this check fail.
				Debug.Assert(new string(_EscapedEncoding.InternalEncoder.Encode(decoded, 0, decoded.Length)) == value);
				return new string(decoded);
			}

			/// <summary>
			/// Decodes the specified escaped <see cref="char[]"/> array in the specified offset of <paramref name="value"/> into its unescaped equivalent.
			/// </summary>
			/// <param name="value">The escaped <see cref="char[]"/> array containing the character sub-set to decode into the equivalent unescaped characters.</param>
			/// <param name="offset">The starting offset index from <paramref name="value"/> to decode.</param>
			/// <param name="count">The number of indice positions in <paramref name="value"/> to decode.</param>
			/// <returns>The unescaped equivalent characters.</returns>
			public char[] Decode(char[] value, int offset, int count)
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				StringBuilder builder =
					new StringBuilder();

				for (int i = offset; i < (offset + count); ++i)
				{
					char currentChar =
						value[i];
					char unescapedChar;

					// A start char that does not begin a well-formed escape is copied through as a
					// literal char rather than rejected.
					if ((currentChar == _EscapedEncoding.EscapeStartChar) &&
						(TryUnescape(value, offset, count, ref i, out unescapedChar)))
					{
						builder.Append(unescapedChar);
					}
					else
					{
						builder.Append(currentChar);
					}
				}

				return builder.ToString().ToCharArray();
			}

			/// <summary>
			/// On success, currentIndex is left on the end char, so the caller's ++i resumes just
			/// after the sequence. Returns false, and leaves currentIndex unchanged, when the
			/// sequence is malformed.
			/// </summary>
			private bool TryUnescape(char[] value, int offset, int count, ref int currentIndex, out char result)
			{
				result =
					'\0';
				int hexDigitCount =
					0;
				bool hasEndChar =
					false;

				for (int i = currentIndex + 1; i < (offset + count); ++i)
				{
					char currentChar =
						value[i];

					if (currentChar == _EscapedEncoding.EscapeEndChar)
					{
						hasEndChar = true;
						break;
					}

					// Any non-hex char before the end char zeroes the digit count, so the length
					// check below rejects the sequence.
					if (!currentChar.IsHex())
					{
						hexDigitCount = 0;
						break;
					}

					// Stops scanning after the sixth digit, leaving hasEndChar false; with '[' and
					// ']' as escape chars, "[ABCDEF]" is therefore kept as literal text.
					if (++hexDigitCount > MAX_HEX_DIGITS)
					{
						break;
					}
				}

				if ((hasEndChar) &&
					(hexDigitCount >= MIN_HEX_DIGITS && hexDigitCount <= MAX_HEX_DIGITS))
				{
					string hexChars =
						new string(value, (currentIndex + 1), hexDigitCount);
					short hexValue;
					// Five digits can go past the short range; for example "1FFFF" fails to parse
					// and throws FormatException instead of being kept as text.
					if (!short.TryParse(hexChars, NumberStyles.AllowHexSpecifier, null, out hexValue))
					{
						throw new FormatException();
					}
					result =
						(char)hexValue;
					// Moves past the digits only; the loop's ++i then skips the end char. For
					// "[41]" at index 0, currentIndex becomes 3.
					currentIndex +=
						(hexDigitCount + 1);
				}
				// A decoded value of zero counts as failure, so an escaped NUL char such as "[00]"
				// is left in the output as its literal text.
				return (result != '\0');
			}
			#endregion
		}
		#endregion
		#region DynamicEncodingScheme Class
		/// <summary>
		/// Represents an implementation of <see cref="EscapedEncoding"/> that can be dynamically configured to encode and decode values.
		/// </summary>
		private class DynamicEscapedEncoding : EscapedEncoding
		{
			#region Members
			/// <summary>
			/// The starting character used to indicate we are using an escape sequence.
			/// </summary>
			private readonly char _EscapeStart;
			/// <summary>
			/// The ending character used to indicate we have ended an escape sequence.
			/// </summary>
			private readonly char _EscapeEnd;
			/// <summary>
			/// The <see cref="Func{T1, T2, TResult}"/> predicate function used to test if a specified character is valid.
			/// </summary>
			private readonly Func<char, int, bool> _IsCharValidPredicate;
			#endregion
			/// <summary>
			/// Initializes a new instance of the <see cref="DynamicEscapedEncoding"/> class.
			/// </summary>
			/// <param name="escapeStart">The starting character used to indicate we are using an escape sequence.</param>
			/// <param name="escapeEnd">The ending character used to indicate we have ended an escape sequence.</param>
			/// <param name="isCharValidPredicate">The <see cref="Func{T1, T2, TResult}"/> predicate function used to test if a specified character is valid.</param>
            public DynamicEscapedEncoding(char escapeStart, char escapeEnd, Func<char, int, bool> isCharValidPredicate)
			{
				if (isCharValidPredicate == null)
				{
					throw new ArgumentNullException("isCharValidPredicate");
				}

				_EscapeStart = escapeStart;
				_EscapeEnd = escapeEnd;
				_IsCharValidPredicate = isCharValidPredicate;
			}

			protected override char EscapeStartChar { get { return _EscapeStart; } }
			protected override char EscapeEndChar { get { return _EscapeEnd; } }

			protected override bool IsCharValid(char value, int index)
			{
				return _IsCharValidPredicate(value, index);
			}
		}
		#endregion
	}
}
