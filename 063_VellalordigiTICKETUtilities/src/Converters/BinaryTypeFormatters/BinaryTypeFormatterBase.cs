/*
 * Formatter bases for binary reading and writing. BinaryTypeFormatterBase<T> maps the untyped
 * IBinaryTypeFormatter calls onto typed abstract ones, boxing on read and casting on write.
 * FixedSizeFormatterBase<T> implements those typed calls for values of a constant byte size from a
 * pair of conversion delegates, and the small classes at the end plug BitConverter into it with
 * the size of their type. Each write returns the number of bytes written and each buffer read
 * reports it through bytesRead, both equal to the fixed size.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	/// <summary>
	/// Typed formatter base; the untyped members cast and hand on to the typed ones.
	/// </summary>
	public abstract class BinaryTypeFormatterBase<T> : IBinaryTypeFormatter<T>
	{
		public abstract T Read(Stream stream);
		public abstract T Read(byte[] buffer, int offset, int count, out int bytesRead);
		public abstract byte[] ToBytes(T value);
		public abstract int Write(T value, Stream stream);
		public abstract int Write(T value, byte[] buffer, int offset, int count);

		object IBinaryTypeFormatter.Read(Stream stream)
		{
			return Read(stream);
		}

		object IBinaryTypeFormatter.Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			return Read(buffer, offset, count, out bytesRead);
		}

		byte[] IBinaryTypeFormatter.ToBytes(object value)
		{
			// A value of another type fails the cast; so does null when T is a value type.
			return ToBytes((T)value);
		}

		int IBinaryTypeFormatter.Write(object value, Stream stream)
		{
			return Write((T)value, stream);
		}

		int IBinaryTypeFormatter.Write(object value, byte[] buffer, int offset, int count)
		{
			return Write((T)value, buffer, offset, count);
		}
	}

	/// <summary>
	/// Fixed-size value written with BitConverter, as SingleFormatter does.
	/// </summary>
	internal abstract class FixedSizeFormatterBase<T> : BinaryTypeFormatterBase<T>
	{
		/// <summary>
		/// Number of bytes one value takes, for example 4 for Int32Formatter.
		/// </summary>
		private readonly int _Size;
		private readonly Func<T, byte[]> _GetBytes;
		private readonly Func<byte[], int, T> _FromBytes;

		protected FixedSizeFormatterBase(int size, Func<T, byte[]> getBytes, Func<byte[], int, T> fromBytes)
		{
			_Size = size;
			_GetBytes = getBytes;
			_FromBytes = fromBytes;
		}

		public override T Read(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			stream.EnsureCanRead();
			var buffer = new byte[_Size];
			// ReadExactly is asked for the whole value before _FromBytes decodes it from the start
			// of the buffer.
			stream.ReadExactly(buffer, 0, _Size);
			return _FromBytes(buffer, 0);
		}

		public override T Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			CheckRange(buffer, offset, count);
			// The count only has to be large enough; exactly _Size bytes are consumed whatever it
			// is.
			bytesRead = _Size;
			return _FromBytes(buffer, offset);
		}

		public override byte[] ToBytes(T value)
		{
			return _GetBytes(value);
		}

		public override int Write(T value, byte[] buffer, int offset, int count)
		{
			CheckRange(buffer, offset, count);
			// Only the first _Size bytes are copied, and the rest of the range up to count is left
			// untouched.
			Buffer.BlockCopy(_GetBytes(value), 0, buffer, offset, _Size);
			return _Size;
		}

		public override int Write(T value, Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			stream.EnsureCanWrite();
			stream.Write(_GetBytes(value), 0, _Size);
			return _Size;
		}

		/// <summary>
		/// With Int32Formatter and a 10-byte buffer, offset 8 with count 4 fails the bounds check
		/// (12 &gt; 10), offset 8 with count 2 passes it but is below 4 and throws
		/// ArgumentException, and offset 6 with count 4 passes. An empty buffer always fails, since
		/// no offset is below its length.
		/// </summary>
		private void CheckRange(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			if (offset < 0 || offset >= buffer.Length)
				throw new ArgumentOutOfRangeException("offset");
			if (count < 0 || offset + count > buffer.Length)
				throw new ArgumentOutOfRangeException("count");
			if (count < _Size)
				throw new ArgumentException("Buffer not large enough for value", "count");
		}
	}

	internal class Int16Formatter : FixedSizeFormatterBase<short>
	{
		/// <summary>
		/// BitConverter uses the machine's byte order, so the byte layout of these values follows
		/// the machine the code runs on.
		/// </summary>
		public Int16Formatter() : base(sizeof(short), BitConverter.GetBytes, BitConverter.ToInt16) { }
	}

	internal class Int32Formatter : FixedSizeFormatterBase<int>
	{
		public Int32Formatter() : base(sizeof(int), BitConverter.GetBytes, BitConverter.ToInt32) { }
	}

	internal class Int64Formatter : FixedSizeFormatterBase<long>
	{
		public Int64Formatter() : base(sizeof(long), BitConverter.GetBytes, BitConverter.ToInt64) { }
	}

	internal class UInt32Formatter : FixedSizeFormatterBase<uint>
	{
		public UInt32Formatter() : base(sizeof(uint), BitConverter.GetBytes, BitConverter.ToUInt32) { }
	}

	internal class DoubleFormatter : FixedSizeFormatterBase<double>
	{
		public DoubleFormatter() : base(sizeof(double), BitConverter.GetBytes, BitConverter.ToDouble) { }
	}

	internal class BooleanFormatter : FixedSizeFormatterBase<bool>
	{
		/// <summary>
		/// sizeof(bool) is 1, so a Boolean takes one byte.
		/// </summary>
		public BooleanFormatter() : base(sizeof(bool), BitConverter.GetBytes, BitConverter.ToBoolean) { }
	}
}
