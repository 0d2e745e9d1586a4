/*
 * String conversions for ushort, ulong, string and Guid. In each one, TryConvertFrom turns a value
 * into text and TryConvertTo parses text back into a value. The context and culture arguments are
 * ignored throughout, and the numbers are written in the invariant culture.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    public class UInt16TypeConverter : CustomTypeConverter<ushort>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ushort value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ushort result)
        {
            // Null or empty text is refused before Parse is called, leaving result at 0.
            result = 0;
            return !string.IsNullOrEmpty(value) && Parsing.Parse.TryParse(value, out result);
        }
    }

    public class UInt64TypeConverter : CustomTypeConverter<ulong>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ulong value, out string result)
        {
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ulong result)
        {
            result = 0;
            // Same rule as the ushort converter: empty text yields false and 0.
            return !string.IsNullOrEmpty(value) && Parsing.Parse.TryParse(value, out result);
        }
    }

    public class StringTypeConverter : CustomTypeConverter<string>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, string value, out string result)
        {
            // Passed through unchanged, null included.
            result = value;
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out string result)
        {
            result = value;
            return true;
        }
    }

    public class GuidTypeConverter : CustomTypeConverter<Guid>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Guid value, out string result)
        {
            // Written in the default hyphenated form, 32 hex digits in groups of 8-4-4-4-12.
            result = value.ToString();
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Guid result)
        {
            // Null or malformed text yields false and Guid.Empty.
            return Guid.TryParse(value, out result);
        }
    }
}
