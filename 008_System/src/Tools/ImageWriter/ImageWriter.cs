/*
 * Converts an image file to BMP, PNG, JPEG or GIF by running an embedded command-line tool, then
 * checks that the output file appeared. The format code comes from the ImageFormat instance,
 * through a private numeric field when the runtime type has one and by comparing Guids otherwise,
 * and is mapped to the extension passed as /fmt. When source and target paths match, ignoring
 * case, the tool writes to a fresh temporary path, and that result is then copied over the source.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace System.Tools.ImageWriter
{
    static class ImageWriter
    {
        const string EXECUTABLE_NAME = "ImageWriter.exe";

        /// <summary>
        /// Null when the running ImageFormat type has no such field, which GetImageFormatType
        /// checks before using it.
        /// </summary>
        static readonly FieldInfo _FormatTypeField = typeof(ImageFormat).GetField("m_imgfmt", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Both the private field's value and the Guid fallback are matched against these codes;
        /// any other code, including the fallback's -1, leads to NotSupportedException.
        /// </summary>
        internal const int BMP = 0;
        internal const int PNG = 1;
        internal const int JPEG = 3;
        internal const int GIF = 4;

        static int GetImageFormatType(ImageFormat value)
        {
            // The desktop ImageFormat has no m_imgfmt field; there its Guid tells the format.
            if (_FormatTypeField == null)
                return value.Guid == ImageFormat.Bmp.Guid ? BMP : value.Guid == ImageFormat.Png.Guid ? PNG
                    : value.Guid == ImageFormat.Jpeg.Guid ? JPEG : value.Guid == ImageFormat.Gif.Guid ? GIF : -1;
            return (int)_FormatTypeField.GetValue(value);
        }

        static string GetImageFormatText(ImageFormat value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            switch (GetImageFormatType(value)) {
                case BMP: return "bmp";
                case GIF: return "gif";
                case JPEG: return "jpg";
                case PNG: return "png";

                default:
                    throw new NotSupportedException();
            }
        }

        public static void Invoke(string sourceFile, string targetFile, ImageFormat imageFormat)
        {
            if (sourceFile == null) {
                throw new ArgumentNullException("sourceFile");
            }
            if (!File.Exists(sourceFile)) {
                throw new ArgumentException("File does not exist", "sourceFile");
            }
            if (targetFile == null) {
                throw new ArgumentNullException("targetFile");
            }
            bool isSameFile = string.Equals(sourceFile, targetFile, StringComparison.OrdinalIgnoreCase);
            if (isSameFile) {
                // GetTempFileName creates an empty file, so it is deleted at once; otherwise the
                // existence check below would throw.
                targetFile = Path.GetTempFileName();
                File.Delete(targetFile);
            }
            if (File.Exists(targetFile)) {
                throw new ArgumentException("File already exist", "targetFile");
            }
            if (imageFormat == null) {
                throw new ArgumentNullException("imageFormat");
            }

            var arguments = string.Format("/in=\"{0}\" /out=\"{1}\" /fmt=\"{2}\"", sourceFile, targetFile, GetImageFormatText(imageFormat));

            EmbeddedToolHelper.Invoke(EXECUTABLE_NAME, arguments);

            if (!File.Exists(targetFile)) {
                throw new InvalidOperationException("Target file does not exist");
            }
            // The source is replaced only after the output check above, so a failed conversion
            // leaves it untouched.
            if (isSameFile) {
                File.Copy(targetFile, sourceFile, true);
                File.Delete(targetFile);
            }
        }
    }
}
