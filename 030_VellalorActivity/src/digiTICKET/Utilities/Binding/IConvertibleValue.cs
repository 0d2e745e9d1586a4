/*
 * A value carried with the converter, parameter and culture used to convert it; the internal
 * generic form adds a typed Value that hides the object one.
 */
using System;
using System.Globalization;
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IConvertibleValue
    {
        IValueConverter Converter { get; set; }
        object ConverterParameter { get; set; }
        CultureInfo Culture { get; set; }
        object Value { get; set; }
    }

    interface IConvertibleValue<T> : IConvertibleValue
    {
        new T Value { get; set; }
    }
}
