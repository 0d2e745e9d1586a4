using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
  /// <summary>
  /// A base class for custom type converters
  /// </summary>
  [PublicAPI]
  public abstract class CustomTypeConverter : TypeConverter, ISafeTypeConverter
  {
    /// <summary>
    /// Gets the type this converter can convert to.
    /// </summary>
    /// <value>The type this converter can convert to.</value>
    protected abstract Type DestinationType { get; }

    /// <summary>
    /// Tries to convert to the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="destinationType">Type of the destination.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public abstract bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result);

    /// <summary>
    /// Tries to convert from the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public abstract bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out string result);

    /// <summary>
    /// Gets a value indicating whether this converter can convert an object from given value from a given context and type.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="type">The type to convert from or two.</param>
    /// <param name="hint">A value hinting which direction to convert.</param>
    /// <returns><c>true</c> if the conversion is possible, otherwise <c>false</c></returns>
    protected virtual bool CanConvert(ITypeDescriptorContext context, Type type, DirectionHint hint)
    {
      var canConvert = false;
      object value;
      string resultAsString;
      if (type == typeof (string))
      {
        // A non-null context value is actually formatted to decide; one that is not a
        // DestinationType gives false. No context, or no or null context value, counts as
        // convertible. Both probes pass a null culture.
        if (context != null && context.TryGetValue(out value) && value != null)
        {
          canConvert = DestinationType.IsAssignableFromInstance(value) && TryConvertFrom(context, null, value, out resultAsString);
        }
        else canConvert = true;
      }
      else if (DestinationType.IsAssignableFrom(type))
      {
        // With a context value, trying the conversion decides the answer. For null the answer
        // depends on DestinationType.CanBeNull, a string is parsed, and any other non-null value
        // gives false. Without a context value the type check alone decides.
        if (context != null && context.TryGetValue(out value))
        {
          if (value == null)
            canConvert = DestinationType.CanBeNull();
          else if ((resultAsString = value as string) != null)
          {
            object actualResult;
            canConvert = TryConvertTo(context, null, resultAsString, type, out actualResult);
          }
        }
        else canConvert = true;
      }
      // Types that are neither string nor assignable to DestinationType are never convertible.
      return canConvert;
    }

    /// <summary>
    /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
    /// <param name="sourceType">A <see cref="T:System.Type" /> that represents the type you want to convert from.</param>
    /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="sourceType"/> is null.</exception>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (sourceType == null)
        throw new ArgumentNullException("sourceType");
      return CanConvert(context, sourceType, DirectionHint.From);
    }

    /// <summary>
    /// Returns whether this converter can convert the object to the specified type, using the specified context.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
    /// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type you want to convert to.</param>
    /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="destinationType"/> is null.</exception>
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      if (destinationType == null)
        throw new ArgumentNullException("destinationType");
      return CanConvert(context, destinationType, DirectionHint.To);
    }

    /// <summary>
    /// Converts the given object to the type of this converter, using the specified context and culture information.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
    /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.</param>
    /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
    /// <returns>
    /// An <see cref="T:System.Object" /> that represents the converted value.
    /// </returns>
    /// <exception cref="ArgumentException">
    ///   The conversion cannot be performed.
    /// </exception>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      object result;
      // ConvertFrom has no destination type, so one is inferred from the value's runtime type.
      if (!TryConvert(context, culture, value, DirectionHint.From, out result))
        throw GetConvertFromException(value);
      return result;
    }

    /// <summary>
    /// Converts the given value object to the specified type, using the specified context and culture information.
    /// </summary>
    /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
    /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo" />. If <c>null</c> is passed, the current culture is assumed.</param>
    /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
    /// <param name="destinationType">The <see cref="T:System.Type" /> to convert the <see cref="T:System.Object" /> to.</param>
    /// <returns>
    /// An <see cref="T:System.Object" /> that represents the converted value.
    /// </returns>
    /// <exception cref="ArgumentNullException">The <paramref name="destinationType" /> parameter is null.</exception>
    /// <exception cref="ArgumentException">The conversion cannot be performed.</exception>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      object result;
      // ConvertTo passes the caller's destinationType through instead of inferring one. A null
      // destinationType throws ArgumentNullException from the inner TryConvert.
      if (!TryConvert(context, culture, value, destinationType, DirectionHint.To, out result))
        throw GetConvertToException(value, destinationType);
      return result;
    }

    private bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, object value, DirectionHint hint, out object result)
    {
      var couldConvert = false;
      result = null;
      if (value == null)
      {
        // A null value is first offered to DestinationType when that type can hold null. Unless
        // DestinationType is string itself, it is then offered to string as a fallback.
        couldConvert = (DestinationType.CanBeNull() && TryConvert(context, culture, null, DestinationType, hint, out result)) || (DestinationType != typeof(string) && TryConvert(context, culture, null, typeof(string), hint, out result));
      }
      else
      {
        Type destinationType;
        if (TryGetDestinationType(value.GetType(), out destinationType) && TryConvert(context, culture, value, destinationType, hint, out result))
        {
          couldConvert = true;
        }
      }
      return couldConvert;
    }

    private bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, object value, [NotNull] Type destinationType, DirectionHint hint, out object result)
    {
      // Public ConvertTo reaches here with the caller's type unchecked, so this is the null guard
      // for it.
      if (destinationType == null)
        throw new ArgumentNullException("destinationType");
      result = null;
      bool couldConvert;
      if (destinationType == typeof(string))
      {
        // Non-string values reach string only by formatting, and only when they are instances of
        // DestinationType.
        if (typeof(string).IsAssignableFromInstance(value))
        {
          if (DestinationType == typeof(string))
          {
            // When the converter's own type is string, a string source fits both directions, so
            // the hint picks which is tried first. To formats before parsing; From parses before
            // formatting. The second runs only if the first fails.
            switch (hint)
            {
              case DirectionHint.To:
                couldConvert = TryConvertFromWrapper(context, culture, value, out result) || TryConvertTo(context, culture, (string)value, destinationType, out result);
                break;
              case DirectionHint.From:
                couldConvert = TryConvertTo(context, culture, (string)value, destinationType, out result) || TryConvertFromWrapper(context, culture, value, out result);
                break;
              default:
                throw new ArgumentOutOfRangeException("hint");
            }
          }
          else
          {
            // A string asked for as string is returned unchanged, without calling any conversion,
            // when DestinationType is not string.
            result = value;
            couldConvert = true;
          }
        }
        else couldConvert = DestinationType.IsAssignableFromInstance(value) && TryConvertFromWrapper(context, culture, value, out result);
      }
      else
      {
        if (typeof(string).IsAssignableFromInstance(value))
        {
          // Only strings can be parsed, and destinationType must be DestinationType or a type
          // derived from it. Every other pairing fails.
          couldConvert = DestinationType.IsAssignableFrom(destinationType) && TryConvertTo(context, culture, (string)value, destinationType, out result);
        }
        else couldConvert = false;
      }
      return couldConvert;
    }

    /// <summary>
    /// Tries to convert to the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="destinationType">Type of the destination.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public virtual bool TryConvertTo(string value, Type destinationType, out object result)
    {
      // Uses InvariantCulture and no context, whatever the current culture is.
      return TryConvertTo(null, CultureInfo.InvariantCulture, value, destinationType, out result);
    }

    /// <summary>
    /// Tries to convert from the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public virtual bool TryConvertFrom(object value, out string result)
    {
      return TryConvertFrom(null, CultureInfo.InvariantCulture, value, out result);
    }

    private bool TryConvertFromWrapper(ITypeDescriptorContext context, CultureInfo culture, object value, out object result)
    {
      var couldConvert = false;
      result = null;
      string actualResult;
      // Adapts the string out-parameter to object; result stays null on failure.
      if (TryConvertFrom(context, culture, value, out actualResult))
      {
        result = actualResult;
        couldConvert = true;
      }
      return couldConvert;
    }

    private bool TryGetDestinationType(Type sourceType, out Type result)
    {
      // The direction is inferred from the source type. A string is parsed to DestinationType, an
      // instance of DestinationType is formatted to string, and anything else has no target. When
      // DestinationType is string, a string source maps to string.
      if (sourceType == typeof(string))
        result = DestinationType;
      else if (DestinationType.IsAssignableFrom(sourceType))
        result = typeof(string);
      else result = null;
      return result != null;
    }

    /// <summary>
    /// Defines a hint which direction to convert from.
    /// </summary>
    protected enum DirectionHint
    {
      /// <summary>
      /// Convert to the converter types
      /// </summary>
      To,
      /// <summary>
      /// Convert from the converter types
      /// </summary>
      From
    }
  }

  /// <summary>
  /// A base class for custom type converters, restricted to converting from string
  /// </summary>
  /// <typeparam name="TTo">The supported output type.</typeparam>
  [PublicAPI]
  public abstract class CustomTypeConverter<TTo> : CustomTypeConverter, ISafeTypeConverter<TTo>
  {
    /// <summary>
    /// Tries to convert from the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public abstract bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TTo value, out string result);

    /// <summary>
    /// Tries to convert to the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise the default value</param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public abstract bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TTo result);

    /// <summary>
    /// Gets the type this converter can convert to.
    /// </summary>
    /// <value>The type this converter can convert to.</value>
    protected sealed override Type DestinationType { get { return typeof(TTo); } }

    /// <summary>
    /// Tries to convert from the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out string result)
    {
      // The cast requires a TTo, or null when TTo can hold null. Any other value throws
      // InvalidCastException instead of returning false. Null throws NullReferenceException for a
      // non-nullable value-type TTo.
      return TryConvertFrom(context, culture, (TTo)value, out result);
    }

    /// <summary>
    /// Tries to convert to the specified value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="value">The value.</param>
    /// <param name="destinationType">Type of the destination.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result)
    {
      TTo actualResult;
      // destinationType must be TTo or derived from it. A failed conversion yields null, not
      // default(TTo).
      if (typeof(TTo).IsAssignableFrom(destinationType) && TryConvertTo(context, culture, value, out actualResult))
      {
        result = actualResult;
        return true;
      }
      result = null;
      return false;
    }

    /// <summary>
    /// Tries to convert from the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public virtual bool TryConvertFrom(TTo value, out string result)
    {
      return TryConvertFrom(null, CultureInfo.InvariantCulture, value, out result);
    }

    /// <summary>
    /// Tries to convert to the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="result">The converted value, if <c>true</c> is returned, otherwise <c>null</c></param>
    /// <returns><c>true</c> if the value was converted, otherwise <c>false</c></returns>
    public virtual bool TryConvertTo(string value, out TTo result)
    {
      return TryConvertTo(null, CultureInfo.InvariantCulture, value, out result);
    }
  }
}
