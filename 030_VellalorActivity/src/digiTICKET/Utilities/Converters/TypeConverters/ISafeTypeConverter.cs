/*
 * Declares Try-style conversion between objects and strings: TryConvertFrom turns a value into a
 * string, and TryConvertTo turns a string into an object of a requested destination Type. Each has
 * a form with and without an ITypeDescriptorContext and CultureInfo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Security.Permissions;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
    public interface ISafeTypeConverter
    {
        bool TryConvertFrom(
            ITypeDescriptorContext context, CultureInfo culture, object value, out string result);

        bool TryConvertFrom(object value, out string result);

        bool TryConvertTo(
            ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType,
            out object result);

        bool TryConvertTo(string value, Type destinationType, out object result);
    }

    /// <summary>
    /// The generic form fixes the non-string side to TTo, so its TryConvertTo needs no destination
    /// Type and yields TTo directly.
    /// </summary>
    public interface ISafeTypeConverter<TTo> : ISafeTypeConverter
    {
        bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TTo value, out string result);
        bool TryConvertFrom(TTo value, out string result);
        bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TTo result);
        bool TryConvertTo(string value, out TTo result);
    }
}
