/*
 * Adapts TypeConverter to typed try-conversion methods in two shapes. CustomTypeConverter<TTo,
 * TFrom> converts between two types. It classifies both the value and the requested type as TTo,
 * TFrom or both, then either returns the value unchanged, calls TryConvertTo (TFrom to TTo) or
 * calls TryConvertFrom (TTo to TFrom). The non-generic CustomTypeConverter always pairs string
 * with DestinationType: a string is parsed and a DestinationType instance is formatted, while its
 * direction hint only orders the attempts when DestinationType is itself string.
 * CustomTypeConverter<TTo> fixes DestinationType to TTo and narrows both calls to typed
 * signatures, and in every shape the Convert methods throw where the Try methods return false.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
    public abstract class CustomTypeConverter<TTo, TFrom> : TypeConverter
    {
        /// <summary>
        /// These are computed once per closed generic type, as are the nullability flags below,
        /// which decide how a null value is classified.
        /// </summary>
        private static readonly Type _TypeFrom = typeof(TFrom);
        private static readonly Type _TypeTo = typeof(TTo);

        protected static readonly bool FromCanBeNull = _TypeFrom.CanBeNull();
        protected static readonly bool ToCanBeNull = _TypeTo.CanBeNull();

        public abstract bool TryConvertFrom(TTo value, out TFrom result);

        public abstract bool TryConvertTo(TFrom value, out TTo result);

        /// <summary>
        /// With a value in the context, the type must be supported and the answer comes from
        /// actually trying the conversion; otherwise only the type is checked.
        /// </summary>
        private bool CanConvert(ITypeDescriptorContext context, Type type)
        {
            bool bResult;
            if (context != null && context.TryGetValue(out var value) && value != null)
            {
                bResult = CanConvertType(type) && CanConvertValue(context, value);
            }
            else
            {
                bResult = CanConvertType(type);
            }
            return bResult;
        }

        /// <summary>
        /// CanConvertFrom and CanConvertTo share one check, so either answers true for a type
        /// matching TTo or TFrom regardless of direction.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return CanConvert(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return CanConvert(context, destinationType);
        }

        /// <summary>
        /// True when the type is TFrom, TTo or derived from either.
        /// </summary>
        protected virtual bool CanConvertType(Type type)
        {
            return IsValidFromType(type) || IsValidToType(type);
        }

        private bool CanConvertValue(ITypeDescriptorContext context, object value)
        {
            // A null target type makes TryGetTarget(Type) report Both, so the trial converts the
            // value to whichever side it does not already belong to.
            return TryConvert(context, value, null, out _);
        }

        /// <summary>
        /// Shared by ConvertFrom and ConvertTo, which both ignore the culture; the message names
        /// the destination only when one was given.
        /// </summary>
        private object Convert(ITypeDescriptorContext context, object value, Type destinationType)
        {
            if (TryConvert(context, value, destinationType, out var result))
            {
                return result;
            }

            throw destinationType == null
                ? new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}'", GetType().FriendlyName(), value))
                : new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'", GetType().FriendlyName(), value, destinationType.FriendlyName()));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Converts toward TTo: a TFrom value goes through TryConvertTo, while a value that is
            // already a TTo is returned as is.
            return Convert(context, value, _TypeTo);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return Convert(context, value, destinationType);
        }


        /// <summary>
        /// Says which generic parameter a value or type matches, and, once resolved by
        /// TryGetConversionTarget, which conversion to run: To calls TryConvertTo, From calls
        /// TryConvertFrom and Both returns the value unchanged.
        /// </summary>
        protected enum Target
        {
            To,
            From,
            Both
        }


        /// <summary>
        /// Turns the sides of the value and of the requested type into an action. The same side on
        /// both means no conversion. Otherwise the value's side decides, flipped: a TFrom value is
        /// converted To and a TTo value From. A value fitting both sides follows the requested type
        /// instead, and if either classification fails the result is false.
        /// </summary>
        private static bool TryGetConversionTarget(object value, Type resultType, out Target target)
        {
            bool bResult;
            if (TryGetTarget(value, out var valueType) && TryGetTarget(resultType, out var resultValueType))
            {
                if (valueType == resultValueType)
                {
                    target = Target.Both;
                    bResult = true;
                }
                else
                {
                    switch (valueType)
                    {
                        case Target.To:

                            target = Target.From;
                            bResult = true;
                            break;
                        case Target.From:

                            target = Target.To;
                            bResult = true;
                            break;
                        case Target.Both:
                            switch (resultValueType)
                            {
                                case Target.To:

                                    target = Target.To;
                                    bResult = true;
                                    break;
                                case Target.From:

                                    target = Target.From;
                                    bResult = true;
                                    break;
                                default:
                                    throw new InvalidOperationException();
                            }
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                target = Target.To;
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// A null value is classified by which parameters can hold null: both gives Both, only
        /// TFrom gives From, only TTo gives To, and neither fails. A non-null value is classified
        /// by its runtime type.
        /// </summary>
        protected static bool TryGetTarget(object value, out Target target)
        {
            bool bResult;
            if (value == null)
            {
                if (FromCanBeNull)
                {
                    target = ToCanBeNull ? Target.Both : Target.From;
                    bResult = true;
                }
                else if (ToCanBeNull)
                {
                    target = Target.To;
                    bResult = true;
                }
                else
                {
                    target = Target.To;
                    bResult = false;
                }
            }
            else
            {
                if (TryGetTarget(value.GetType(), out target))
                {
                    bResult = true;
                }
                else
                {
                    target = Target.To;
                    bResult = false;
                }
            }

            return bResult;
        }

        /// <summary>
        /// A null type means no requested type and matches Both. A type fitting both parameters
        /// counts as the narrower one when TTo is assignable from TFrom: for TTo object and TFrom
        /// XmlReader, an XmlReader counts as From, while object itself counts only as To. When TTo
        /// is not assignable from TFrom, such a type counts as To.
        /// </summary>
        protected static bool TryGetTarget(Type value, out Target target)
        {
            bool bResult;
            if (value == null)
            {
                target = Target.Both;
                bResult = true;
            }
            else
            {
                if (IsValidFromType(value))
                {
                    if (IsValidToType(value))
                    {
                        if (_TypeTo == _TypeFrom)
                        {
                            target = Target.Both;
                        }
                        else
                        {
                            target = _TypeTo.IsAssignableFrom(_TypeFrom) ? Target.From : Target.To;
                        }

                        bResult = true;
                    }
                    else
                    {
                        target = Target.From;
                        bResult = true;
                    }
                }
                else if (IsValidToType(value))
                {
                    target = Target.To;
                    bResult = true;
                }
                else
                {
                    target = Target.To;
                    bResult = false;
                }
            }


            return bResult;
        }

        protected static bool IsValidFromType(Type value)
        {
            return _TypeFrom.IsAssignableFrom(value);
        }

        /// <summary>
        /// A null value is valid only if TFrom can hold null; otherwise the runtime type decides.
        /// </summary>
        protected static bool IsValidFromValue(object value)
        {
            return value == null ? FromCanBeNull : IsValidFromType(value.GetType());
        }

        protected static bool IsValidToType(Type value)
        {
            return _TypeTo.IsAssignableFrom(value);
        }

        /// <summary>
        /// Same rule as above, applied to TTo.
        /// </summary>
        protected static bool IsValidToValue(object value)
        {
            return value == null ? ToCanBeNull : IsValidToType(value.GetType());
        }

        /// <summary>
        /// Worked through for TTo object and TFrom XmlReader converting a reader to object: the
        /// reader is From and object is To, so TryConvertTo runs. The casts rely on that
        /// classification, and Both returns the value itself, including null.
        /// </summary>
        public virtual bool TryConvert(ITypeDescriptorContext context, object value, Type targetType, out object result)
        {
            bool bResult;
            if (!TryGetConversionTarget(value, targetType, out var target))
            {
                result = null;
                bResult = false;
            }
            else
            {
                switch (target)
                {
                    case Target.To:
                        var from = (TFrom)value;
                        if (TryConvertTo(from, out var to))
                        {
                            result = to;
                            bResult = true;
                        }
                        else
                        {
                            result = null;
                            bResult = false;
                        }
                        break;
                    case Target.From:
                        to = (TTo)value;
                        if (TryConvertFrom(to, out from))
                        {
                            result = from;
                            bResult = true;
                        }
                        else
                        {
                            result = null;
                            bResult = false;
                        }
                        break;
                    case Target.Both:
                        result = value;
                        bResult = true;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            return bResult;
        }
    }

    /// <summary>
    /// A string-based converter: one side is always string and the other is DestinationType, and
    /// subclasses supply the two string conversions.
    /// </summary>
    public abstract class CustomTypeConverter : TypeConverter, ISafeTypeConverter
    {
        /// <summary>
        /// Only orders the parse and format attempts when DestinationType is string; otherwise the
        /// value's type decides the direction.
        /// </summary>
        protected enum DirectionHint
        {
            To,
            From
        }

        protected abstract Type DestinationType { get; }

        public abstract bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result);

        public abstract bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out string result);

        /// <summary>
        /// When the type asked about is string and the context holds a value, that value must fit
        /// DestinationType and format successfully; with no context value the answer is true. When
        /// it is DestinationType or a subtype, a null context value needs a nullable
        /// DestinationType, a string value must parse into that type and any other value gives
        /// false; with no context value the answer is true. Any other type gives false.
        /// </summary>
        protected virtual bool CanConvert(ITypeDescriptorContext context, Type type, DirectionHint hint)
        {
            bool bResult = false;

            if (type == typeof(string))
            {
                if (context != null && context.TryGetValue(out var value) && value != null)
                {
                    bResult = DestinationType.IsAssignableFromInstance(value) && TryConvertFrom(context, null, value, out _);
                }
                else
                {
                    bResult = true;
                }
            }
            else
            {
                if (DestinationType.IsAssignableFrom(type))
                {
                    if (context != null && context.TryGetValue(out var value))
                    {
                        if (value == null)
                        {
                            bResult = DestinationType.CanBeNull();
                        }
                        else if (value is string sValue)
                        {
                            bResult = TryConvertTo(context, null, sValue, type, out _);
                        }
                    }
                    else
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException(nameof(sourceType));
            }

            return CanConvert(context, sourceType, DirectionHint.From);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException(nameof(destinationType));
            }
            return CanConvert(context, destinationType, DirectionHint.To);
        }

        /// <summary>
        /// The direction comes from the value: a string is parsed to DestinationType and a
        /// DestinationType instance is formatted. A failure raises the base TypeConverter
        /// exception.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!TryConvert(context, culture, value, DirectionHint.From, out var result))
            {
                throw GetConvertFromException(value);
            }

            return result;
        }

        /// <summary>
        /// Converts into the requested type: string means formatting or passing a string through,
        /// while DestinationType or a subtype means parsing a string value.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!TryConvert(context, culture, value, destinationType, DirectionHint.To, out var result))
            {
                throw GetConvertToException(value, destinationType);
            }

            return result;
        }

        /// <summary>
        /// A null value first tries DestinationType when it can hold null, then string when
        /// DestinationType is not string. A non-null value picks its target through
        /// TryGetDestinationType; with BinaryHexTypeConverter, "0xAB" becomes { 0xAB } and { 0xAB }
        /// becomes "ab".
        /// </summary>
        private bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, object value, DirectionHint hint, out object result)
        {
            bool bResult = false;
            result = null;

            if (value == null)
            {
                bResult = ((DestinationType.CanBeNull()) && (TryConvert(context, culture, null, DestinationType, hint, out result))) || (DestinationType != typeof(string)) && (TryConvert(context, culture, null, typeof(string), hint, out result));
            }
            else
            {
                if (TryGetDestinationType(value.GetType(), out var destType) && TryConvert(context, culture, value, destType, hint, out result))
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Core dispatch on the target type. Toward string, a string value passes through unchanged
        /// unless DestinationType is string; in that case the hint decides whether formatting or
        /// parsing is tried first, falling back to the other. A non-string value must fit
        /// DestinationType and is formatted. Toward any other type, only a string value is parsed,
        /// and only into DestinationType or a subtype.
        /// </summary>
        private bool TryConvert(ITypeDescriptorContext context, CultureInfo culture, object value, [NotNull] Type destinationType, DirectionHint hint, out object result)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException(nameof(destinationType));
            }

            result = null;
            bool bResult;
            if (destinationType == typeof(string))
            {
                if (typeof(string).IsAssignableFromInstance(value))
                {
                    if (DestinationType == typeof(string))
                    {
                        switch (hint)
                        {
                            case DirectionHint.To:
                                bResult = TryConvertFromWrapper(context, culture, value, out result) || TryConvertTo(context, culture, (string)value, destinationType, out result);
                                break;
                            case DirectionHint.From:
                                bResult = TryConvertTo(context, culture, (string)value, destinationType, out result) || TryConvertFromWrapper(context, culture, value, out result);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(hint));
                        }
                    }
                    else
                    {
                        result = value;
                        bResult = true;
                    }
                }
                else
                {
                    bResult = DestinationType.IsAssignableFromInstance(value) && TryConvertFromWrapper(context, culture, value, out result);
                }
            }
            else
            {
                if (typeof(string).IsAssignableFromInstance(value))
                {
                    bResult = (DestinationType.IsAssignableFrom(destinationType)) && (TryConvertTo(context, culture, (string)value, destinationType, out result));
                }
                else
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Convenience form with no context and the invariant culture.
        /// </summary>
        public virtual bool TryConvertTo(string value, Type destinationType, out object result)
        {
            return TryConvertTo(null, CultureInfo.InvariantCulture, value, destinationType, out result);
        }

        /// <summary>
        /// Same defaults as above, used for formatting.
        /// </summary>
        public virtual bool TryConvertFrom(object value, out string result)
        {
            return TryConvertFrom(null, CultureInfo.InvariantCulture, value, out result);
        }

        /// <summary>
        /// Adapts the string out-parameter to object so it fits the dispatch; the result stays null
        /// on failure.
        /// </summary>
        private bool TryConvertFromWrapper(ITypeDescriptorContext context, CultureInfo culture, object value, out object result)
        {
            bool bResult = false;
            result = null;

            if (TryConvertFrom(context, culture, value, out var result2))
            {
                result = result2;
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// A string source targets DestinationType, a DestinationType instance targets string, and
        /// any other type has no target.
        /// </summary>
        private bool TryGetDestinationType(Type sourceType, out Type result)
        {
            if (sourceType == typeof(string))
            {
                result = DestinationType;
            }
            else
            {
                result = (DestinationType.IsAssignableFrom(sourceType) ? typeof(string) : null);
            }

            return result != null;
        }
    }

    /// <summary>
    /// Fixes DestinationType to TTo and narrows the string conversions to typed abstract methods,
    /// which BinaryHexTypeConverter implements for byte[].
    /// </summary>
    public abstract class CustomTypeConverter<TTo> : CustomTypeConverter, ISafeTypeConverter<TTo>
    {
        protected sealed override Type DestinationType => typeof(TTo);

        /// <summary>
        /// The cast needs value to be a TTo, or null for a TTo that can hold null; any other object
        /// throws instead of returning false.
        /// </summary>
        public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out string result)
        {
            return TryConvertFrom(context, culture, (TTo)value, out result);
        }

        /// <summary>
        /// Parses only when destinationType is TTo or a type assignable to it, then returns the
        /// parsed TTo boxed as object.
        /// </summary>
        public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result)
        {
            bool bResult;
            if ((typeof(TTo).IsAssignableFrom(destinationType)) && TryConvertTo(context, culture, value, out var to))
            {
                result = to;
                bResult = true;
            }
            else
            {
                result = null;
                bResult = false;
            }

            return bResult;
        }

        public abstract bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TTo value, out string result);

        /// <summary>
        /// Typed convenience forms with no context and the invariant culture.
        /// </summary>
        public virtual bool TryConvertFrom(TTo value, out string result)
        {
            return TryConvertFrom(null, CultureInfo.InvariantCulture, value, out result);
        }

       
        public abstract bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TTo result);


        public virtual bool TryConvertTo(string value, out TTo result)
        {
            return TryConvertTo(null, CultureInfo.InvariantCulture, value, out result);
        }
    }
}
