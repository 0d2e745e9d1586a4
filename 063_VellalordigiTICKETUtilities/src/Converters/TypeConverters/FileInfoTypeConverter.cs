using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>Serves as a provider of <see cref="TypeConverter"/> instances that target the <see cref="System.IO.FileInfo"/>-<see cref="string"/> relationship.</summary>
    public class FileInfoTypeConverter : CustomTypeConverter<FileInfo>
    {
        #region Methods

        /// <summary>Converts a specified <paramref name="value"/> into a <see cref="string"/>.</summary>
        /// <param name="context">The context of the current <paramref name="value"/>.</param>
        /// <param name="culture">The culture being used to perform the conversion.</param>
        /// <param name="value">The <see cref="FileInfo"/> to convert.</param>
        /// <param name="result">The result of the conversion.</param>
        /// <returns>Returns <see langword="true"/> if the conversion succeeded; otherwise returns <see langword="false"/>.</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, FileInfo value, out string result)
        {
            // Conversion is delegated to a shared helper for file-system types, so FileInfo and
            // other such converters handle paths the same way.
            return FileSystemInfoTypeConverter.TryConvertFrom<FileInfo>(context, culture, value, out result);
        }

        /// <summary>Converts a specified <paramref name="value"/> into a <see cref="FileInfo"/>.</summary>
        /// <param name="context">The context of the current <paramref name="value"/>.</param>
        /// <param name="culture">The culture being used to perform the conversion.</param>
        /// <param name="value">The <see cref="string"/> to convert.</param>
        /// <param name="result">The result of the conversion.</param>
        /// <returns>Returns <see langword="true"/> if the conversion succeeded; otherwise returns <see langword="false"/>.</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out FileInfo result)
        {
            // The generic argument picks the concrete type the helper builds from the path string.
            return FileSystemInfoTypeConverter.TryConvertTo<FileInfo>(context, culture, value, out result);
        }

        #endregion
    }
}
