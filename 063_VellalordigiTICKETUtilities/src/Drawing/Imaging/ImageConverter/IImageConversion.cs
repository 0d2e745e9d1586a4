/*
 * Lists the pixel formats a conversion accepts; both image conversion interfaces extend it.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter
{
  public interface IImageConversion
  {
    IEnumerable<PixelFormat> SupportedFormats { get; }
  }
}
