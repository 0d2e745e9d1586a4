/*
 * Holds an image's width, height and bit depth, along with the row size in bytes derived from
 * them. Converts implicitly from bitmap and video info headers, and to System.Drawing.Size.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Imaging
{
    using System.Drawing.Imaging;
    using System.Native;
    using System.Native.DirectShow;

    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Attributes;

    internal class ImageInfo
    {
        public ushort BitsPerPixel { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// True only when the sum is below 1, which for non-negative values means all three are
        /// zero.
        /// </summary>
        public bool IsEmpty { get { return this.Height + this.Width + this.BitsPerPixel < 1; } }
        public int Stride { get; private set; }
        public int Width { get; private set; }

        public ImageInfo(int width, int height, ushort bitsPerPixel)
        {
            this.Width = width;
            this.Height = height;
            this.BitsPerPixel = bitsPerPixel;

            // Rounds the bits per row up to whole bytes, with no further padding. For example, 640
            // × 24 bits gives (15360 + 7) / 8 = 1920, and 3 × 1 bit gives 10 / 8 = 1.
            this.Stride = (this.Width * this.BitsPerPixel + 7) / 8;
        }

        public ImageInfo(System.Drawing.Size resolution, ushort bitsPerPixel)
            : this(resolution.Width, resolution.Height, bitsPerPixel) { }

        public static implicit operator ImageInfo(BitmapInfoHeader bitmapInfoHeader)
        {
            return new ImageInfo(bitmapInfoHeader.Width, bitmapInfoHeader.Height, (ushort)bitmapInfoHeader.BitCount);
        }

        public static implicit operator ImageInfo(BITMAPINFOHEADER bitmapInfoHeader)
        {
            return new ImageInfo(bitmapInfoHeader.biWidth, bitmapInfoHeader.biHeight, bitmapInfoHeader.biBitCount);
        }

        public static implicit operator ImageInfo(VIDEOINFOHEADER videoInfoHeader)
        {
            // Goes through the conversion for the nested bitmap header.
            return (ImageInfo)videoInfoHeader.bmiHeader;
        }

        public static implicit operator System.Drawing.Size(ImageInfo imageInfo)
        {
            return new System.Drawing.Size(imageInfo.Width, imageInfo.Height);
        }
    }
}
