/*
 * Wraps a raw value held by a subclass so callers read and write it through an optional value
 * converter. Reading Value passes RawValue to Convert with RawValueType as the target type.
 * Writing passes the new value to ConvertBack with that same type and stores the result in
 * RawValue. With no converter, both directions pass the value through unchanged.
 */
using System;
using System.Globalization;
using Vellalor.Activity.belsaTro.System.Windows.Data;

namespace Vellalor.Activity.belsaTro.Utilities.Binding
{
    
    public abstract class ConvertibleValue : IConvertibleValue
    {

        #region Ctors

        protected ConvertibleValue()
        {
            // Captures the current culture object at construction. Later changes to the thread
            // culture don't reach an existing instance unless Culture is reassigned.
            Culture = CultureInfo.CurrentCulture;
        }

        #endregion

        #region IConvertibleValue Members

        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public CultureInfo Culture { get; set; }

        public object Value
        {
            get { return GetConvertedValue(RawValue, RawValueType, Converter, ConverterParameter, Culture); }
            set { RawValue = GetRawValue(value, RawValueType, Converter, ConverterParameter, Culture); }
        }

        #endregion



        private static object GetConvertedValue(object rawValue, Type convertedType, IValueConverter converter, object converterParameter, CultureInfo culture)
        {
            return converter != null ? converter.Convert(rawValue, convertedType, converterParameter, culture) : rawValue;
        }

        private static object GetRawValue(object convertedValue, Type rawType, IValueConverter converter, object converterParameter, CultureInfo culture)
        {
            return converter != null ? converter.ConvertBack(convertedValue, rawType, converterParameter, culture) : convertedValue;
        }

        #region Abstract Members

        protected abstract object RawValue { get; set; }
        
        /// <summary>
        /// Passed as the target type to both Convert and ConvertBack.
        /// </summary>
        protected abstract Type RawValueType { get; }

        #endregion
    }
}
