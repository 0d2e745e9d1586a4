/*
 * Checks that DitheredImageProvider.WriteDitheredImage packs the image at one bit per pixel, with
 * light pixels set, and leaves the bitmap unlocked afterwards.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands;
using Xunit;

public class ImageDataTests
{
    [Fact]
    public void WritingADitheredImageLeavesTheBitmapUnlocked()
    {
        using (var bitmap = new Bitmap(16, 2, PixelFormat.Format32bppArgb))
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Black);
                graphics.FillRectangle(Brushes.White, 0, 0, 8, 2);
            }
            var output = new MemoryStream();

            // Each 16-pixel row packs into 2 bytes: the white left half gives 0xFF and the black
            // right half 0x00. Two rows make 4 bytes.
            DitheredImageProvider.WriteDitheredImage(bitmap, output);

            // Light pixels set their bits: the white left half of each row.
            Assert.Equal(new byte[] { 0xFF, 0x00, 0xFF, 0x00 }, output.ToArray());
            // LockBits throws if the bitmap is still locked, so getting here shows it was
            // unlocked.
            var data = bitmap.LockBits(new Rectangle(0, 0, 16, 2), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            bitmap.UnlockBits(data);
        }
    }
}
