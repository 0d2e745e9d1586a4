/*
 * Picks and caches one binary formatter per type. Create tries, in order, the built-in table, a
 * [BinaryTypeFormatter] attribute on the type or a base class, a NullableFormatter around the
 * underlying type's formatter, and a FallbackTypeFormatter over the type's system TypeConverter; a
 * type none of these cover gets null. GetDefault turns that null into NotSupportedException and
 * TryGetDefault into false, while FormatterProvider<T> holds the typed result for generic callers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	/// <summary>
	/// The default formatter of each type: a built-in one, the one named by [BinaryTypeFormatter] on
	/// the type, a NullableFormatter around the underlying type's, or else a FallbackTypeFormatter
	/// writing the type converter's string.
	/// </summary>
	public static class BinaryTypeFormatter
	{
		/// <summary>
		/// Null results are cached as well, so an unsupported type is examined only once.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, IBinaryTypeFormatter> _Defaults = new ConcurrentDictionary<Type, IBinaryTypeFormatter>();

		/// <summary>
		/// Each entry builds a new formatter; the string entry takes the cached char[] formatter,
		/// so both share one instance.
		/// </summary>
		private static readonly Dictionary<Type, Func<IBinaryTypeFormatter>> _BuiltIn = new Dictionary<Type, Func<IBinaryTypeFormatter>>
		{
			{ typeof(bool), () => new BooleanFormatter() },
			{ typeof(byte), () => new ByteFormatter() },
			{ typeof(short), () => new Int16Formatter() },
			{ typeof(ushort), () => new UInt16Formatter() },
			{ typeof(int), () => new Int32Formatter() },
			{ typeof(uint), () => new UInt32Formatter() },
			{ typeof(long), () => new Int64Formatter() },
			{ typeof(ulong), () => new UInt64Formatter() },
			{ typeof(float), () => new SingleFormatter() },
			{ typeof(double), () => new DoubleFormatter() },
			{ typeof(decimal), () => new DecimalFormatter() },
			{ typeof(DateTime), () => new DateTimeFormatter() },
			{ typeof(TimeSpan), () => new TimeSpanFormatter() },
			{ typeof(Guid), () => new GuidFormatter() },
			{ typeof(byte[]), () => new ByteArrayFormatter() },
			{ typeof(char), () => new CharFormatter(digiTICKETEncoding.Default, new UInt16Formatter()) },
			{ typeof(char[]), () => new CharArrayFormatter(digiTICKETEncoding.Default, new UInt16Formatter(), new Int32Formatter()) },
			{ typeof(string), () => new StringFormatter((IBinaryTypeFormatter<char[]>)GetDefault(typeof(char[]))) },
		};

		internal static class FormatterProvider<T>
		{
			/// <summary>
			/// Resolved once per T, when the nested class is first used; a T without a formatter
			/// makes that first use throw.
			/// </summary>
			public static readonly IBinaryTypeFormatter<T> Formatter = (IBinaryTypeFormatter<T>)GetDefault(typeof(T));
		}

		public static IBinaryTypeFormatter GetDefault(Type type)
		{
			IBinaryTypeFormatter result;
			if (!TryGetDefault(type, out result))
				throw new NotSupportedException(string.Format("The type '{0}' does not have an associated binary type formatter", type));
			return result;
		}

		public static IBinaryTypeFormatter GetDefaultFormatter(Type type)
		{
			return GetDefault(type);
		}

		public static bool TryGetDefault(Type type, out IBinaryTypeFormatter result)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			// The first call for a type runs Create and later calls return the stored formatter.
			// Create may recurse into this method for another type, such as char[] while building
			// the string formatter.
			result = _Defaults.GetOrAdd(type, Create);
			return result != null;
		}

		private static IBinaryTypeFormatter Create(Type type)
		{
			Func<IBinaryTypeFormatter> create;
			if (_BuiltIn.TryGetValue(type, out create))
				return create();
			var attribute = (BinaryTypeFormatterAttribute)type.GetCustomAttributes(typeof(BinaryTypeFormatterAttribute), true).FirstOrDefault();
			if (attribute != null)
				return attribute.CreateInstance();
			// For int? the underlying type is int, whose formatter gets wrapped; when the
			// underlying type has none, the nullable type gets none either.
			var underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
			{
				IBinaryTypeFormatter inner;
				return TryGetDefault(underlying, out inner)
					? (IBinaryTypeFormatter)Activator.CreateInstance(typeof(NullableFormatter<>).MakeGenericType(underlying), inner)
					: null;
			}
			TypeConverter converter;
			return SystemTypeConverter.TryGetDefault(type, out converter)
				? (IBinaryTypeFormatter)Activator.CreateInstance(typeof(FallbackTypeFormatter<>).MakeGenericType(type), converter)
				: null;
		}
	}
}
