/*
 * Base TypeConverter for inputs whose value must be picked from the items source of the
 * IInputElement context. ConvertFrom, and ConvertTo with the target type, run TryConvertToTarget,
 * while ConvertTo with String runs TryConvertToString. Each of these dispatches on the value:
 * null, an instance of the target type, a string, or anything else. The Try methods report failure
 * instead of throwing, and the public methods turn that failure into the standard TypeConverter
 * exception. Target-typed values pass only when empty or found in ListItems, while strings are
 * parsed by TryConvertStringToTarget, which a subclass supplies.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    internal abstract partial class SelectFromListTypeConverterBase : ContextfulTypeConverterBase<IInputElement>
    {
        private Boolean _CanBeNull;
        private Type _TargetType;
        private Object _TargetTypeDefaultValue;
        private Boolean _TargetTypeIsString;

        protected Boolean CanBeNull
        {
            get { return _CanBeNull; }
            private set { _CanBeNull = value; }
        }

        /// <summary>
        /// Read from the context on each access, so changes to its ItemsSource are seen. Callers
        /// check it for null.
        /// </summary>
        protected IEnumerable ListItems
        {
            get
            {
                return Context.ItemsSource;
            }
        }

        protected Type TargetType
        {
            get { return _TargetType; }
            private set { _TargetType = value; }
        }

        private Object TargetTypeDefaultValue
        {
            get { return _TargetTypeDefaultValue; }
            set { _TargetTypeDefaultValue = value; }
        }

        protected Boolean TargetTypeIsString
        {
            get { return _TargetTypeIsString; }
            private set { _TargetTypeIsString = value; }
        }

        /// <summary>
        /// The input is handed to the base, which keeps it as Context through a weak reference by
        /// default.
        /// </summary>
        protected SelectFromListTypeConverterBase([NotNull] IInputElement input, [NotNull] Type targetType)
            : base(input)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            TargetType = targetType;
            CanBeNull = targetType.CanBeNull();
            // This is the value that TargetIsNullOrEmpty treats as empty and that
            // TryConvertTargetToTarget returns for empty input. It is null when the type can hold
            // null.
            TargetTypeDefaultValue = CanBeNull ? null : targetType.GetDefaultValue();
            TargetTypeIsString = targetType == typeof (String);
        }

        #region TypeConverter

        /// <summary>
        /// Every source type is accepted here; whether a given value converts is only known in
        /// ConvertFrom, which throws on failure.
        /// </summary>
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            return true;
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            // Uses exact type equality, so base types or interfaces of TargetType are refused.
            return destinationType == typeof (String) ||
                   destinationType == TargetType;
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            Object result;
            if (!TryConvertToTarget(context, culture, value, out result))
            {
                throw GetConvertFromException(value);
            }

            return result;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            Object result;
            // Converting to the target type applies the same checks as ConvertFrom, so a value not
            // in the list throws.
            if (destinationType == TargetType)
            {
                // Should only really convert if value is valid input/result, but could also be null for 
                // reset value scenario.  Should really distinguish those but no practical way to do yet

                if (!TryConvertToTarget(context, culture, value, out result))
                {
                    throw GetConvertToException(value, destinationType);
                }
            }
            else if (destinationType == typeof (String))
            {
                String tempResult;
                if (!TryConvertToString(context, culture, value, out tempResult))
                {
                    throw GetConvertToException(value, destinationType);
                }
                result = tempResult;
            }
            else
            {
                // Any other destination throws, matching the refusal that CanConvertTo would give.
                throw GetConvertToException(value, destinationType);
            }

            return result;
        }

        #endregion

        #region protected

        /// <summary>
        /// True for an empty value or for one found in ListItems through GetContains. A null
        /// ListItems leaves only empty values valid.
        /// </summary>
        protected virtual Boolean IsTargetValid(Object value)
        {
            return TargetIsNullOrEmpty(value) ||
                   (ListItems != null && ListItems.GetContains(value));
        }

        protected virtual Boolean ListContainsTarget(Object value)
        {
            return (ListItems != null && ListItems.GetContains(value));
        }

        /// <summary>
        /// Example: for a String target, both null (its default) and "" count as empty. For other
        /// types, only a value equal to TargetTypeDefaultValue does.
        /// </summary>
        protected virtual Boolean TargetIsNullOrEmpty(Object value)
        {
            return Equals(value, TargetTypeDefaultValue) ||
                (TargetTypeIsString && Equals(value, String.Empty));
        }

        /// <summary>
        /// A non-empty string must parse through TryConvertStringToTarget. When the parsed object
        /// is an IParameter, its Key becomes the string; otherwise the input string is kept. Null
        /// or empty input gives a null string with success.
        /// </summary>
        protected virtual Boolean TryConvertStringToString(ITypeDescriptorContext context, CultureInfo culture, String value, out String result)
        {
            Boolean success;
            if (String.IsNullOrEmpty(value))
            {
                result = null;
                success = true;
            }
            else
            {
                Object targetResult;
                success = TryConvertStringToTarget(context, culture, value, out targetResult);
                if (success && targetResult is IParameter)
                {
                    IParameter param = targetResult as IParameter;
                    result = param.Key;
                }
                else
                {
                    result = value;
                }
            }

            return success;
        }

        /// <summary>
        /// Only values in ListItems are formatted, using ToString. A valid instance of the type
        /// that is not listed fails, and an empty value gives null.
        /// </summary>
        protected virtual Boolean TryConvertTargetToString(ITypeDescriptorContext context, CultureInfo culture, Object value, out String result)
        {
            Boolean success;
            if (TargetIsNullOrEmpty(value))
            {
                result = null;
                success = true;
            }
            else if (ListContainsTarget(value))
            {
                result = value.ToString();
                success = true;
            }
            else
            {
                result = null;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Any empty value, including "" for a String target, is normalized to
        /// TargetTypeDefaultValue. Listed values pass through unchanged.
        /// </summary>
        protected virtual Boolean TryConvertTargetToTarget(ITypeDescriptorContext context, CultureInfo culture, Object value, out Object result)
        {
            Boolean success;
            if (TargetIsNullOrEmpty(value))
            {
                result = TargetTypeDefaultValue;
                success = true;
            }
            else if (ListContainsTarget(value))
            {
                result = value;
                success = true;
            }
            else
            {
                result = null;
                success = false;
            }

            return success;
        }

        private Boolean TryConvertToString(ITypeDescriptorContext context, CultureInfo culture, Object value, out String result)
        {
            result = null;

            Boolean success;
            // Null converts to a null string for any target type. This differs from
            // TryConvertToTarget, where null succeeds only if the type can hold null.
            if (value == null)
            {
                success = true;
            }
            else if (TargetType.IsInstanceOfType(value))
            {
                success = TryConvertTargetToString(context, culture, value, out result);
            }
            else
            {
                String stringValue = value as String;
                if (stringValue != null)
                {
                    success = TryConvertStringToString(context, culture, stringValue, out result);
                }
                else
                {
                    success = TryConvertUnknownToString(context, culture, value, out result);
                }
            }

            return success;
        }

        private Boolean TryConvertToTarget(ITypeDescriptorContext context, CultureInfo culture, Object value, out Object result)
        {
            Boolean success;
            if (value == null)
            {
                result = null;
                // Null is a valid result only for types that can hold null; for a non-nullable
                // type, converting null fails.
                success = CanBeNull;
            }
            else if (TargetType.IsInstanceOfType(value))
            {
                success = TryConvertTargetToTarget(context, culture, value, out result);
            }
            else
            {
                String stringValue = value as String;
                if (stringValue != null)
                {
                    success = TryConvertStringToTarget(context, culture, stringValue, out result);
                }
                else
                {
                    success = TryConvertUnknownToTarget(context, culture, value, out result);
                }
            }

            return success;
        }

        /// <summary>
        /// Returns value.ToString() as the string, but succeeds only if that text also parses to
        /// the target type. The parsed object is discarded, so an IParameter's Key is not used
        /// here.
        /// </summary>
        protected virtual Boolean TryConvertUnknownToString(ITypeDescriptorContext context, CultureInfo culture, [NotNull] Object value, out String result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var resultResult = value.ToString();
            result = resultResult;
            Object targetResult;
            return TryConvertStringToTarget(context, culture, resultResult, out targetResult);
        }

        protected virtual Boolean TryConvertUnknownToTarget(ITypeDescriptorContext context, CultureInfo culture, [NotNull] Object value, out Object result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            result = null;
            String sresult;

 
            // The value is formatted with ToString, then that text is parsed again. result stays
            // null when the first step fails.
            return TryConvertUnknownToString(context, culture, value, out sresult) &&
                TryConvertStringToTarget(context, culture, sresult, out result);
        }


        #endregion
    }
}
