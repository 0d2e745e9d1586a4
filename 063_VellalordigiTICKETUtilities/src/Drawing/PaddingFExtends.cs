/*
 * Extension methods that give PaddingF value-style arithmetic: each builds a new PaddingF from the
 * source's Left, Top, Right and Bottom without modifying the source. Scalars apply the same amount
 * to all four edges, and Padding and PaddingF operands combine edge by edge. Size or SizeF
 * operands pair Width with Left and Right and Height with Top and Bottom. ToPadding converts back
 * to the integer Windows Forms Padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    public static class PaddingFExtends
    {
        #region Methods

        /// <summary>
        /// Example: adding 2 to PaddingF(1, 2, 3, 4) gives (3, 4, 5, 6).
        /// </summary>
        public static PaddingF Add(this PaddingF source, int value)
        {
            return new PaddingF(source.Left + value, source.Top + value, source.Right + value, source.Bottom + value);
        }

        public static PaddingF Add(this PaddingF source, float value)
        {
            return new PaddingF(source.Left + value, source.Top + value, source.Right + value, source.Bottom + value);
        }

        /// <summary>
        /// Padding supplies integer edges that are added to the matching PaddingF edges.
        /// </summary>
        public static PaddingF Add(this PaddingF source, Padding value)
        {
            return new PaddingF(source.Left + value.Left, source.Top + value.Top, source.Right + value.Right, source.Bottom + value.Bottom);
        }

        public static PaddingF Add(this PaddingF source, PaddingF value)
        {
            return new PaddingF(source.Left + value.Left, source.Top + value.Top, source.Right + value.Right, source.Bottom + value.Bottom);
        }

        public static PaddingF Divide(this PaddingF source, int value)
        {
            return new PaddingF(source.Left / value, source.Top / value, source.Right / value, source.Bottom / value);
        }

        public static PaddingF Divide(this PaddingF source, float value)
        {
            return new PaddingF(source.Left / value, source.Top / value, source.Right / value, source.Bottom / value);
        }

        /// <summary>
        /// Left and Right are divided by Width, Top and Bottom by Height: PaddingF(10, 20, 10, 20)
        /// divided by Size(2, 4) gives (5, 5, 5, 5).
        /// </summary>
        public static PaddingF Divide(this PaddingF source, Size value)
        {
            return new PaddingF(source.Left / value.Width, source.Top / value.Height, source.Right / value.Width, source.Bottom / value.Height);
        }

        public static PaddingF Divide(this PaddingF source, SizeF value)
        {
            return new PaddingF(source.Left / value.Width, source.Top / value.Height, source.Right / value.Width, source.Bottom / value.Height);
        }

        public static PaddingF Multiply(this PaddingF source, int value)
        {
            return new PaddingF(source.Left * value, source.Top * value, source.Right * value, source.Bottom * value);
        }

        public static PaddingF Multiply(this PaddingF source, float value)
        {
            return new PaddingF(source.Left * value, source.Top * value, source.Right * value, source.Bottom * value);
        }

        /// <summary>
        /// Same pairing as Divide: Width scales Left and Right, Height scales Top and Bottom.
        /// </summary>
        public static PaddingF Multiply(this PaddingF source, Size value)
        {
            return new PaddingF(source.Left * value.Width, source.Top * value.Height, source.Right * value.Width, source.Bottom * value.Height);
        }

        public static PaddingF Multiply(this PaddingF source, SizeF value)
        {
            return new PaddingF(source.Left * value.Width, source.Top * value.Height, source.Right * value.Width, source.Bottom * value.Height);
        }

        /// <summary>
        /// A scalar larger than an edge gives a negative edge; nothing here clamps at zero.
        /// </summary>
        public static PaddingF Subtract(this PaddingF source, int value)
        {
            return new PaddingF(source.Left - value, source.Top - value, source.Right - value, source.Bottom - value);
        }

        public static PaddingF Subtract(this PaddingF source, float value)
        {
            return new PaddingF(source.Left - value, source.Top - value, source.Right - value, source.Bottom - value);
        }

        public static PaddingF Subtract(this PaddingF source, Padding value)
        {
            return new PaddingF(source.Left - value.Left, source.Top - value.Top, source.Right - value.Right, source.Bottom - value.Bottom);
        }

        public static PaddingF Subtract(this PaddingF source, PaddingF value)
        {
            return new PaddingF(source.Left - value.Left, source.Top - value.Top, source.Right - value.Right, source.Bottom - value.Bottom);
        }

        /// <summary>
        /// Each (int) cast drops the fractional part toward zero, e.g. 2.9 becomes 2 and -2.9
        /// becomes -2, so converting back can lose up to one unit per edge.
        /// </summary>
        public static Padding ToPadding(this PaddingF source)
        {
            return new Padding((int)source.Left, (int)source.Top, (int)source.Right, (int)source.Bottom);
        }

        #endregion
    }
}
