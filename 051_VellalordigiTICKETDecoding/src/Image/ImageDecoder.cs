/*
 * Recognizes raw bytes as an image in two stages, and both must succeed for a result. First the
 * MIME type is detected from the bytes, mapped to file extensions, and the first extension in the
 * switch's list picks the ImageFormat. Then the bytes are loaded as an image to read its pixel
 * format and size. The result keeps the original byte array next to the detected metadata. When
 * either stage fails the result is null and TryDecode returns false.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Native;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Decoding.Image
{
    public class ImageDecoder : Decoder<IImageDecoder, IDecodedImage>, IImageDecoder
    {
        public override DecoderPriorities Priority
        {
            get { return DecoderPriorities.Always; }
        }

        protected override bool TryDecode([NotNull] byte[] value, System.Text.Encoding encoding,
            out IDecodedImage result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // An empty array throws instead of returning false, so callers must screen out empty
            // input before decoding.
            if (value.Length < 1)
            {
                throw new ArgumentEmptyException("value");
            }

            ImageFormat imageFormat;
            PixelFormat pixelFormat;
            System.Drawing.Size size;
            // Short-circuit order means the image is loaded only after format detection succeeds.
            if (TryGetImageFormat(value, out imageFormat) &&
                TryGetPixelFormatAndSize(value, out pixelFormat, out size))
            {
                // ImageData holds the caller's array itself, because arrays are reference types,
                // so later changes to that array show through the result.
                result = new DecodedImage
                         {
                            ImageFormat = imageFormat,
                            PixelFormat = pixelFormat,
                            Size = size,
                            ImageData = value
                         };
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        private static bool TryGetImageFormat(string extension, out ImageFormat result)
        {
            var success = true;

            // Matches bare extensions, case-insensitively; for example "JPG" gives Jpeg. A value
            // with a leading dot such as ".png" falls to default.
            switch (extension.ToLowerInvariant())
            {
                case "bmp":
                    result = ImageFormat.Bmp;
                    break;

                case "gif":
                    result = ImageFormat.Gif;
                    break;

                case "jpeg":
                    result = ImageFormat.Jpeg;
                    break;

                case "jpg":
                    result = ImageFormat.Jpeg;
                    break;

                case "jpe":
                    result = ImageFormat.Jpeg;
                    break;

                case "png":
                    result = ImageFormat.Png;
                    break;

                default:
                    result = null;
                    success = false;
                    break;
            }

            return success;
        }

        private static bool TryGetImageFormat([NotNull] byte[] value, out ImageFormat result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Length < 1)
            {
                throw new ArgumentEmptyException("value");
            }

            ImageFormat imageFormat = null;

            string mimeType;
            string[] extensions;

            // Each step must succeed for the chain to pass. Any stops at the first extension that
            // maps, and the lambda writes the captured imageFormat, so it ends up holding that
            // first match.
            if (Win32.TryFindMimeFromData(value, out mimeType) &&
                MimeTypeLookup.Default.TryGetExtensions(mimeType, out extensions) &&
                extensions.Any((extension => TryGetImageFormat(extension, out imageFormat))))
            {
                result = imageFormat;
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        private static bool TryGetPixelFormatAndSize([NotNull] byte[] value, out PixelFormat pixelFormat, out System.Drawing.Size size)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Length < 1)
            {
                throw new ArgumentEmptyException("value");
            }

            bool success;
            try
            {
                // The loaded image is disposed when the block ends. Only the pixel format and the
                // size are copied out.
                using (var image = value.AsImage())
                {
                    pixelFormat = Win32.GetPixelFormat((System.Drawing.Bitmap)image);
                    size = image.Size;
                    success = true;
                }
            }
            catch
            {
                pixelFormat = PixelFormat.Undefined;
                size = new System.Drawing.Size();
                success = false;
            }

            return success;
        }
    }
}
