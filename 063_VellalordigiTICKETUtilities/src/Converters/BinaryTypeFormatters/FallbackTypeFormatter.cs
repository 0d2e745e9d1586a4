/*
 * Serializes any object as text. A TypeConverter turns the value into a string, and an
 * IBinaryTypeFormatter<char[]> stores that string's characters, so the byte layout belongs
 * entirely to the char-array formatter. Reading reverses the path and gives null for a null char
 * array. It is the untyped counterpart of FallbackTypeFormatter<T> and can be built from a Type
 * alone.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	internal class FallbackTypeFormatter : IBinaryTypeFormatter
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

		public FallbackTypeFormatter(TypeConverter typeConverter)
			: this(typeConverter, (IBinaryTypeFormatter<char[]>)BinaryTypeFormatter.GetDefault(typeof(char[]))) { }

		/// <summary>
		/// GetDefaultTypeConverter runs first and throws NotSupportedException when the type has no
		/// default converter. In that case the char[] formatter lookup never happens.
		/// </summary>
		public FallbackTypeFormatter(Type type)
			: this(GetDefaultTypeConverter(type), (IBinaryTypeFormatter<char[]>)BinaryTypeFormatter.GetDefault(typeof(char[]))) { }


		#region IBinaryTypeFormatter Members

		public object Read(Stream stream)
		{
			return Cast(_CharArrayFormatter.Read(stream));
		}

		public object Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			return Cast(_CharArrayFormatter.Read(buffer, offset, count, out bytesRead));
		}

		public byte[] ToBytes(object value)
		{
			return _CharArrayFormatter.ToBytes(Cast(value));
		}

		public int Write(object value, Stream stream)
		{
			return _CharArrayFormatter.Write(Cast(value), stream);
		}

		public int Write(object value, byte[] buffer, int offset, int count)
		{
			return _CharArrayFormatter.Write(Cast(value), buffer, offset, count);
		}

		#endregion
		private char[] Cast(object value)
		{
			string result =
				_TypeConverter.ConvertToString(value);

			// A null string from the converter becomes a null char array, so the char[] formatter
			// decides how null is written.
			return (result != null ? result.ToCharArray() : null);
		}

		private object Cast(char[] value)
		{
			// No cast is made here, so Read returns whatever object type the converter produces.
			return (value != null ? _TypeConverter.ConvertFromString(new string(value)) : null);
		}

		#region Helper Methods
		private static TypeConverter GetDefaultTypeConverter(Type type)
		{
			TypeConverter typeConverter;
			if (!SystemTypeConverter.TryGetDefault(type, out typeConverter))
			{
				throw new NotSupportedException(
					string.Format(CultureInfo.InvariantCulture,
					"The type '{0}' does not have an associated binary type formatter", type.Name));
			}
			return typeConverter;
		}
		#endregion
	}
}
