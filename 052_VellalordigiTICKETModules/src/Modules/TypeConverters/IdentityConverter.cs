/*
 * Passes string values through unchanged in both directions, so an input element can use a visible
 * type converter without altering its text. Both conversion methods return true for every input.
 */
namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    using System.ComponentModel;
    using System.Globalization;

    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public class IdentityConverter : VisibleTypeConverterBase<string>
    {
        public IdentityConverter([NotNull]IInputElement context)
            : base(context) { }

        protected override bool TryConvertVisibleFrom(ITypeDescriptorContext context, CultureInfo culture, string value,
            out string result)
        {
            // Any string, including an empty or null one, becomes the result as it is.
            result = value;
            return true;
        }

        protected override bool TryConvertVisibleTo(ITypeDescriptorContext context, CultureInfo culture, string value,
            out string result)
        {
            result = value;
            return true;
        }
    }
}
