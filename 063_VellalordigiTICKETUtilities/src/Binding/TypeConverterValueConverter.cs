/*
 * Binding adapter around one TypeConverter whose target type is fixed at construction. Convert
 * always converts to _ToType, whatever targetType WPF passes, and ConvertBack goes back through
 * ConvertFrom. When _ToType is String, the string-specific calls are used, and ConvertBack then
 * casts the incoming value, so it must be a string or null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Binding
{
  public class TypeConverterValueConverter : IValueConverter
  {
    private readonly TypeConverter _Converter;
    private readonly Type _FromType;
    private readonly Type _ToType;

    public TypeConverterValueConverter(TypeConverter converter, Type fromType, Type toType)
    {
      _Converter = converter;
      _FromType = fromType;
      _ToType = toType;
    }

    public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      return (_ToType == typeof(String)) ?
        _Converter.ConvertToString(null, culture, value) :
        _Converter.ConvertTo(null, culture, value, _ToType);
    }

    public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      return (_ToType == typeof(String)) ?
        _Converter.ConvertFromString(null, culture, (String)value) :
        _Converter.ConvertFrom(null, culture, value);
    }
  }
}
