/*
 * Custom formatter for composite formatting: passing Default as the provider to String.Format
 * routes each argument through Format. There, Version values are rendered by
 * VersionConverter.Parse, other IFormattable values use their own format string, and null becomes
 * an empty string.
 */
using System;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    public class ExtendedVersionFormatter : IFormatProvider, ICustomFormatter
    {
        private static ExtendedVersionFormatter _Default = new ExtendedVersionFormatter();

        public static ExtendedVersionFormatter Default
        {
            get
            {
                return _Default;
            }
        }

        String ICustomFormatter.Format(string format, Object arg, IFormatProvider formatProvider)
        {
            String result;

            if (arg == null)
            {
                result = String.Empty;
            }
            else
            {
                Version version;
                IFormattable formattable;

                if ((version = (arg as Version)) != null)
                    result = VersionConverter.Parse(version);

                else if ((formattable = (arg as IFormattable)) != null)
                    result = formattable.ToString(format, formatProvider);

                else
                    result = arg.ToString();
            }

            return result;
        }

        /// <summary>
        /// Returns itself for ICustomFormatter, the type String.Format requests, and for its own
        /// type; any other request gets null.
        /// </summary>
        Object IFormatProvider.GetFormat(Type formatType)
        {
            return ((formatType == typeof(ExtendedVersionFormatter))
                || (formatType == typeof(ICustomFormatter))) ? this : null;
        }
    }
}
