/*
 * Formats a Size as width and height joined by the culture's list separator and a space, and
 * parses such text back. A null culture means the current culture in both directions, and both
 * numbers go through one Int32 type converter held in a field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

using static Vellalor.digiTICKET.Utilities.Xml.XmlElementNameEncoding;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    internal class SizeTypeConverter : CustomTypeConverter<Size>
    {
        public override Boolean TryConvertFrom(
            ITypeDescriptorContext context, CultureInfo culture,
            Size value, out String result )
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            // With a list separator of ",", a 3 by 4 size becomes "3, 4".
            var seperator = culture.TextInfo.ListSeparator + " ";

            var stringValues = new String[]
                    {
                        _NumTypeConverter.ConvertToString( context, culture, value.Width ),
                        _NumTypeConverter.ConvertToString( context, culture, value.Height )
                    };

            result = String.Join( seperator, stringValues );
            return true;
        }

        public override Boolean TryConvertTo( ITypeDescriptorContext context,
                                            CultureInfo culture, String value, out Size result )
        {
            var success = false;
            result = new Size();
            if( value != null && ( value = value.Trim() ).Length > 0 )
            {
                culture = culture ?? CultureInfo.CurrentCulture;
                // Only the separator's first character is used to split the text. The space
                // written after it stays at the start of the second piece, which goes to the
                // number converter as it is.
                var seperator = culture.TextInfo.ListSeparator[ 0 ];
                var values = value.Split( new Char[] { seperator } );

                // Any other number of pieces, such as "1, 2, 3", fails and leaves an empty Size.
                if( values.Length == 2 )
                {
                    // A null result from the number converter counts as 0, not as a failure.
                    var width = (Int32?) _NumTypeConverter.ConvertFromString( context, culture, values[0] ) ?? 0;
                    var height = (Int32?) _NumTypeConverter.ConvertFromString( context, culture, values[ 1 ] ) ?? 0;
                    result = new Size( width, height );

                    success = true;
                }
            }

            return success;
        }

        private TypeConverter _NumTypeConverter = new Int32TypeConverter();
    }
}
