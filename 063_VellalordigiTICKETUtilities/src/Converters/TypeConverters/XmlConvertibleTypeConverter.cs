using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{

/// <summary>
///     Defines the type converter for <see cref="IXmlConvertible"/> types.
/// </summary>
public class XmlConvertibleTypeConverter<T> : CustomTypeConverter<T> where T : IXmlConvertible
{
	/// <summary>
	///     Attempts to convert a value to the specified type within the specified context and culture into an output conversion result.
	/// </summary>
	/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
	/// <param name="culture">An <see cref="System.Globalization.CultureInfo"/>. If <see langword="null"/> is passed, the current culture is assumed.</param>
	/// <param name="value">The value to convert.</param>
	/// <param name="result">When this method returns, contains the converted value; otherwise, the default value for the output type.</param>
	/// <returns>
	///     <see langword="true"/> if <paramref name="value"/> was converted successfully; otherwise, <see langword="false"/>.
	/// </returns>
	public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
	{
		// "From" is named relative to T: this direction serializes T into an XML string.
		return TryConvert(value, out result);
	}

	/// <summary>
	///     Attempts to convert a value to the specified type within the specified context and culture into an output conversion result.
	/// </summary>
	/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
	/// <param name="culture">An <see cref="System.Globalization.CultureInfo"/>. If <see langword="null"/> is passed, the current culture is assumed.</param>
	/// <param name="value">The value to convert.</param>
	/// <param name="result">When this method returns, contains the converted value; otherwise, the default value for the output type.</param>
	/// <returns>
	///     <see langword="true"/> if <paramref name="value"/> was converted successfully; otherwise, <see langword="false"/>.
	/// </returns>
	public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T result)
	{
		// "To" is named relative to T: this direction parses an XML string into T.
		return TryConvert(value, out result);
	}

	/// <summary>
	///     Converts the specified (Xml) string to the equivilant instance of the specified type.
	/// </summary>
	/// <param name="value">The string to convert.</param>
	/// <returns>The converted object.</returns>
	/// <exception cref="FormatException">Thrown when the object is not in a valid Xml or raw string format.</exception>
	public static T Parse(string value)
	{
		T result;
		// The raw input string goes into the message, so very long XML gives a very long message.
		if (!TryConvert(value, out result)) { throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(T).Name)); }
		return result;
	}

	/// <summary>
	///     Converts the specified instance to a Xml string.
	/// </summary>
	/// <param name="value">The instance to convert.</param>
	/// <returns>The converted string.</returns>
	/// <exception cref="FormatException">Thrown when the object is not in a valid Xml string format.</exception>
	public static string Parse(T value)
	{
		string result;
		// typeof(string).Name gives "String" in the message.
		if (!TryConvert(value, out result)) { throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(string).Name)); }
		return result;
	}

	/// <summary>
	///     Attempts to convert the specified string (in Xml format) to the equivilant objects of the specified type.
	/// </summary>
	/// <param name="value">The string to parse.</param>
	/// <param name="result">When the method returns true, out contains the object equivilant to the Xml (in string representation).</param>
	/// <returns>
	///     Returns <see langword="true"/> when the object could be converted; otherwise, <see langword="false"/>.
	/// </returns>
	public static bool TryConvert(string value, out T result)
	{
		// A null string and an empty string are handled the same way. No parsing is attempted for
		// either.
		if (string.IsNullOrEmpty(value))
		{
			result = default(T);
			// The result is always default(T) here. Whether this counts as success depends only on
			// what CanBeNull reports for T.
			return typeof(T).CanBeNull();
		}
		try
		{
			using (TextReader reader = new StringReader(value))
			{
				// Returning inside the using block still disposes the reader before the caller
				// gets the result.
				result = Serialization.Deserialize<T>(reader);
				return true;
			}
		}
		catch (Exception ex)
		{
			// Every failure to parse is handed to ExceptionHandler with Ignore importance and
			// becomes a false return. Parse then turns that false into a FormatException.
			ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
			result = default(T);
			return false;
		}
	}

	/// <summary>
	///     Attempts to convert the specified object/instance to a string (in Xml format).
	/// </summary>
	/// <param name="value">The object/instance to convert.</param>
	/// <param name="result">When the method returns true, out contains the string representation of the object.</param>
	/// <returns>
	///     Returns <see langword="true"/> when the instance could be converted; otherwise, <see langword="false"/>.
	/// </returns>
	public static bool TryConvert(T value, out string result)
	{
		// A default value, meaning null for reference types or the zero instance for value types,
		// is never serialized. It gives a null string and a false return, so Parse(T) throws for
		// it.
		if (Equals(value, default(T)))
		{
			result = null;
		}
		else
		{
			try
			{
				var builder = new StringBuilder();
				Serialization.Serialize(value, builder);
				result = builder.ToString();
			}
			catch (Exception ex)
			{
				// A serialization failure ends the same way as a default input, with a null result
				// and therefore a false return.
				ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
				result = null;
			}
		}
		// Success depends only on the result being non-null, so an empty string produced by the
		// serializer still counts as converted.
		return result != null;
	}
}
}
