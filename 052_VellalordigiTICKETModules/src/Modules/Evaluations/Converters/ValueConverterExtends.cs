/*
 * Lets an IValueConverter be called without a culture argument by passing the calling thread's
 * current culture, so the result follows whatever culture that thread has at the moment of the
 * call.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Converters
{
	/// <summary>
	/// Converts with the current culture.
	/// </summary>
	public static class ValueConverterExtends
	{
		public static object Convert(this IValueConverter source, object value, Type targetType, object parameter)
		{
			return source.Convert(value, targetType, parameter, CultureInfo.CurrentCulture);
		}
	}
}
