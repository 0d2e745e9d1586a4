using System.Drawing;

namespace Vellalor.digiTICKET.Utilities
{
    // Display's unscaling for measured sizes and single widths, as the layout constants (039) call them.
    public static class DisplayExtends
    {
        extension(Display)
        {
            public static SizeF Unscale(SizeF size)
            {
                return new SizeF(size.Width / Display.ScaleDimensions.Width, size.Height / Display.ScaleDimensions.Height);
            }

            public static float UnscaleX(int x)
            {
                return x / Display.ScaleDimensions.Width;
            }
        }
    }
}
