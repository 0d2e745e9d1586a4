/*
 * Converts directories to and from path text. Both directions are delegated to the shared
 * FileSystemInfoTypeConverter helpers with DirectoryInfo as the type argument, so the string
 * format is decided there and not in this class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Converts a <see cref="DirectoryInfo"/> to and from a <see cref="String"/> object.
    /// </summary>
    public class DirectoryInfoTypeConverter : CustomTypeConverter<DirectoryInfo>
    {
        public override Boolean TryConvertFrom( ITypeDescriptorContext context,
                                                CultureInfo culture,
                                                DirectoryInfo value, out String result )
        {
            // Context and culture are passed through unchanged, and the helper's result is
            // returned as is.
            return FileSystemInfoTypeConverter.TryConvertFrom<DirectoryInfo>( context, culture, value, out result );
        }

        public override Boolean TryConvertTo( ITypeDescriptorContext context,
                CultureInfo culture, String value, out DirectoryInfo result )
        {
            return FileSystemInfoTypeConverter.TryConvertTo<DirectoryInfo>( context, culture, value, out result );
        }
    }
}
