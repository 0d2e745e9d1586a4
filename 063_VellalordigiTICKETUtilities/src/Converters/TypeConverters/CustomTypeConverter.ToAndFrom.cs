using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>Performs type conversion between <typeparamref name="TFrom"/> and <typeparamref name="TTo"/>.</summary>
    /// <typeparam name="TTo">The type this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert to.</typeparam>
    /// <typeparam name="TFrom">The type this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert from.</typeparam>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Description("Performs data conversion from a given type and into another type.")]
    [DesignerCategory("Code")]
    public abstract class CustomTypeConverter<TTo, TFrom> : TypeConverter
    {
        #region Fields

        private static readonly Type _TypeFrom = typeof (TFrom);
        private static readonly Type _TypeTo = typeof (TTo);

        /// <summary>The value of the result of <see cref="ExtensionMethods.CanBeNull(System.Type)">ExtensionMethods.CanBeNull(typeof(TFrom))</see>.</summary>
        protected static readonly bool FromCanBeNull = typeof (TFrom).CanBeNull();

        /// <summary>The value of the result of <see cref="ExtensionMethods.CanBeNull(System.Type)">ExtensionMethods.CanBeNull(typeof(TTo))</see>.</summary>
        protected static readonly bool ToCanBeNull = typeof (TTo).CanBeNull();

        #endregion

        #region Methods

        /// <summary>When overridden, converts a specified value into a <typeparamref name="TFrom"/>.</summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The conversion result.</param>
        /// <returns>Returns <see langword="true"/> if the conversion succeeded; otherwise returns <see langword="false"/>.</returns>
        public abstract bool TryConvertFrom(TTo value, out TFrom result);

        /// <summary>When overridden, converts a specified value into a <typeparamref name="TTo"/>.</summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The conversion result.</param>
        /// <returns>Returns <see langword="true"/> if the conversion succeeded; otherwise returns <see langword="false"/>.</returns>
        public abstract bool TryConvertTo(TFrom value, out TTo result);

        /// <summary>
        /// When the context can supply a live, non-null value, the check requires the type to be
        /// supported and tries a real conversion of that value; otherwise it falls back to a type-only check.
        /// </summary>
        private bool CanConvert(ITypeDescriptorContext context, Type type)
        {
            object contextValue;
            // A null context value falls back to the type check, so a null property value does not
            // make the converter report that it cannot convert.
            return context != null && context.TryGetValue(out contextValue) && contextValue != null ? CanConvertType(type) && CanConvertValue(context, contextValue) : CanConvertType(type);
        }

        /// <summary>Returns whether this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert a value of type <paramref name="sourceType"/> into a <typeparamref name="TFrom"/>.</summary>
        /// <param name="context">The context of the current conversion.</param>
        /// <param name="sourceType">The type value to convert.</param>
        /// <returns>Returns <see langword="true"/> if this <see cref="CustomTypeConverter{TTo,TFrom}"/> is capable of performing the operation; otherwise returns <see langword="false"/>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return CanConvert(context, sourceType);
        }

        /// <summary>Returns whether this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert a value of type <typeparamref name="TFrom"/> into a <paramref name="destinationType"/>.</summary>
        /// <param name="context">The context of the current conversion.</param>
        /// <param name="destinationType">The type to convert the value into.</param>
        /// <returns>Returns <see langword="true"/> if this <see cref="CustomTypeConverter{TTo,TFrom}"/> is capable of performing the operation; otherwise returns <see langword="false"/>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return CanConvert(context, destinationType);
        }

        /// <summary>Returns whether this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert to and from the specified type.</summary>
        /// <param name="type">The type to check for convert-ability with this <see cref="CustomTypeConverter{TTo,TFrom}"/>.</param>
        /// <returns>Returns <see langword="true"/> if this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert to and from the specified type; returns <see langword="false">otherwise</see>.</returns>
        protected virtual bool CanConvertType(Type type)
        {
            // The same test serves both directions: a type is accepted if it is assignable to
            // either TFrom or TTo.
            return IsValidFromType(type) || IsValidToType(type);
        }

        /// <summary>Returns whether this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert to and from the specified value.</summary>
        /// <param name="context">The context of the current conversion.</param>
        /// <param name="value">The value to check for convert-ability with this <see cref="CustomTypeConverter{TTo,TFrom}"/>.</param>
        /// <returns>Returns <see langword="true"/> if this <see cref="CustomTypeConverter{TTo,TFrom}"/> is able to convert to and from the specified value; returns <see langword="false">otherwise</see>.</returns>
        private bool CanConvertValue(ITypeDescriptorContext context, object value)
        {
            object result;
            // A null target type lets TryGetTarget treat the target as Both, so this only asks
            // whether the value converts in some direction.
            return TryConvert(context, value, null, out result);
        }

        private object Convert(ITypeDescriptorContext context, object value, Type destinationType)
        {
            object result;
            if (TryConvert(context, value, destinationType, out result)) return result;

            // The message includes the destination type only when one was given.
            var invalidOperationException = destinationType != null ? new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'", GetType().FriendlyName(), value, destinationType.FriendlyName())) : new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}'", GetType().FriendlyName(), value));

            throw invalidOperationException;
        }

        /// <summary>Converts the given value to the property's type.</summary>
        /// <param name="context">The <see cref="T:ITypeDescriptorContext"/> which provides additional information about the conversion.</param>
        /// <param name="culture">The <see cref="T:CultureInfo"/> which specifies the context of the conversion.</param>
        /// <param name="value">The value being converted.</param>
        /// <returns>Returns the converted <typeparam name="TTo">value</typeparam>.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // ConvertFrom always aims at TTo, whatever the source value's type.
            return Convert(context, value, _TypeTo);
        }

        /// <summary>Converts the given value from the property's type to <paramref name="destinationType" />.</summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext" /> which provides additional information about the conversion.</param>
        /// <param name="culture">The <see cref="CultureInfo" /> which specifies the context of the conversion.</param>
        /// <param name="value">The value being converted.</param>
        /// <param name="destinationType">The type value which <paramref name="value">value</paramref> will be converted into.</param>
        /// <returns>Returns the converted <paramref name="value">value</paramref> as <paramref name="destinationType">destinationType</paramref>.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return Convert(context, value, destinationType);
        }

        /// <summary>Returns whether the given <paramref name="value"/> is able to be processed by this <see cref="CustomTypeConverter{TTo,TFrom}"/>.</summary>
        /// <param name="context">The context of the current conversion.</param>
        /// <param name="value">The value to check.</param>
        /// <param name="targetType">The target type of the <paramref name="value"/> parameter.</param>
        /// <param name="result">The result of the conversion.</param>
        /// <returns>Returns <see langword="true"/> if the specified <paramref name="value"/> can be converted; otherwise returns <see langword="false"/>.</returns>
        public virtual bool TryConvert(ITypeDescriptorContext context, object value, Type targetType, out object result)
        {
            // TryGetConversionTarget decides the direction from both the value and the target
            // type, so the casts below always match the checked direction.
            Target target;
            if (TryGetConversionTarget(value, targetType, out target))
            {
                switch (target)
                {
                    case Target.To:
                        {
                            // When the value's type is assignable to both TTo and TFrom, this cast
                            // relies on TryGetTarget having picked the direction that fits.
                            var typedValue = (TFrom) value;

                            TTo typedResult;
                            if (TryConvertTo(typedValue, out typedResult))
                            {
                                result = typedResult;
                                return true;
                            }
                        }
                        break;

                    case Target.From:
                        {
                            var typedValue = (TTo) value;

                            TFrom typedResult;
                            if (TryConvertFrom(typedValue, out typedResult))
                            {
                                result = typedResult;
                                return true;
                            }
                        }
                        break;

                    // The value already fits the requested side, so it is returned unchanged with
                    // no converter call.
                    case Target.Both:
                        result = value;
                        return true;

                    default:
                        throw new InvalidOperationException();
                }
            }

            result = null;
            return false;
        }

        /// <summary>Returns whether the specified value is suitable to be converted as a <typeparamref name="TFrom"/>.</summary>
        /// <param name="value">The type to check.</param>
        /// <returns>Returns whether the specified value is suitable to be converted as a <typeparamref name="TFrom"/>.</returns>
        protected static bool IsValidFromType(Type value)
        {
            return _TypeFrom.IsAssignableFrom(value);
        }

        /// <summary>Returns whether the specified value is suitable to be converted as a <typeparamref name="TFrom"/>.</summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Returns whether the specified value is suitable to be converted as a <typeparamref name="TFrom"/>.</returns>
        protected static bool IsValidFromValue(object value)
        {
            return value == null ? FromCanBeNull : IsValidFromType(value.GetType());
        }

        /// <summary>Returns whether the specified value is suitable to be converted as a <typeparamref name="TTo"/>.</summary>
        /// <param name="value">The type to check.</param>
        /// <returns>Returns whether the specified value is suitable to be converted as a <typeparamref name="TTo"/>.</returns>
        protected static bool IsValidToType(Type value)
        {
            return _TypeTo.IsAssignableFrom(value);
        }

        /// <summary>Returns whether the specified value is suitable to be converted as a <typeparamref name="TTo"/>.</summary>
        /// <param name="value">The value to check.</param>
        /// <returns>Returns whether the specified value is suitable to be converted as a <typeparamref name="TTo"/>.</returns>
        protected static bool IsValidToValue(object value)
        {
            return value == null ? ToCanBeNull : IsValidToType(value.GetType());
        }

        private static bool TryGetConversionTarget(object value, Type resultType, out Target target)
        {
            Target valueTarget;
            Target resultTypeTarget;
            if (TryGetTarget(value, out valueTarget) && TryGetTarget(resultType, out resultTypeTarget))
            {
                // If the value and the target resolve to the same side, no conversion is needed.
                if (valueTarget == resultTypeTarget)
                {
                    target = Target.Both;
                    return true;
                }
                // Otherwise the direction is the opposite of the value's side: a TTo value goes to
                // TFrom, and a TFrom value goes to TTo.
                switch (valueTarget)
                {
                    case Target.To:
                        target = Target.From;
                        return true;

                    case Target.From:
                        target = Target.To;
                        return true;

                    // A value that fits both sides takes its direction from the target type.
                    case Target.Both:
                        switch (resultTypeTarget)
                        {
                            case Target.To:
                                target = Target.To;
                                return true;

                            case Target.From:
                                target = Target.From;
                                return true;

                            default:
                                throw new InvalidOperationException();
                        }

                    default:
                        throw new InvalidOperationException();
                }
            }
            // Target.To here is only a placeholder for the out value; the false return is what
            // callers act on.
            target = Target.To;
            return false;
        }

        /// <summary>Gets a <see cref="Target"/> which indicates which <see cref="CustomTypeConverter{TTo,TFrom}"/> types the specified <paramref name="value"/> can be converted to..</summary>
        /// <param name="value">The value to check.</param>
        /// <param name="target">The target of the <paramref name="value"/> parameter.</param>
        /// <returns>Returns <see langword="true"/> if the target was able to be determined; return <see langword="false">otherwise</see>.</returns>
        protected static bool TryGetTarget(object value, out Target target)
        {
            // A null value's side comes only from which types accept null. When both do, it is
            // Both; when neither does, the check fails.
            if (value == null)
            {
                if (FromCanBeNull)
                {
                    target = ToCanBeNull ? Target.Both : Target.From;
                    return true;
                }
                if (ToCanBeNull)
                {
                    target = Target.To;
                    return true;
                }
                target = Target.To;
                return false;
            }

            if (TryGetTarget(value.GetType(), out target)) return true;

            target = Target.To;
            return false;
        }

        /// <summary>Gets a <see cref="Target"/> which indicates which <see cref="CustomTypeConverter{TTo,TFrom}"/> types the specified <paramref name="value">type</paramref> can be converted to..</summary>
        /// <param name="value">The type to check.</param>
        /// <param name="target">The target of the <paramref name="value">type</paramref> parameter.</param>
        /// <returns>Returns <see langword="true"/> if the target was able to be determined; return <see langword="false">otherwise</see>.</returns>
        protected static bool TryGetTarget(Type value, out Target target)
        {
            // A null type means no target was requested, which is treated as accepting either
            // side.
            if (value == null)
            {
                target = Target.Both;
                return true;
            }

            if (IsValidFromType(value))
            {
                if (IsValidToType(value))
                {
                    // Two different types can both accept the value when one derives from the
                    // other, so the tie is broken by assignability.
                    if (_TypeTo == _TypeFrom)
                    {
                        target = Target.Both;
                    }
                    else
                    {
                        // Example: with TTo object and TFrom string, a string is assignable to
                        // both, and since object is assignable from string the target becomes
                        // From.
                        target = _TypeTo.IsAssignableFrom(_TypeFrom) ? Target.From : Target.To;
                    }
                    return true;
                }
                target = Target.From;
                return true;
            }

            if (IsValidToType(value))
            {
                target = Target.To;
                return true;
            }

            target = Target.To;
            return false;
        }

        #endregion

        #region Nested Types

        /// <summary>Indicates to which <see cref="Type"/> a value should be converted to.</summary>
        protected enum Target
        {
            /// <summary>The value indicates conversion to <see cref="TTo"/>.</summary>
            To,

            /// <summary>The value indicates conversion to <see cref="TFrom"/>.</summary>
            From,

            /// <summary>The value indicates conversion to <see cref="TTo"/> or <see cref="TFrom"/>.</summary>
            Both,
        }

        #endregion
    }
}
