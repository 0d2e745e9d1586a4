using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// Provides conversion for nullable underlying types.
	/// </summary>
	/// <typeparam name="T">The type to convert.</typeparam>
	/// <remarks>
	/// NOTE: This implementation is designed to convert nullable underlying types.
	/// If used on a non-nullable type, conversion exceptions may be thrown in 
	/// TryParse which will gobble the invalid cast exception along with the 
	/// actual conversion exception -- leaving the developer having to dig into 
	/// the stack trace to find out what these inner exceptions are. 
	/// </remarks>
	public class NullableTypeConverter<T> : CustomTypeConverter<T?> where T : struct
	{
		/// <summary>
		/// The non-nullable converter is resolved once per T and shared by all instances and calls.
		/// </summary>
		private static readonly TypeConverter _NonNullableConverter = SystemTypeConverter<T>.Default;

		/// <summary>
		/// Parses a string representation and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T? value, out string result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses a common language runtime object and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T? result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses the specified string representation of the value of the current instance.
		/// </summary>
		public static T? Parse(string value)
		{
			T? result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(
				    string.Format(
				        CultureInfo.InvariantCulture,
				        "Unable to parse '{0}' into a {1}",
				        value,
				        typeof(T).Name));
			}
			return result;
		}

		/// <summary>
		/// Formats the specified value and returns a string representation of the value.
		/// </summary>
		public static string Parse(T? value)
		{
			string result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(
				    string.Format(
				        CultureInfo.InvariantCulture,
				        "Unable to parse '{0}' into a {1}",
				        value,
				        typeof(string).Name));
			}
			return result;
		}

		/// <summary>
		/// Tries to parse the specified string representation of the value of the current instance and returns a value indicating success of the parse operation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool TryParse(string value, out T? result)
		{
			// Null or empty text is a successful parse to a null value. This differs from the
			// Int64 and DateTime converters, which reject empty input.
			if (string.IsNullOrEmpty(value))
			{
				result = null;
				return true;
			}
			try
			{
				// Invariant culture is used, so "1.5" parses the same whatever the thread culture
				// is. Any exception thrown by the underlying converter is caught below.
				result = (T?)_NonNullableConverter.ConvertFromInvariantString(value);
				return result.HasValue;
			}
			catch (Exception ex)
			{
				result = null;
				// The failure is reported with Ignore importance and turned into a false return,
				// so Parse surfaces it only as a FormatException.
				ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
				return default(bool);
			}
		}

		/// <summary>
		/// Tries to format the specified value and returns a value indicating success of the format operation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool TryParse(T? value, out string result)
		{
			var isSuccessfulParse = true;
			// A null value formats to null text and still counts as success, so Parse(T?) returns
			// null instead of throwing.
			if (!value.HasValue)
			{
				result = null;
			}
			else
			{
				try
				{
					result = _NonNullableConverter.ConvertToInvariantString(value.Value);
				}
				catch (Exception ex)
				{
					result = null;
					isSuccessfulParse = false;
					ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
				}
			}
			return isSuccessfulParse;
		}
	}
}
