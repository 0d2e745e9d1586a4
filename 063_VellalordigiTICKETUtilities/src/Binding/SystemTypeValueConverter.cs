/*
 * WPF binding converter that converts between arbitrary types with TypeConverters. On each call,
 * GetTypeConverter picks a converter from the runtime source type and the requested target type.
 * Equal types get the identity converter, and when either side is String the non-string side's
 * converter is used. Any other pair gets a two-step converter that goes from source to invariant
 * text to target. Convert then chooses between ConvertFrom for string input and ConvertTo for
 * everything else, and ConvertBack reuses the same logic.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Utilities.Binding
{
  [SuppressMessage("Microsoft.Performance", "CA1812", Justification = "Instantiated by XAML")]
  public class SystemTypeValueConverter : IValueConverter
  {
    /// <summary>
    /// Chains two converters through invariant text: the source converter writes the value as a
    /// string and the target converter parses it. Example: int 5 to double becomes "5", then 5.0.
    /// </summary>
    private class TwoStepTypeConverter : TypeConverter
    {
      private readonly TypeConverter _SourceTypeConverter;
      private readonly TypeConverter _TargetTypeConverter;

      public TwoStepTypeConverter(TypeConverter sourceTypeConverter, TypeConverter targetTypeConverter)
      {
        _SourceTypeConverter = sourceTypeConverter;
        _TargetTypeConverter = targetTypeConverter;
      }

      public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        return _SourceTypeConverter.CanConvertFrom(sourceType);
      }

      public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        return _TargetTypeConverter.CanConvertTo(destinationType);
      }

      /// <summary>
      /// Convert never reaches this, because it calls ConvertFrom only for string input and string
      /// input never gets this converter; it returns the value unchanged.
      /// </summary>
      public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
      {
        return value;
      }

      public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
      {
        var sourceText = _SourceTypeConverter.ConvertToInvariantString(context, value);
        // A null string from the source converter yields the destination type's default value.
        return (sourceText != null) ? _TargetTypeConverter.ConvertFromInvariantString(context, sourceText) : destinationType.GetDefaultValue();
      }
    }

    /// <summary>
    /// Used when source and target types are equal; every conversion returns the input unchanged.
    /// </summary>
    private class IdentityTypeConverter : TypeConverter
    {
      public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        return true;
      }

      public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        return true;
      }

      public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
      {
        return value;
      }

      public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
      {
        return value;
      }
    }

    private static readonly IdentityTypeConverter _IdentityTypeConverter = new IdentityTypeConverter();
    private static readonly SystemTypeValueConverter _Default = new SystemTypeValueConverter();

    /// <summary>
    /// A null input maps to the target type's default value. A non-null input picks a converter
    /// from its runtime type; a string is parsed with the target type's ConvertFrom.
    /// </summary>
    public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      if (value == null) return targetType.GetDefaultValue();
      var converter = GetTypeConverter(value.GetType(), targetType);
      // For string input the chosen converter belongs to the target type, so it must parse with
      // ConvertFrom. Otherwise the converter belongs to the source, or is two-step or identity,
      // and ConvertTo produces the target. A string-to-String call takes the identity path through
      // ConvertTo.
      return (value is String && targetType != typeof(String)) ? converter.ConvertFrom(null, culture, value) : converter.ConvertTo(null, culture, value, targetType);
    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      // Both directions use the same logic: here targetType is the source property's type, so the
      // runtime type of value and targetType decide the direction.
      return Convert(value, targetType, parameter, culture);
    }

    public static SystemTypeValueConverter Default
    {
      get { return _Default; }
    }

    private static TypeConverter GetTypeConverter(Type sourceType, Type targetType)
    {
      if (sourceType == null)
      {
        throw new ArgumentNullException("sourceType");
      }

      if (targetType == null)
      {
        throw new ArgumentNullException("targetType");
      }

      // This check must run before the String checks: equal types, including String to String, are
      // caught here because the single-type overload rejects String.
      if (sourceType == targetType)
      {
        return _IdentityTypeConverter;
      }

      if (sourceType == typeof(String))
      {
        return GetTypeConverter(targetType);
      }

      if (targetType == typeof(String))
      {
        return GetTypeConverter(sourceType);
      }

      return new TwoStepTypeConverter(GetTypeConverter(sourceType), GetTypeConverter(targetType));
    }

    private static TypeConverter GetTypeConverter(Type type)
    {
      // String is rejected because the two-type overload handles any String side by using the
      // other type's converter.
      if (type == typeof(String))
      {
        throw new ArgumentOutOfRangeException("type");
      }

      TypeConverterAttribute attribute;
      // A TypeConverterAttribute on the type takes precedence; otherwise
      // SystemTypeConverter.GetDefault supplies the converter.
      return type.TryGetCustomAttribute(out attribute) ? attribute.CreateTypeConverter() : SystemTypeConverter.GetDefault(type);
    }
  }
}
