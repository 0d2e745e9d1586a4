/*
 * Converts layout values between a 6 by 13 design baseline and the scale of the current system
 * font, and exposes shared fonts, DPI and screen areas to Windows Forms code. The scale factor is
 * computed once, when the class initializes, by dividing the font's auto-scale dimensions by the
 * baseline. Every Scale and Unscale overload then multiplies or divides by that factor.
 */
using System;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Utilities
{
    public static class Display
    {
        private readonly static SizeF _DefaultDimensions = new SizeF(6, 13);
        /// <summary>
        /// Static initializers run in text order, so _DefaultDimensions must stay declared above
        /// this line.
        /// </summary>
        private static SizeF _ScaleDimensions = Win32.GetFontAutoScaleDimensions(Display.DefaultFont).Divide(_DefaultDimensions);

        private static Font _DefaultFont
        {
            // Reads SystemFonts.DefaultFont on every access, but the fields below use it only
            // once, during initialization.
            get { return SystemFonts.DefaultFont; }
        }

        private static Font DefaultFont
        {
            get { return _DefaultFont; }
        }

        public static IFontGroup Font = new FontGroup(Display.DefaultFont.FontFamily, DefaultFont.Size);
        public static IFontGroup FixedPitchFont = new FontGroup(new FontFamily("Lucida Console"), Display.DefaultFont.Size);
        public static SizeF ScaleDimensions
        {
            get { return _ScaleDimensions; }
        }
        public readonly static SizeF Dpi = Win32.GetDpi().ToSizeF();

        public static Rectangle ScreenWorkingArea
        {
            get { return Screen.PrimaryScreen.WorkingArea; }
        }

        public static Size MeasureText(string text, Font font)
        {
            return TextRenderer.MeasureText(text, font);
        }


        /// <summary>
        /// The int overloads truncate toward zero after scaling. With a height factor of 1.25,
        /// ScaleHeight(10) computes 12.5 and returns 12.
        /// </summary>
        public static int ScaleHeight(int value)
        {
            return ((int)(value * ScaleDimensions.Height));
        }
        public static float ScaleHeight(float value)
        {
            return value * ScaleDimensions.Height;
        }
        public static double ScaleHeight(double value)
        {
            return value * ScaleDimensions.Height;
        }
        public static int ScaleWidth(int value)
        {
            return (int)(value * ScaleDimensions.Width);
        }
        public static float ScaleWidth(float value)
        {
            return value * ScaleDimensions.Width;
        }
        public static double ScaleWidth(double value)
        {
            return value * ScaleDimensions.Width;
        }

        public static Point Scale(Point point)
        {
            return point.Multiply(ScaleDimensions);
        }

        public static Point Unscale(Point point)
        {
            return Unscale(point.X, point.Y);
        }

        public static Point Unscale(int x, int y)
        {
            // Divides each coordinate by the factor and truncates, so a round trip can lose a
            // pixel. With a factor of 1.25, ScaleWidth(10) gives 12, and unscaling 12 gives 9.6,
            // which truncates to 9.
            return new Point((int)(x / ScaleDimensions.Width), (int)(y / ScaleDimensions.Height));
        }

        public static Size Scale(Size size)
        {
            return size.Multiply(ScaleDimensions);
        }

        public static Padding Scale(Padding padding)
        {
            return padding.Multiply(ScaleDimensions);
        }

        public static Rectangle Scale(Rectangle rectangle)
        {
            return rectangle.Multiply(ScaleDimensions);
        }

        public static Size Unscale(Size size)
        {
            return size.Divide(ScaleDimensions);
        }

        public static Size GetClientWorkArea(bool hasTitlebar, bool hasMenu)
        {
            int w = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width;
            int h = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height;
            // The full screen height minus the working area's height, which is the strip the
            // primary screen reserves outside its working area.
            int titleBarHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height;

            // Keeps the full screen width. The height loses the reserved strip when hasTitlebar is
            // true, and SystemInformation.MenuHeight when hasMenu is true. For example, a 1080
            // screen with a 40 strip and a 20 menu gives 1080 - 40 - 20 = 1020 when both are set.
            return new Size(w, h - (hasTitlebar ? titleBarHeight : 0) - (hasMenu ? SystemInformation.MenuHeight : 0));
        }
        /// <summary>
        /// Never subtracts the reserved strip, because it passes hasTitlebar as false.
        /// </summary>
        public static Size GetClientWorkArea(bool hasMenu)
        {
            return GetClientWorkArea(false, hasMenu);
        }
    }
}
