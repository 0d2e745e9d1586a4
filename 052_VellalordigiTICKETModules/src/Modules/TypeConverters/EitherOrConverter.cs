/*
 * Maps a nullable bool to one of two configured strings and back, with null standing for no choice
 * in both directions.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Globalization;

using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    public class EitherOrConverter : VisibleTypeConverterBase<bool?>
    {
        #region Constructors and Destructors

        public EitherOrConverter(
            [ NotNull ] IInputElement context,
            [ NotNull ] string trueValue,
            [ NotNull ] string falseValue,
            StringComparison comparison)
            : base( context )
        {
            if ( trueValue == null )
            {
                throw new ArgumentNullException( "trueValue" );
            }
            if ( falseValue == null )
            {
                throw new ArgumentNullException( "falseValue" );
            }
            // Equal strings are refused so the two states can be told apart; this check is ordinal
            // and does not use the configured comparison.
            if ( trueValue == falseValue )
            {
                throw new ArgumentOutOfRangeException( "falseValue", "False value must not equal true value" );
            }
            _TrueValue = trueValue;
            _FalseValue = falseValue;
            _Comparison = comparison;
        }

        #endregion
        #region Non-Public

        private readonly StringComparison _Comparison;
        private readonly string _FalseValue;

        private readonly string _TrueValue;

        #region TypeConverter Overrides

        protected override bool TryConvertVisibleFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            bool? value,
            out string result)
        {
            // Null maps to null, which TryConvertVisibleTo turns back into null, so the third
            // state survives a round trip.
            result = value == null
                         ? null
                         : ( value.Value ? _TrueValue : _FalseValue );
            return true;
        }

        protected override bool TryConvertVisibleTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            string value,
            out bool? result)
        {
            // Only the true value is tested, with the configured comparison; any other non-empty
            // text, the false value included, becomes false. With true "Yes", false "No" and
            // OrdinalIgnoreCase, "yes" gives true and "maybe" gives false.
            if ( string.IsNullOrEmpty( value ) )
            {
                result = null;
            }
            else if ( string.Equals( value, _TrueValue, _Comparison ) )
            {
                result = true;
            }
            else
            {
                result = false;
            }
            // This direction reports success for every input, including unknown text.
            return true;
        }

        #endregion
        #endregion
    }
}
