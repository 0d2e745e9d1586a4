namespace Vellalor.digiTICKET.Utilities.Binding
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Provides an abstract base implementation of an <see cref="IConvertibleValue"/> that handles
    /// value conversion using a specified converter, parameter, and culture. The base class does not
    /// provide the actual storage mechanism. Instead, it relies on virtual properties to get and set
    /// the raw value and to evaluate its runtime type.
    /// </summary>
    public abstract class ConvertibleValue : IConvertibleValue
    {
        #region Constructors (1)

        protected ConvertibleValue()
        {
            // Conversion defaults to the culture of the thread that constructed the object, not
            // the culture at the time of conversion.
            this.Culture = CultureInfo.CurrentCulture;
        }

        #endregion

        #region Properties (5)

        public CultureInfo Culture
        {
            get { return this._Culture; }
            set { this._Culture = value; }
        }

        public Object ConverterParameter
        {
            get { return this._ConverterParameter; }
            set { this._ConverterParameter = value; }
        }

        public IValueConverter Converter
        {
            get { return this._Converter; }
            set { this._Converter = value; }
        }

        public object Value
        {
            // Reading converts from the raw value. RawValueType is passed as the target type even
            // though it describes the raw side.
            get { return GetConvertedValue(this.RawValue, this.RawValueType, this.Converter, this.ConverterParameter, this.Culture); }
            // Writing calls ConvertBack. When no converter is set, the value is stored unchanged
            // in both directions.
            set { this.RawValue = GetRawValue(value, this.RawValueType, this.Converter, this.ConverterParameter, this.Culture); }
        }

        protected abstract Object RawValue { get; set; }

        protected abstract Type RawValueType { get; }

        #endregion

        #region Fields (3)

        private CultureInfo _Culture;
        private Object _ConverterParameter;
        private IValueConverter _Converter;

        #endregion

        #region Methods (2)

        // Private Methods (2) 

        private static Object GetConvertedValue(Object rawValue, Type convertedType, IValueConverter converter,
            Object converterParameter, CultureInfo culture)
        {
            return converter != null ? converter.Convert(rawValue, convertedType, converterParameter, culture) : rawValue;
        }

        private static object GetRawValue(Object convertedValue, Type rawType, IValueConverter converter,
            Object converterParameter, CultureInfo culture)
        {
            return converter != null ? converter.ConvertBack(convertedValue, rawType, converterParameter, culture) : convertedValue;
        }

        #endregion
    }

}
