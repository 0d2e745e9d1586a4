/*
 * Converts values to and from strings through Try methods that report success as a bool and give
 * the value through an out parameter. Each method also has an overload that takes a type
 * descriptor context and a culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
  /// <summary>
  /// The generic form fixes the non-string side to TTo, so TryConvertTo needs no destination type
  /// argument.
  /// </summary>
  public interface ISafeTypeConverter<TTo> : ISafeTypeConverter
  {
    bool TryConvertFrom(TTo value, out String result);
    bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TTo value, out String result);

    bool TryConvertTo(String value, out TTo result);
    bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out TTo result);
  }

  public interface ISafeTypeConverter
  {
    bool TryConvertFrom(Object value, out String result);
    bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value, out String result);

    bool TryConvertTo(String value, Type destinationType, out Object result);
    bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, Type destinationType, out Object result);
  }
}
