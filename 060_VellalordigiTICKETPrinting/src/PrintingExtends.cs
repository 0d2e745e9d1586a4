using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing
{
    /// <summary>
    /// Text measuring and drawing, value casting and layout reading that the printing engine
    /// uses.
    /// </summary>
    internal static class PrintingExtends
    {
        /// <summary>
        /// The size the text takes in the font, in the font's unit, rounded up to whole units.
        /// </summary>
        public static Size GetTextSize(this Font font, string text)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = font.Unit == GraphicsUnit.World ? GraphicsUnit.Pixel : font.Unit;
                return Size.Ceiling(graphics.MeasureString(text, font));
            }
        }

        /// <summary>
        /// The part of the font's line below the baseline, on the graphics' scale.
        /// </summary>
        public static float GetCellDescent(this Font font, Graphics graphics)
        {
            var family = font.FontFamily;
            return font.GetHeight(graphics) * family.GetCellDescent(font.Style) / family.GetLineSpacing(font.Style);
        }

        /// <summary>
        /// Draws the text turned clockwise by angle degrees about the layout rectangle's top left
        /// corner.
        /// </summary>
        public static void DrawRotatedString(this Graphics graphics, string text, Font font, int angle, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            var state = graphics.Save();
            try
            {
                graphics.TranslateTransform(layoutRectangle.X, layoutRectangle.Y);
                graphics.RotateTransform(angle);
                graphics.DrawString(text, font, brush, new RectangleF(PointF.Empty, layoutRectangle.Size), format);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Casts the value to T when T can hold it; false otherwise.
        /// </summary>
        public static bool TryCast<T>(this Type type, object value, ref T result)
        {
            if (!typeof(T).IsAssignableFrom(type))
            {
                return false;
            }

            result = (T)value;
            return true;
        }

        /// <summary>
        /// The setting's text as a stream in the program's encoding.
        /// </summary>
        public static Stream GetValueAsStream(this Setting setting)
        {
            return new MemoryStream(digiTICKETEncoding.Default.GetBytes(setting.Value ?? string.Empty));
        }

        public static Image AsImage(this byte[] value)
        {
            return Image.FromStream(new MemoryStream(value));
        }

        public static void SaveRaw(this Bitmap bitmap, string fileName)
        {
            bitmap.Save(fileName, ImageFormat.Bmp);
        }
    }
}
