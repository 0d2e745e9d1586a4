/*
 * Select-from-list converter that parses strings into the target type and formats values back
 * through an underlying TypeConverter. By default that is the one SystemTypeConverter.GetDefault
 * returns for the target type. Any exception from that converter is caught and turned into a
 * failure with a null result, leaving the base class to throw its conversion exception.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    internal class SelectFromListTypeConverter : SelectFromListTypeConverterBase
    {
        private TypeConverter _UnderlyingTypeConverter;

        public SelectFromListTypeConverter([NotNull] IInputElement input, [NotNull] Type targetType)
            : this(input, targetType, SystemTypeConverter.GetDefault(targetType))
        {
        }

        public SelectFromListTypeConverter([NotNull] IInputElement input, [NotNull] Type targetType, TypeConverter underlyingTypeConverter)
            : base(input, targetType)
        {
            // Not checked for null. If it is null, every call below throws inside its try block
            // and reports failure.
            _UnderlyingTypeConverter = underlyingTypeConverter;
        }

        protected override Boolean TryConvertStringToTarget(ITypeDescriptorContext context, CultureInfo culture, String value, out Object result)
        {
            Boolean success;
            try
            {
                result = _UnderlyingTypeConverter.ConvertFromString(context, culture, value);
                success = true;
            }
            catch
            {
                result = null;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Replaces the base version, so a target value is formatted by the underlying converter
        /// without the empty-value or list-membership checks.
        /// </summary>
        protected override Boolean TryConvertTargetToString(ITypeDescriptorContext context, CultureInfo culture, Object value, out String result)
        {
            Boolean success;
            try
            {
                result = _UnderlyingTypeConverter.ConvertToString(context, culture, value);
                success = true;
            }
            catch
            {
                result = null;
                success = false;
            }

            return success;
        }
    }
}
