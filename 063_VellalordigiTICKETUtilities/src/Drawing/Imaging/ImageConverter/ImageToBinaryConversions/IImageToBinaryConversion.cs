/*
 * Writes a bitmap, described by its BITMAPINFOHEADER, its handle and the hDibBits pointer, in the
 * given pixel format to a stream; the handle and stream are marked not null.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Native;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToBinaryConversions
{
  public interface IImageToBinaryConversion : IImageConversion
  {
    void Write(BITMAPINFOHEADER bitmapInfoHeader, [NotNull] SafeHandle hBitmap, System.IntPtr hDibBits, PixelFormat pixelFormat, [NotNull] Stream writer);
  }
}
