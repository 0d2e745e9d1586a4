/*
 * Converts free text into a State by trying the Canadian, US, US territory and Mexican converters
 * in that order, and writes a State back as its enum name. Default is a shared instance. For the
 * text direction there are three forms: Convert throws on failure, ConvertOrNull returns null, and
 * TryConvert reports failure with a flag.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.States
{
    public class StateConverter : CustomTypeConverter<State>
    {
        #region Properties

        /// <summary>
        /// Shared instance that callers can use without building their own converter.
        /// </summary>
        public static readonly StateConverter Default = new StateConverter();

        #endregion

        #region Methods

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out string result)
        {
            return TryConvert(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out State result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Throws InvalidOperationException naming the rejected text instead of handing back the
        /// State.AK fallback.
        /// </summary>
        public static State Convert(string value)
        {
            if (!TryConvert(value, out State state))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "TypeConverter '{0}' cannot convert value '{1}' to type '{2}'", nameof(StateConverter), value, nameof(State)));
            }

            return state;
        }

        public static string Convert(State value)
        {
            return value.ToString();
        }

        public static State? ConvertOrNull(string value)
        {
            State? state = null;
            if (TryConvert(value, out State convertedState))
            {
                state = convertedState;
            }

            return state;
        }

        public static bool TryConvert(string value, out State result)
        {
            bool conversionStatus = false;
            result = State.AK;

            if (!String.IsNullOrEmpty(value))
            {
                // The || chain stops at the first converter that accepts the text, so that
                // converter's result is kept. When all four reject it, the last call leaves result
                // at State.AK and the flag false.
                conversionStatus = CanadianProvinceStateConverter.TryConvert(value, out result)
                                   || UsStateConverter.TryConvert(value, out result)
                                   || UsTerritoryStateConverter.TryConvert(value, out result)
                                   || MexicanStateConverter.TryConvert(value, out result);
            }

            return conversionStatus;
        }

        public static bool TryConvert(State value, out string result)
        {
            result = value.ToString();
            return true;
        }

        #endregion
    }
}
