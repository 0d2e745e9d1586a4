/*
 * Serializes a value of T by turning it into a string with a TypeConverter. That string, as a char
 * array, is handed to another binary formatter, which owns the byte layout. Reading runs the same
 * path backwards. A null string from the converter is written as a null char array, and a null
 * char array read back becomes default(T). The non-generic interface members cast between object
 * and T and forward to the typed members.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	internal class FallbackTypeFormatter<T> : IBinaryTypeFormatter<T>, IBinaryTypeFormatter
	{
		private readonly IBinaryTypeFormatter<char[]> _CharArrayFormatter;
		private readonly TypeConverter _TypeConverter;

		public FallbackTypeFormatter(TypeConverter typeConverter, IBinaryTypeFormatter<char[]> charArrayFormatter)
		{
			if (typeConverter == null)
			{
				throw new ArgumentNullException("typeConverter");
			}

			if (charArrayFormatter == null)
			{
				throw new ArgumentNullException("charArrayFormatter");
			}

			_TypeConverter =
				typeConverter;
			_CharArrayFormatter =
				charArrayFormatter;
		}

		/// <summary>
		/// Uses the default char[] formatter. A result that is not an
		/// IBinaryTypeFormatter&lt;char[]&gt; makes the cast throw, and a null result is rejected
		/// by the other constructor with ArgumentNullException.
		/// </summary>
		public FallbackTypeFormatter(TypeConverter typeConverter)
			: this(typeConverter, (IBinaryTypeFormatter<char[]>)BinaryTypeFormatter.GetDefault(typeof(char[]))) { }

		#region IBinaryTypeFormatter Members
		object IBinaryTypeFormatter.Read(Stream stream)
		{
			return this.Read(stream);
		}

		object IBinaryTypeFormatter.Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			return this.Read(buffer, offset, count, out bytesRead);
		}

		byte[] IBinaryTypeFormatter.ToBytes(object value)
		{
			// A value that is not a T makes this cast throw, and null throws too when T is a value
			// type.
			return this.ToBytes((T)value);
		}

		int IBinaryTypeFormatter.Write(object value, Stream stream)
		{
			return this.Write((T)value, stream);
		}

		public int Write(object value, byte[] buffer, int offset, int count)
		{
			return this.Write((T)value, buffer, offset, count);
		}

		#endregion

		#region IBinaryTypeFormatter<T> Members

		public T Read(Stream stream)
		{
			return Cast(_CharArrayFormatter.Read(stream));
		}

		public T Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			return Cast(_CharArrayFormatter.Read(buffer, offset, count, out bytesRead));
		}

		public byte[] ToBytes(T value)
		{
			return _CharArrayFormatter.ToBytes(Cast(value));
		}

		public int Write(T value, Stream stream)
		{
			return _CharArrayFormatter.Write(Cast(value), stream);
		}

		public int Write(T value, byte[] buffer, int offset, int count)
		{
			return _CharArrayFormatter.Write(Cast(value), buffer, offset, count);
		}

		#endregion
		private char[] Cast(T value)
		{
			string result =
				_TypeConverter.ConvertToString(value);

			return (result != null ? result.ToCharArray() : null);
		}

		private T Cast(char[] value)
		{
			// ConvertFromString returns object, so a converter that yields some other type makes
			// the cast to T throw.
			return (value != null ? (T)_TypeConverter.ConvertFromString(new string(value)) : default(T));
		}
	}
}
