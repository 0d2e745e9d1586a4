/*
 * Checks that VectorGraphic's Size and Width come from GetBounds again after a rotation, rather
 * than keeping the value seen on the first read.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Xunit;

public class VectorGraphicTests
{
    // A graphic whose bounds change on its own, as a rotation does.
    class Box : VectorGraphic
    {
        int _Width = 10, _Height = 20;
        public override object Clone() { return new Box(); }
        public override Image Rasterize() { return new Bitmap(_Width, _Height); }
        public override Image Rasterize(int width, int height) { return new Bitmap(width, height); }
        /// <summary>
        /// Any rotate or flip swaps the stored width and height, so a 10 by 20 box reports 20 by 10
        /// afterwards.
        /// </summary>
        public override void RotateFlip(RotateFlipType rotateFlipType) { var w = _Width; _Width = _Height; _Height = w; }
        /// <summary>
        /// Setting bounds is ignored; only RotateFlip changes what GetBounds reports.
        /// </summary>
        protected internal override void SetBounds(int x, int y, int width, int height, BoundsSpecified specified) { }
        protected internal override void GetBounds(out int x, out int y, out int width, out int height, BoundsSpecified specified)
        {
            x = y = 0;
            width = _Width;
            height = _Height;
        }
    }

    [Fact]
    public void SizeFollowsARotationAfterItWasRead()
    {
        using (var box = new Box())
        {
            // Reading Size before rotating matters: a value kept from this read would still say 10
            // by 20 afterwards.
            Assert.Equal(new Size(10, 20), box.Size);
            box.RotateFlip(RotateFlipType.Rotate90FlipNone);
            Assert.Equal(new Size(20, 10), box.Size);
            Assert.Equal(20, box.Width);
        }
    }
}
