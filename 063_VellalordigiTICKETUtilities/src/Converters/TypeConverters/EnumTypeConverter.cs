using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Converts an enumeration value to its name and back (names compare ignoring case; a number is taken too).
    /// </summary>
    public class EnumTypeConverter<TEnum> : CustomTypeConverter<TEnum>
        where TEnum : struct, IConvertible
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TEnum value, out string result)
        {
            result = value.ToString();
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TEnum result)
        {
            return Enum.TryParse(value, true, out result);
        }
    }
}
