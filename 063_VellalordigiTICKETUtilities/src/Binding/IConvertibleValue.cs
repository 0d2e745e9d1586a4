/*
 * Holds a value together with the WPF converter, converter parameter and culture used to convert
 * it. The internal generic form narrows Value to T with new, so implementers must supply both the
 * object-typed and the typed property.
 */
using System.Globalization;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public interface IConvertibleValue
	{
		CultureInfo Culture { get; set; }

		object ConverterParameter { get; set; }

		IValueConverter Converter { get; set; }

		object Value { get; set; }
	}

	internal interface IConvertibleValue<T> : IConvertibleValue
	{
		new T Value { get; set; }
	}
}
