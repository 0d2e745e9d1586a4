/*
 * A converter base that shows a whole value as one visible string part and maps an edited part
 * back. Converting back combines the string with CurrentValue instead of building a new value from
 * the string alone. Subclasses supply both directions through GetPartValue and GetCombineValue,
 * and both conversion methods always report success.
 */
namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    [Obsolete("User ManyToOneTypeConverterBase<TEnum,TValue>")]
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public abstract class ManyToOneTypeConverterBase<TValue> : VisibleTypeConverterBase<TValue>
    {
        protected ManyToOneTypeConverterBase([NotNull] IInputElement context)
            : base(context)
        {
        }

        protected abstract TValue GetCombineValue(TValue currentValue, string partValue);

        protected abstract string GetPartValue(TValue value);

        protected override bool TryConvertVisibleFrom(
            ITypeDescriptorContext context, CultureInfo culture, TValue value, out string result)
        {
            result = this.GetPartValue(value);

            return true;
        }

        protected override bool TryConvertVisibleTo(
            ITypeDescriptorContext context, CultureInfo culture, string value, out TValue result)
        {
            // Never returns false, so a part that cannot be combined must be handled inside
            // GetCombineValue, for example by throwing.
            result = GetCombineValue(CurrentValue, value);

            return true;
        }
    }
}
