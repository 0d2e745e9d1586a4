/*
 * Resolves a TypeConverter for a Type and keeps each resolved converter in one static dictionary,
 * seeded with converters for common primitive, drawing, file and system types. A lookup checks the
 * dictionary under a lock and otherwise tries rules in a fixed order: a TypeConverterAttribute on
 * the type, then Type itself, enums, arrays, nullables, IXmlConvertible, KeyValuePair and finally
 * the collection interfaces the type implements. Array, collection and pair converters wrap
 * element converters obtained through the same lookup. Failed lookups are not stored and are
 * searched again on the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// Instances hold no state of their own; every instance reads and writes the same static
	/// dictionary.
	/// </summary>
	public class TypeConverterProvider : IAssociatedItemProvider<Type, TypeConverter>
	{
		#region Static Fiels

		/// <summary>
		/// Shared by every instance and filled lazily by TryGetDefault and TryFindTypeConverter; it
		/// is a plain Dictionary, so TryGetDefault locks on it around every lookup and write.
		/// </summary>
		private static IDictionary<Type, TypeConverter> _TypeConverterDictionary;

		#endregion //Static Fiels
		#region Constructors

		static TypeConverterProvider()
		{
			// TryGetDefault checks these entries before any rule runs. So String, which implements
			// IEnumerable<char>, keeps StringTypeConverter, and Byte[] keeps the Base64 converter
			// instead of an array converter.
			_TypeConverterDictionary = new Dictionary<Type, TypeConverter>
			{
				{ typeof(Boolean), new BooleanTypeConverter() },
				{ typeof(Byte), new ByteTypeConverter() },
				{ typeof(Byte[]), new Base64TypeConverter() },
				{ typeof(Color), new ColorTypeConverter() },
				{ typeof(DateTime), new DateTimeTypeConverter() },
				{ typeof(Decimal), new DecimalTypeConverter() },
				{ typeof(DirectoryInfo), new DirectoryInfoTypeConverter() },
				{ typeof(Double), new DoubleTypeConverter() },
				{ typeof(FileInfo), new FileInfoTypeConverter() },
				{ typeof(Single), new FloatTypeConverter() },
				{ typeof(Guid), new GuidTypeConverter() },
				{ typeof(Int16), new Int16TypeConverter() },
				{ typeof(Int32), new Int32TypeConverter() },
				{ typeof(Int64), new Int64TypeConverter() },
				{ typeof(Point), new PointTypeConverter() },
				{ typeof(Rectangle), new RectangleTypeConverter() },
				{ typeof(Size), new SizeTypeConverter() },
				{ typeof(String), new StringTypeConverter() },
				{ typeof(TimeSpan), new TimeSpanTypeConverter() },
				{ typeof(Type), TypeTypeConverter.DefaultAssemblyQualified },
				{ typeof(UInt16), new UInt16TypeConverter() },
				{ typeof(UInt32), new UInt32TypeConverter() },
				{ typeof(UInt64), new UInt64TypeConverter() },
				{ typeof(Version), new VersionConverter() },
			};
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// value is cast to Type, so an argument of another type throws InvalidCastException, while
		/// null yields false.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			TypeConverter temp;
			result = TryGetItem((Type)value, out temp) ? temp : default(TypeConverter);
			var success = (result != null);
			return success;
		}

		public bool TryGetItem(Type value, out TypeConverter result)
		{
			var success = TryGetDefault(value, out result);
			return success;
		}

		bool IAssociatedItemProvider<TypeConverter>.TryGetItem(object value, out TypeConverter result)
		{
			var success = TryGetItem((Type)value, out result);
			return success;
		}

		#endregion //Methods
		#region Helper Methods

		/// <summary>
		/// Activator picks the constructor that matches args, such as an element converter for
		/// collections or key and value converters for pairs.
		/// </summary>
		private static TypeConverter Create(Type type, params object[] args)
		{
			return (TypeConverter)Activator.CreateInstance(type, args);
		}

		private static TypeConverter CreateEnumTypeConverter(Type enumType)
		{
			return Create(typeof(EnumTypeConverter<>).MakeGenericType(enumType));
		}

		private static TypeConverter CreateFlagsEnumTypeConverter(Type enumType)
		{
			return Create(typeof(EnumFlagsTypeConverter<>).MakeGenericType(enumType));
		}

		#region TryCreateConverter

		/// <summary>
		/// Only single-dimension arrays whose element type has a converter are handled; int[] gets
		/// ArrayTypeConverter&lt;int&gt; around the seeded Int32TypeConverter, while int[,] fails.
		/// </summary>
		private static bool TryCreateArrayTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (value.IsArray)
			{
				var arrayRank = value.GetArrayRank();

				if (arrayRank == 1)
				{
					var elementType = value.GetElementType();
					TypeConverter elementConverter;

					if (TryGetDefault(elementType, out elementConverter))
					{
						var arrayConverter = typeof(ArrayTypeConverter<>).MakeGenericType(elementType);
						result = Create(arrayConverter, elementConverter);
					}
				}
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Needs no element converter: any ICollection gets a plain CollectionTypeConverter.
		/// </summary>
		private static bool TryCreateCollectionTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (typeof(ICollection).IsAssignableFrom(value))
			{
				result = new CollectionTypeConverter();
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// value must implement ICollection of elementType, and elementType must resolve to a
		/// converter, which is passed to the constructor; the IEnumerable and IList overloads below
		/// follow the same pattern.
		/// </summary>
		private static bool TryCreateCollectionTypeConverter(Type value, Type elementType, out TypeConverter result)
		{
			result = null;
			var collectionType = typeof(ICollection<>).MakeGenericType(elementType);

			TypeConverter elementConverter;

			if (collectionType.IsAssignableFrom(value) && TryGetDefault(elementType, out elementConverter))
			{
				result = Create(typeof(CollectionTypeConverter<>).MakeGenericType(elementType), elementConverter);
			}

			var success = (result != null);
			return success;
		}

		private static bool TryCreateEnumerableTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (typeof(IEnumerable).IsAssignableFrom(value))
			{
				result = new EnumerableTypeConverter();
			}

			var success = (result != null);
			return success;
		}

		private static bool TryCreateEnumerableTypeConverter(Type value, Type elementType, out TypeConverter result)
		{
			result = null;
			var enumerableType = typeof(IEnumerable<>).MakeGenericType(elementType);

			TypeConverter elementConverter;

			if (enumerableType.IsAssignableFrom(value) && TryGetDefault(elementType, out elementConverter))
			{
				result = Create(typeof(EnumerableTypeConverter<>).MakeGenericType(elementType), elementConverter);
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Any FlagsAttribute on the enum selects the flags converter; otherwise the plain enum
		/// converter is used.
		/// </summary>
		private static bool TryCreateEnumTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (value.IsEnum)
			{
				var attributes = value.GetCustomAttributes<FlagsAttribute>();

				result = (attributes.Length > 0)
					? CreateFlagsEnumTypeConverter(value)
					: CreateEnumTypeConverter(value);
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Both type arguments need converters; KeyValuePair&lt;string, int&gt; gets the seeded
		/// String and Int32 converters.
		/// </summary>
		private static bool TryCreateKeyValuePairTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (value.IsGenericType && (value.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)))
			{
				var typeArguments = value.GetGenericArguments();
				var keyType = typeArguments[0];
				var valueType = typeArguments[1];

				TypeConverter keyConverter, valueConverter;

				if (TryGetDefault(keyType, out keyConverter) && TryGetDefault(valueType, out valueConverter))
				{
					var kvpType = typeof(KeyValuePairTypeConverter<,>).MakeGenericType(keyType, valueType);
					result = Create(kvpType, keyConverter, valueConverter);
				}
			}

			var success = (result != null);
			return success;
		}

		private static bool TryCreateListTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (typeof(IList).IsAssignableFrom(value))
			{
				result = new ListTypeConverter();
			}

			var success = (result != null);
			return success;
		}

		private static bool TryCreateListTypeConverter(Type value, Type elementType, out TypeConverter result)
		{
			result = null;
			var listType = typeof(IList<>).MakeGenericType(elementType);

			TypeConverter elementConverter;

			if (listType.IsAssignableFrom(value) && TryGetDefault(elementType, out elementConverter))
			{
				result = Create(typeof(ListTypeConverter<>).MakeGenericType(elementType), elementConverter);
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Passes no constructor arguments, so the underlying type's converter is not resolved
		/// here.
		/// </summary>
		private static bool TryCreateNullableTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (value.IsNullable())
			{
				var nullableType = value.GetNullableBaseType();
				result = Create(typeof(NullableTypeConverter<>).MakeGenericType(nullableType));
			}

			var success = (result != null);
			return success;
		}

		private static bool TryCreateTypeConverter(TypeConverterAttribute value, out TypeConverter result)
		{
			try
			{
				result = value.CreateTypeConverter();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, ErrorImportance.Ignore);
				result = null;
			}

			var success = (result != null);
			return success;
		}

		/// <summary>
		/// Interfaces are matched by simple Name, in this order: IList`1, ICollection`1,
		/// IEnumerable`1, then IList, ICollection, IEnumerable. Only the first match is tried, so a
		/// generic branch lacking an element converter does not fall back to a non-generic one.
		/// List&lt;int&gt; matches IList`1 and gets ListTypeConverter&lt;int&gt;. An interface is
		/// not in its own GetInterfaces list, so typeof(IList&lt;int&gt;) is matched through
		/// ICollection`1.
		/// </summary>
		private static bool TryCreateTypeConverterBasedOnInterfaces(Type value, out TypeConverter result)
		{
			var success = false;
			result = null;

			var interfaces = value.GetInterfaces();
			var interfaceNames = (from x in interfaces select x.Name).ToArray();
			int index;

			// interfaceNames was projected from interfaces in order, so the index also finds the
			// matching Type for its generic argument.
			if ((index = Array.IndexOf(interfaceNames, "IList`1")) > -1)
			{
				success = TryCreateListTypeConverter(value, interfaces[index].GetGenericArguments()[0], out result);
			}
			else if ((index = Array.IndexOf(interfaceNames, "ICollection`1")) > -1)
			{
				success = TryCreateCollectionTypeConverter(value, interfaces[index].GetGenericArguments()[0], out result);
			}
			else if ((index = Array.IndexOf(interfaceNames, "IEnumerable`1")) > -1)
			{
				success = TryCreateEnumerableTypeConverter(value, interfaces[index].GetGenericArguments()[0], out result);
			}
			else if (interfaceNames.Contains("IList"))
			{
				success = TryCreateListTypeConverter(value, out result);
			}
			else if (interfaceNames.Contains("ICollection"))
			{
				success = TryCreateCollectionTypeConverter(value, out result);
			}
			else if (interfaceNames.Contains("IEnumerable"))
			{
				success = TryCreateEnumerableTypeConverter(value, out result);
			}

			return success;
		}

		/// <summary>
		/// The converter is made generic over value itself, not over an element type.
		/// </summary>
		private static bool TryCreateXmlConvertibleTypeConverter(Type value, out TypeConverter result)
		{
			result = null;

			if (typeof(IXmlConvertible).IsAssignableFrom(value))
			{
				result = Create(typeof(XmlConvertibleTypeConverter<>).MakeGenericType(value));
			}

			var success = (result != null);
			return success;
		}

		#endregion //TryCreateConverter

		private static bool TryFindTypeConverter(Type value, out TypeConverter result)
		{
			result = null;
			var success = false;

			if (value != null)
			{
				TypeConverterAttribute attribute;

				// Only the first matching rule runs; if the attribute's converter cannot be
				// created, false is returned without trying later rules, even for an enum or
				// array.
				if (value.TryGetCustomAttribute(out attribute))
				{
					success = TryCreateTypeConverter(attribute, out result);
				}
				else if (value == typeof(Type))
				{
					result = TypeTypeConverter.DefaultAssemblyQualified;
					success = true;
				}
				else if (value.IsEnum)
				{
					success = TryCreateEnumTypeConverter(value, out result);
				}
				else if (value.IsArray)
				{
					success = TryCreateArrayTypeConverter(value, out result);
				}
				else if (value.IsNullable())
				{
					success = TryCreateNullableTypeConverter(value, out result);
				}
				else if (typeof(IXmlConvertible).IsAssignableFrom(value))
				{
					success = TryCreateXmlConvertibleTypeConverter(value, out result);
				}
				else if (value.IsGenericType && (value.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)))
				{
					success = TryCreateKeyValuePairTypeConverter(value, out result);
				}
				else
				{
					success = TryCreateTypeConverterBasedOnInterfaces(value, out result);
				}

				if (success)
				{
					// This method is called only from TryGetDefault, so this write happens under
					// its lock, and TryGetDefault then stores the same value again.
					_TypeConverterDictionary[value] = result;
				}
			}

			return success;
		}

		private static bool TryGetDefault(Type value, out TypeConverter result)
		{
			result = null;
			var success = false;

			if (value != null)
			{
				// The lock guards the shared Dictionary across threads. The recursive
				// TryGetDefault calls made while building array, collection and pair converters
				// re-enter it on the same thread, which C#'s lock allows.
				lock (_TypeConverterDictionary)
				{
					if (_TypeConverterDictionary.TryGetValue(value, out result))
					{
						success = true;
					}
					else if (TryFindTypeConverter(value, out result))
					{
						_TypeConverterDictionary[value] = result;
						success = true;
					}
				}
			}

			return success;
		}

		#endregion //Helper Methods
	}
}
