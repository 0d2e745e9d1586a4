namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	//---- Imports ----//

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Native;
	using System.Text;
	using Vellalor.digiTICKET.Utilities.Annotations;

	/// <summary>
	/// Provides a base implementation for compound type converters.
	/// </summary>
	/// <typeparam name="TOut">The type of the output.</typeparam>
	public abstract class StructuralTypeConverterBase<TOut> : CustomTypeConverter<TOut>
	{
		/// <summary>
		/// The text form is "Name:value,Name:value". A backslash escapes a delimiter that occurs
		/// inside a name or value.
		/// </summary>
		private const char ESCAPE_CHAR = '\\';
		private const char ITEM_DELIMITER = ',';
		private const char NAME_DELIMITER = ':';

		/// <summary>
		/// Built lazily by the derived class and then reused for every conversion.
		/// </summary>
		private StructuralTypeConverterBase<TOut>.NamedValue[] _NamedValues;

		/// <summary>
		/// Ensures that the value is set to a non-<c>null</c> value.
		/// </summary>
		/// <param name="value">
		/// A value.
		/// </param>
		protected abstract void EnsureNamedValue(ref NamedValue[] value);

		/// <summary>
		/// Gets a collection of named values.
		/// </summary>
		protected NamedValue[] NamedValues
		{
			get
			{
				// The derived class creates the array only while it is null, so the part names and
				// converters are fixed after first use.
				this.EnsureNamedValue(ref this._NamedValues);
				return this._NamedValues;
			}
		}

		/// <summary>
		/// Gets the type converter for the specified type.
		/// </summary>
		/// <typeparam name="T">The type to process.</typeparam>
		/// <returns>A type converter.</returns>
		/// <exception cref="InvalidOperationException">
		/// No type converter was found for <typeparamref name="T"/>.
		/// </exception>
		protected virtual TypeConverter GetTypeConverter<T>()
		{
			TypeConverter result;
			if(!SystemTypeConverter.TryGetDefault(typeof(T), out result))
			{
				throw new InvalidOperationException(String.Format("Unable to locate type converter for type '{0}'", typeof(T).FriendlyName()));
			}

			return result;
		}

		/// <summary>
		/// Converts the specified arguments to string.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="values">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value.
		/// </param>
		protected bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object[] values, out string result)
		{
			result = null;
			if(values != null)
			{
				NamedValue[] namedValues = this.NamedValues;
				// The values must line up one to one, by index, with the named values. Any other
				// count gives false.
				if(values.Length == namedValues.Length)
				{
					var stringBuilder = new StringBuilder();
					using(TextWriter writer = stringBuilder.AsTextWriter())
					{
						var first = true;

						for(var i = 0; i < values.Length; i++)
						{
							object value = values[i];
							NamedValue nameValue = namedValues[i];

							// Parts equal to their default are omitted. Example: parts A and B
							// with values {5, 0} and int defaults give "A:5". All-default parts
							// give "", which is still a success.
							if(!Object.Equals(value, nameValue.DefaultValue))
							{
								// The delimiter goes only between written parts. If a later part
								// fails, the partial text is discarded anyway.
								if(!first)
								{
									writer.Write(StructuralTypeConverterBase<TOut>.ITEM_DELIMITER);
								}

								string formattedValue;
								if(!nameValue.TryConvertFrom(context, culture, value, out formattedValue))
								{
									// A null builder marks failure, so the result stays null.
									stringBuilder = null;
									break;
								}

								// A name is escaped against ':' and a value against ',', because
								// each is read back up to its own delimiter.
								TypeConverterHelper.Write(nameValue.Name, StructuralTypeConverterBase<TOut>.NAME_DELIMITER, StructuralTypeConverterBase<TOut>.ESCAPE_CHAR, writer);
								writer.Write(StructuralTypeConverterBase<TOut>.NAME_DELIMITER);
								TypeConverterHelper.Write(formattedValue, StructuralTypeConverterBase<TOut>.ITEM_DELIMITER, StructuralTypeConverterBase<TOut>.ESCAPE_CHAR, writer);

								first = false;
							}
						}
					}

					if(stringBuilder != null)
					{
						result = stringBuilder.ToString();
					}
				}
			}

			return result != null;
		}

		/// <summary>
		/// Converts the specified value to an array of objects.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value.
		/// </param>
		/// <returns>
		/// <c>true</c> if the convertion processed succesfully; otherwise <c>false</c>.
		/// </returns>
		protected bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out object[] result)
		{
			result = null;

			// Null or empty text returns false. This includes the empty text written when every
			// part is default.
			if(!String.IsNullOrEmpty(value))
			{
				NamedValue[] namedValues = this.NamedValues;
				// Starting from defaults lets omitted parts read back as their default value.
				object[] values = namedValues.Select(x => x.DefaultValue).ToArray();
				var stringBuilder = new StringBuilder();
				// This records which parts are already set, so a name given twice finds no free
				// slot and fails the parse.
				var namedValuesFound = new BitArray(namedValues.Length, false);

				using(TextReader reader = new StringReader(value))
				{
					while(reader.Peek() > -1)
					{
						string itemName, itemValue;
						if(!TypeConverterHelper.TryRead(reader, stringBuilder, StructuralTypeConverterBase<TOut>.NAME_DELIMITER, StructuralTypeConverterBase<TOut>.ESCAPE_CHAR, out itemName)
						   || !TypeConverterHelper.TryRead(reader, stringBuilder, StructuralTypeConverterBase<TOut>.ITEM_DELIMITER, StructuralTypeConverterBase<TOut>.ESCAPE_CHAR, out itemValue))
						{
							// A pair that cannot be read is skipped, and parsing continues with
							// the rest of the text.
							continue;
						}

						bool itemFound = false;

						for(var i = 0; i < namedValues.Length; i++)
						{
							// Names are compared ordinally and case-sensitively.
							if((namedValuesFound[i] == false) && (namedValues[i].Name == itemName))
							{
								object x;
								if(!namedValues[i].TryConvertTo(context, culture, itemValue, out x))
								{
									// A value that cannot be converted leaves itemFound false,
									// which fails the whole parse.
									break;
								}

								values[i] = x;
								namedValuesFound[i] = true;
								itemFound = true;
								break;
							}
						}

						// An unknown name, a repeated name or a bad value discards every part, not
						// just that one.
						if(itemFound == false)
						{
							values = null;
							break;
						}
					}

					result = values;
				}
			}

			return result != null;
		}

		/// <summary>
		/// Represents a named value.
		/// </summary>
		protected class NamedValue
		{
			/// <summary>
			/// Used in both directions, so it must parse the text it formats.
			/// </summary>
			private TypeConverter _TypeConverter;

			/// <summary>
			/// Gets or sets the default value.
			/// </summary>
			/// <value>
			/// The default value.
			/// </value>
			public object DefaultValue { get; private set; }

			/// <summary>
			/// Gets or sets the name.
			/// </summary>
			/// <value>
			/// The name.
			/// </value>
			public string Name { get; private set; }

			/// <summary>
			/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TOut&gt;.NamedValue"/> class.
			/// </summary>
			/// <param name="name">
			/// The name of the named value.
			/// </param>
			/// <param name="typeConverter">
			/// The type converter of the named value.
			/// </param>
			/// <param name="defaultValue">
			/// The default value.
			/// </param>
			public NamedValue(string name, TypeConverter typeConverter, object defaultValue)
			{
				this.DefaultValue = defaultValue;
				this.Name = name;
				this._TypeConverter = typeConverter;
			}

			/// <summary>
			/// Tries the convert to.
			/// </summary>
			/// <param name="context">
			/// The context.
			/// </param>
			/// <param name="culture">
			/// The culture.
			/// </param>
			/// <param name="value">
			/// The value.
			/// </param>
			/// <param name="result">
			/// The result.
			/// </param>
			/// <returns>
			/// <c>true</c> if the convertion processed succesfully; otherwise <c>false</c>.
			/// </returns>
			public bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out object result)
			{
				return TypeConverterHelper.TryConvertTo<object>(context, culture, value, this._TypeConverter, out result);
			}

			/// <summary>
			/// Tries the convert from.
			/// </summary>
			/// <param name="context">
			/// The context.
			/// </param>
			/// <param name="culture">
			/// The culture.
			/// </param>
			/// <param name="value">
			/// The value.
			/// </param>
			/// <param name="result">
			/// The result.
			/// </param>
			/// <returns>
			/// <c>true</c> if the convertion processed succesfully; otherwise <c>false</c>.
			/// </returns>
			public bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out string result)
			{
				return TypeConverterHelper.TryConvertFrom<object>(context, culture, value, this._TypeConverter, out result);
			}
		}
	}
}
