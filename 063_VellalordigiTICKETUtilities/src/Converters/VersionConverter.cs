/*
 * Converts between Version and its string form, returning false instead of throwing when a
 * conversion fails.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    public class VersionConverter : CustomTypeConverter<Version>
    {
        public override bool TryConvertFrom(Version value, out string result)
        {
            result = null;

            if (value != null)
            {
                result = value.ToString();
            }

            return !String.IsNullOrEmpty(result);
        }

        public override bool TryConvertTo(string value, out Version result)
        {
            // Version.TryParse returns false for null or malformed text.
            return Version.TryParse(value, out result);
        }

        //
        // Static Members
        //

        public static readonly VersionConverter Default = new VersionConverter();
    }
}
