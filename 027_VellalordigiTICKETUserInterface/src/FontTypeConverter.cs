using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.UserInterface
{
    /// <summary>
    /// Font as the invariant text of <see cref="FontConverter"/> ("Arial, 9pt, style=Bold"); no
    /// font is an empty string.
    /// </summary>
    public class FontTypeConverter : CustomTypeConverter<Font>
    {
        private static readonly FontTypeConverter _Default = new FontTypeConverter();
        private static readonly FontConverter _FontConverter = new FontConverter();

        public static FontTypeConverter Default { get { return _Default; } }

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Font value, out string result)
        {
            result = value == null ? string.Empty : _FontConverter.ConvertToInvariantString(value);
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Font result)
        {
            result = null;
            if (value == null) return false;
            if (value.Length == 0) return true;
            result = _FontConverter.ConvertFromInvariantString(value) as Font;
            return result != null;
        }
    }
}
