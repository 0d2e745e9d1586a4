/*
 * Binary format for arrays: a four-byte length prefix followed by element data that derived
 * classes produce and parse. A prefix of -1 means null and 0 means empty. Both cases are read and
 * written here without calling the derived class, and any prefix below -1 is rejected. The sealed
 * public Read, ToBytes and Write overloads check their arguments and handle these cases, then hand
 * non-empty arrays and the decoded length to the abstract overloads. The prefix is read through
 * the injected length formatter but written from fixed byte arrays, so both must use the same
 * encoding for values to round-trip.
 */
using System;
using System.IO;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	internal abstract class ArrayFormatterBase<T> : BinaryTypeFormatterBase<T[]>
	{
		//===================================================================================
		// Additional Constants
		//===================================================================================

		protected static readonly byte[] EmptyArrayLengthBytes = new byte[LENGTH_SIZE];
		/// <summary>
		/// A single shared zero-length instance, so every empty result from Read is the same array
		/// object.
		/// </summary>
		protected static readonly T[] EmtpyArrayValue = new T[EMPTY_LENGTH_VALUE];
		/// <summary>
		/// Matches NULL_LENGTH_VALUE: all four bytes set is -1 in two's complement, whatever byte
		/// order the length formatter uses.
		/// </summary>
		protected static readonly byte[] NullArrayLengthBytes = new byte[LENGTH_SIZE]
		{
			0xFF, 0xFF, 0xFF, 0xFF
		};

		public const int EMPTY_LENGTH_VALUE = 0;
		public const int LENGTH_SIZE = sizeof(int);
		public const int NULL_LENGTH_VALUE = -1;

		//===================================================================================
		// Properties
		//===================================================================================

		protected IBinaryTypeFormatter<int> LengthFormatter { get; private set; }

		//===================================================================================
		// Constructors
		//===================================================================================

		protected ArrayFormatterBase(IBinaryTypeFormatter<int> lengthFormatter) : base()
		{
			// Stored as given. Both Read overloads decode the prefix with it and rely on it to
			// consume exactly LENGTH_SIZE bytes.
			LengthFormatter = lengthFormatter;
		}

		//===================================================================================
		// Operations
		//===================================================================================

		#region Read

		public sealed override T[] Read(Stream stream)
		{
			if (stream == null)
			{ throw new ArgumentNullException("stream"); }

			stream.EnsureCanRead();

			T[] value;
			var length = LengthFormatter.Read(stream);
			// Example: a prefix of -1 returns null, 0 returns the shared empty array, 5 is passed
			// to the derived Read as its length, and -2 throws FormatException.
			if (length < NULL_LENGTH_VALUE)
			{ throw new FormatException("Invalid array length"); }
			else if (length == NULL_LENGTH_VALUE)
			{ value = null; }
			else if (length == EMPTY_LENGTH_VALUE)
			{ value = EmtpyArrayValue; }
			else
			{ value = Read(stream, length); }
			return (value);
		}

		protected abstract T[] Read([NotNull] Stream stream, int arrayByteSize);

		public sealed override T[] Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			if (buffer == null)
			{ throw new ArgumentNullException("buffer"); }

			if (buffer == null)
			{ throw new ArgumentNullException("buffer"); }

			int bufferLength = buffer.Length;
			// offset must index inside the buffer, so an empty buffer is always rejected, and
			// offset+count must not pass its end. With a 10-byte buffer at offset 6, count can be
			// at most 4, exactly one prefix.
			if (offset < 0 || offset >= bufferLength)
			{ throw new ArgumentOutOfRangeException("offset"); }
			if (count < 0 || offset + count > bufferLength)
			{ throw new ArgumentOutOfRangeException("count"); }
			// The four prefix bytes must fit even when the stored array is null or empty.
			if (count < LENGTH_SIZE)
			{ throw new ArgumentException("Buffer not large enough to read value", "count"); }

			T[] value;
			var length = LengthFormatter.Read(buffer, offset, count, out bytesRead);
			if (length < NULL_LENGTH_VALUE)
			{ throw new FormatException("Invalid array length"); }
			else if (length == NULL_LENGTH_VALUE)
			{ value = null; }
			else if (length == EMPTY_LENGTH_VALUE)
			{ value = EmtpyArrayValue; }
			else
			{
				int bR;
				// Element data starts right after the prefix, and the derived read gets the
				// remaining count. With offset 2 and count 20, it reads from offset 6 with count
				// 16. Its byte count is added to the prefix bytes already in bytesRead.
				value = Read(buffer, offset + LENGTH_SIZE, count - LENGTH_SIZE, length, out bR);
				bytesRead += bR;
			}
			return (value);
		}

		protected abstract T[] Read([NotNull] byte[] buffer, int offset, int count, int arrayByteSize, out int bytesRead);

		#endregion Read

		#region ToBytes

		/// <summary>
		/// For null and empty arrays the shared static prefix arrays themselves are returned, not
		/// copies, so callers must not modify the result.
		/// </summary>
		public sealed override byte[] ToBytes(T[] value)
		{
			byte[] bytes;
			if (value == null)
			{ bytes = NullArrayLengthBytes; }
			else if (value.Length == 0)
			{ bytes = EmptyArrayLengthBytes; }
			else
			{ bytes = ToNonNullOrEmptyBytes(value); }
			return (bytes);
		}

		protected abstract byte[] ToNonNullOrEmptyBytes([NotNull] T[] value);

		#endregion ToBytes

		#region Write

		public sealed override int Write(T[] value, Stream stream)
		{
			if (stream == null)
			{ throw new ArgumentNullException("stream"); }

			stream.EnsureCanWrite();
			int bytesWritten;
			if (value == null)
			{
				stream.Write(NullArrayLengthBytes, 0, LENGTH_SIZE);
				bytesWritten = LENGTH_SIZE;
			}
			else if (value.Length == 0)
			{
				stream.Write(EmptyArrayLengthBytes, 0, LENGTH_SIZE);
				bytesWritten = LENGTH_SIZE;
			}
			else
			{ bytesWritten = Write(value, 0, value.Length, stream); }
			return (bytesWritten);
		}

		public abstract int Write(
			[NotNull] T[] value, int offset, int count, [NotNull] Stream stream);

		public sealed override int Write(T[] value, byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{ throw new ArgumentNullException("buffer"); }

			int bytesWritten;
			int bufferLength = buffer.Length;
			// Same range rules as the buffer Read: offset inside the buffer, offset+count within
			// it, and room for at least one prefix.
			if (offset < 0 || offset >= bufferLength)
			{ throw new ArgumentOutOfRangeException("offset"); }
			if (count < 0 || offset + count > bufferLength)
			{ throw new ArgumentOutOfRangeException("count"); }
			if (count < LENGTH_SIZE)
			{ throw new ArgumentException("Buffer not large enough to write value", "count"); }
			if (value == null)
			{
				Buffer.BlockCopy(NullArrayLengthBytes, 0, buffer, offset, LENGTH_SIZE);
				bytesWritten = LENGTH_SIZE;
			}
			else if (value.Length == 0)
			{
				Buffer.BlockCopy(EmptyArrayLengthBytes, 0, buffer, offset, LENGTH_SIZE);
				bytesWritten = LENGTH_SIZE;
			}
			else
			{ bytesWritten = Write(value, 0, value.Length, buffer, offset, count); }
			return (bytesWritten);
		}

		public abstract int Write(
			[NotNull] T[] value, int valueOffset, int valueCount, [NotNull] byte[] buffer, int offset, int count);

		#endregion Write
	}
}
