using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    /// <summary>Converts a <see cref="VariableLength"/> to and from string</summary>
    public class VariableLengthTypeConverter : CustomTypeConverter<VariableLength>
    {
        /// <summary>
        /// One shared instance; the converter keeps no state of its own, so it can be reused.
        /// </summary>
        private static VariableLengthTypeConverter _Default = new VariableLengthTypeConverter();
        
        #region Properties (1)

        /// <summary>Get's the default <see cref="VariableLengthTypeConverter"/></summary>
        public static VariableLengthTypeConverter Default
        {
            get
            {
                return VariableLengthTypeConverter._Default;
            }
        }

        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        /// <summary>Converts an instance of <see cref="VariableLength"/> into a string</summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, VariableLength value, out string result)
        {
            result = null;
            // The text comes from VariableLength.ToString, so context and culture play no part
            // here.
            if (value != null) result = value.ToString();
            // A null value, or a ToString that gives null, reports failure rather than returning
            // null.
            return !(result == null);
        }
        
        /// <summary>Converts a string into an instance of <see cref="VariableLength"/></summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out VariableLength result)
        {
            // Parsing is left entirely to VariableLength.TryParse; context and culture are not
            // passed on.
            return VariableLength.TryParse(value, out result);
        }

        #endregion Methods

    }
}
