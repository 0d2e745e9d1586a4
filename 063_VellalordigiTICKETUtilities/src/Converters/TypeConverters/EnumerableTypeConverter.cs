/*
 * Turns sequences into one delimited string and back. The non-generic converter writes each item
 * as two fields, its type encoded by TypeTypeConverter.DefaultAssemblyQualified and then its
 * value, so a mixed sequence can be rebuilt with each item's own converter. The generic converter
 * writes only values, using one converter chosen for T. Both read fields through
 * TypeConverterHelper with the shared delimiter and escape character, fill a freshly created list,
 * and stop at the first item that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// A null item is written as an empty type field with no value field, and an empty type field
	/// reads back as null.
	/// </summary>
	public class EnumerableTypeConverter : CustomTypeConverter<IEnumerable>
	{
		#region Constants

		private const char ESCAPE_CHAR = '\\';
		/// <summary>
		/// Separates items and also each item's type field from its value field, so one item here
		/// spans two fields; the generic converter below reuses it.
		/// </summary>
		internal const char ITEM_DELIMITER = ',';

		#endregion //Constants

		#region Methods

		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IEnumerable value, out string result)
		{
			var success = TryConvert(context, culture, value, out result);
			return success;
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IEnumerable result)
		{
			var success = TryConvert(context, culture, value, out result);
			return success;
		}

		#endregion //Methods
		#region Helper Methods

		private static void AddItem(object value, IList<object> list)
		{
			list.Add(value);
		}

		private static IList<object> CreateList()
		{
			return new List<object>();
		}

		/// <summary>
		/// createWorking supplies the container, which is assigned to result before any item is
		/// read, and addItem appends each parsed item. Null or empty input returns false with
		/// result at default. Success needs at least one item read and no failure; after a failure
		/// result still holds the items added so far.
		/// </summary>
		internal static bool TryConvert<TWorking, TFinal>(ITypeDescriptorContext context, CultureInfo culture, string value,
			Func<TWorking> createWorking, Action<object, TWorking> addItem, out TFinal result)
			where TWorking : IEnumerable, TFinal
			where TFinal : IEnumerable
		{
			result = default(TFinal);
			var success = false;

			if (!String.IsNullOrEmpty(value))
			{
				var working = createWorking();
				result = working;

				var stringBuilder = new StringBuilder();
				// Lives for one call, so a converter found for a type is reused by later items of
				// that type in the same string.
				var typeConverterCache = new Dictionary<Type, TypeConverter>();

				using (var stringReader = new StringReader(value))
				{
					// Each pass reads one whole item, one or two fields, until Peek reports end of
					// input.
					while (stringReader.Peek() > -1)
					{
						object item;

						if (!TryReadItem(context, culture, stringBuilder, typeConverterCache, stringReader, out item))
						{
							success = false;
							break;
						}

						addItem(item, working);
						success = true;
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Example: 5, null and "x" become the encoded Int32 type, 5, an empty field, the encoded
		/// String type and x, joined by commas. An empty sequence gives an empty string and returns
		/// true; a null sequence or any item that cannot be written gives null and false.
		/// </summary>
		internal static bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, IEnumerable value, out string result)
		{
			result = null;

			if (value != null)
			{
				var stringBuilder = new StringBuilder();
				var first = true;

				using (var textWriter = stringBuilder.AsTextWriter())
				{
					foreach (var item in value)
					{
						if (!first)
						{
							textWriter.Write(ITEM_DELIMITER);
						}

						if (!TryWriteItem(context, culture, item, textWriter))
						{
							// Dropping the builder marks failure, so partial output is never
							// returned.
							stringBuilder = null;
							break;
						}

						first = false;
					}
				}

				if (stringBuilder != null)
				{
					result = stringBuilder.ToString();
				}
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Fixes the container to a List&lt;object&gt; built by CreateList and filled by AddItem.
		/// </summary>
		internal static bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, string value, out IEnumerable result)
		{
			var success = TryConvert<IList<object>, IEnumerable>(context, culture, value,
				CreateList, AddItem, out result);

			return success;
		}

		/// <summary>
		/// Exceptions from decoding the type name go to ExceptionHandler with Ignore importance and
		/// become a false result.
		/// </summary>
		private static bool TryGetType(string encodedType, out Type result)
		{
			try
			{
				result = (Type)TypeTypeConverter.DefaultAssemblyQualified.ConvertFromInvariantString(encodedType);
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, ErrorImportance.Ignore);
				result = null;
			}

			var success = (result != null);
			return success;
		}

		internal static bool TryRead(TextReader reader, StringBuilder buffer, out string result)
		{
			var success = TypeConverterHelper.TryRead(reader, buffer, ITEM_DELIMITER, ESCAPE_CHAR, out result);
			return success;
		}

		/// <summary>
		/// An empty type field yields a null item with success, and no value field is read.
		/// Otherwise the type must decode, a converter must be cached or found, and a value field
		/// must follow, or false is returned. Exceptions from ConvertFromString are not caught
		/// here.
		/// </summary>
		internal static bool TryReadItem(ITypeDescriptorContext context, CultureInfo culture, 
			StringBuilder buffer, IDictionary<Type, TypeConverter> typeConverterCache, TextReader reader, out object result)
		{
			var success = false;
			result = null;
			string encodedType;

			if (TryRead(reader, buffer, out encodedType))
			{
				if (String.IsNullOrEmpty(encodedType))
				{
					success = true;
				}
				else
				{
					Type itemType;

					if (TryGetType(encodedType, out itemType))
					{
						TypeConverter itemConverter;
						var converterExists = typeConverterCache.TryGetValue(itemType, out itemConverter);

						if (!converterExists && SystemTypeConverter.TryGetDefault(itemType, out itemConverter))
						{
							typeConverterCache[itemType] = itemConverter;
							converterExists = true;
						}

						string encodedItem;

						if (converterExists && TryRead(reader, buffer, out encodedItem))
						{
							result = itemConverter.ConvertFromString(context, culture, encodedItem);
							success = true;
						}
					}
				}
			}

			return success;
		}

		/// <summary>
		/// All three encodings must succeed before anything is written, so a failing item adds no
		/// partial type or value text.
		/// </summary>
		internal static bool TryWriteItem(ITypeDescriptorContext context, CultureInfo culture, object value, TextWriter writer)
		{
			var success = false;

			if (value == null)
			{
				success = true;
			}
			else
			{
				var type = value.GetType();
				TypeConverter converter;
				string encodedType, encodedValue;

				if (SystemTypeConverter.TryGetDefault(type, out converter)
					&& TypeConverterHelper.TryConvertFrom<object>(type, TypeTypeConverter.DefaultAssemblyQualified, out encodedType)
					&& TypeConverterHelper.TryConvertFrom<object>(context, culture, value, converter, out encodedValue))
				{
					Write(encodedType, writer);
					writer.Write(ITEM_DELIMITER);
					Write(encodedValue, writer);
					success = true;
				}
			}
			
			return success;
		}

		/// <summary>
		/// Uses the same delimiter and escape character that TryRead passes to
		/// TypeConverterHelper.TryRead, so written fields are read back by matching rules.
		/// </summary>
		internal static void Write(string value, TextWriter writer)
		{
			TypeConverterHelper.Write(value, ITEM_DELIMITER, ESCAPE_CHAR, writer);
		}

		#endregion //Helper Methods
	}

	/// <summary>
	/// Each item is one field encoded by the single converter for T, with no type field; the
	/// constructor is private, so TryCreate supplies instances.
	/// </summary>
	public class EnumerableTypeConverter<T> : CustomTypeConverter<IEnumerable<T>>
	{
		#region Instance Fields

		private readonly TypeConverter _Converter;

		#endregion //Instance Fields
		#region Constructors

		private EnumerableTypeConverter(TypeConverter converter)
		{
			_Converter = converter;
		}

		#endregion //Constructors

		#region Methods

		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<T> value, out string result)
		{
			var success = TryConvert(context, culture, value, _Converter, out result);
			return success;
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IEnumerable<T> result)
		{
			var success = TryConvert(context, culture, value, _Converter, out result);
			return success;
		}

		#endregion //Methods
		#region Helper Methods

		private static void AddItem(T item, IList<T> list)
		{
			list.Add(item);
		}

		private static IList<T> CreateList()
		{
			return new List<T>();
		}

		/// <summary>
		/// Same loop as the non-generic version but without a type cache, because the converter is
		/// fixed; null or empty input returns false, and a failed item leaves the partial list in
		/// result.
		/// </summary>
		internal static bool TryConvert<TWorking, TFinal>(ITypeDescriptorContext context, CultureInfo culture,
			string value, TypeConverter converter, Func<TWorking> createWorking, Action<T, TWorking> addItem, out TFinal result)
			where TWorking : IEnumerable, TFinal
			where TFinal : IEnumerable
		{
			result = default(TFinal);
			var success = false;

			if (!String.IsNullOrEmpty(value))
			{
				var working = createWorking();
				result = working;
				var stringBuilder = new StringBuilder();

				using (var stringReader = new StringReader(value))
				{
					while (stringReader.Peek() > -1)
					{
						T item;

						if (!TryReadItem(context, culture, converter, stringBuilder, stringReader, out item))
						{
							success = false;
							break;
						}

						addItem(item, working);
						success = true;
					}
				}
			}

			return success;
		}

		internal static bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, string value, TypeConverter converter, out IEnumerable<T> result)
		{
			var success = TryConvert<IList<T>, IEnumerable<T>>(context, culture, value,
				converter, CreateList, AddItem, out result);

			return success;
		}

		/// <summary>
		/// Example for int: 1, 0, 3 writes as "1,,3", because TryWriteItem skips default values,
		/// and reads back as 1, 0, 3, because an empty field becomes default(T).
		/// </summary>
		internal static bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, IEnumerable<T> value, TypeConverter converter, out string result)
		{
			result = null;

			if (value != null)
			{
				var stringBuilder = new StringBuilder();
				var first = true;

				using (var textWriter = stringBuilder.AsTextWriter())
				{
					foreach (var item in value)
					{
						if (!first)
						{
							textWriter.Write(EnumerableTypeConverter.ITEM_DELIMITER);
						}

						if (!TryWriteItem(context, culture, item, converter, textWriter))
						{
							stringBuilder = null;
							break;
						}

						first = false;
					}
				}

				if (stringBuilder != null)
				{
					result = stringBuilder.ToString();
				}
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Succeeds only when SystemTypeConverter finds a default converter for T, which then
		/// encodes every item for the new instance.
		/// </summary>
		public static bool TryCreate(out TypeConverter result)
		{
			result = null;
			TypeConverter converter;

			if (SystemTypeConverter.TryGetDefault(typeof(T), out converter))
			{
				result = new EnumerableTypeConverter<T>(converter);
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// An empty field yields default(T) without calling the converter; the converted object is
		/// cast to T, and exceptions from the conversion or the cast are not caught here.
		/// </summary>
		internal static bool TryReadItem(ITypeDescriptorContext context, CultureInfo culture, 
			TypeConverter converter, StringBuilder buffer, TextReader reader, out T result)
		{
			var success = false;
			result = default(T);
			string encodedValue;

			if (EnumerableTypeConverter.TryRead(reader, buffer, out encodedValue))
			{
				if (!String.IsNullOrEmpty(encodedValue))
				{
					result = (T)converter.ConvertFromString(context, culture, encodedValue);
				}

				success = true;
			}

			return success;
		}

		/// <summary>
		/// Default values such as null or 0 write nothing, leaving an empty field. Returns true in
		/// every case, even when TryConvertFrom fails, which also writes nothing.
		/// </summary>
		internal static bool TryWriteItem(ITypeDescriptorContext context, CultureInfo culture, T value, TypeConverter converter, TextWriter writer)
		{
			if (!Object.Equals(value, default(T)))
			{
				string encodedValue;

				if (TypeConverterHelper.TryConvertFrom(context, culture, value, converter, out encodedValue))
				{
					EnumerableTypeConverter.Write(encodedValue, writer);
				}
			}

			return true;
		}

		#endregion //Helper Methods
	}
}
