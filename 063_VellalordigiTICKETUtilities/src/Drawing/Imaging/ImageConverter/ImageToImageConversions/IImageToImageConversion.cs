/*
 * Convert returns nothing, so any result can only go back through the non-null BitmapData.
 */
using System.Drawing.Imaging;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions
{
  public interface IImageToImageConversion : IImageConversion
  {
    void Convert([NotNull] BitmapData value);
  }
}
