using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    /// <summary>
    ///   Helper functions to help with Padding.
    /// </summary>
    public static class PaddingExtends
    {
        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to add</param>
        public static Padding Add(this Padding source, int value)
        {
            // The same amount goes on every side, so Horizontal and Vertical each grow by twice
            // the value. A negative value can make the sides negative.
            return new Padding(source.Left + value, source.Top + value, source.Right + value, source.Bottom + value);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to add</param>
        public static Padding Add(this Padding source, float value)
        {
            // The float sum is truncated toward zero, so adding 0.9 to 0 leaves 0. Small
            // fractional steps do not build up through repeated calls.
            return new Padding((int)(source.Left + value),
                               (int)(source.Top + value),
                               (int)(source.Right + value),
                               (int)(source.Bottom + value));
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to add</param>
        public static Padding Add(this Padding source,
                                  Padding value)
        {
            // This adds side by side.
            return new Padding(source.Left + value.Left,
                               source.Top + value.Top,
                               source.Right + value.Right,
                               source.Bottom + value.Bottom);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to add</param>
        public static Padding Add(this Padding source,
                                  PaddingF value)
        {
            // Each side is summed in float and truncated toward zero on its own.
            return new Padding((int)(source.Left + value.Left),
                               (int)(source.Top + value.Top),
                               (int)(source.Right + value.Right),
                               (int)(source.Bottom + value.Bottom));
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to divide</param>
        public static Padding Divide(this Padding source, int value)
        {
            // Integer division truncates; a Padding with Left 5 divided by 2 gives 2. A value of 0
            // throws DivideByZeroException.
            return new Padding(source.Left / value,
                               source.Top / value,
                               source.Right / value,
                               source.Bottom / value);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to divide</param>
        public static Padding Divide(this Padding source, float value)
        {
            // The quotient is truncated toward zero. A value of 0 gives an undefined int instead
            // of throwing.
            return new Padding((int)(source.Left / value),
                               (int)(source.Top / value),
                               (int)(source.Right / value),
                               (int)(source.Bottom / value));
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to divide</param>
        public static Padding Divide(this Padding source,
                                     Size value)
        {
            // Size.Width divides the left and right sides, and Size.Height divides the top and
            // bottom. A zero dimension throws.
            return new Padding(source.Left / value.Width,
                               source.Top / value.Height,
                               source.Right / value.Width,
                               source.Bottom / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to divide</param>
        public static Padding Divide(this Padding source,
                                     SizeF value)
        {
            // This divides per axis, like the Size overload, in float with truncation.
            return new Padding((int)(source.Left / value.Width),
                               (int)(source.Top / value.Height),
                               (int)(source.Right / value.Width),
                               (int)(source.Bottom / value.Height));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to multiply</param>
        public static Padding Multiply(this Padding source, int value)
        {
            // This scales every side by the same integer factor.
            return new Padding(source.Left * value,
                               source.Top * value,
                               source.Right * value,
                               source.Bottom * value);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to multiply</param>
        public static Padding Multiply(this Padding source, float value)
        {
            // This scales every side and truncates toward zero, so 3 × 1.5 gives 4.
            return new Padding((int)(source.Left * value),
                               (int)(source.Top * value),
                               (int)(source.Right * value),
                               (int)(source.Bottom * value));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to multiply</param>
        public static Padding Multiply(this Padding source,
                                       Size value)
        {
            // Size.Width scales the left and right sides, and Size.Height scales the top and
            // bottom.
            return new Padding(source.Left * value.Width,
                               source.Top * value.Height,
                               source.Right * value.Width,
                               source.Bottom * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to multiply</param>
        public static Padding Multiply(this Padding source,
                                       SizeF value)
        {
            // This scales each axis by the matching SizeF dimension and truncates each side toward
            // zero.
            return new Padding((int)(source.Left * value.Width),
                               (int)(source.Top * value.Height),
                               (int)(source.Right * value.Width),
                               (int)(source.Bottom * value.Height));
        }

        /// <summary>This method subtracts the specified [value] from the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to subtract</param>
        public static Padding Subtract(this Padding source, int value)
        {
            // The same amount is removed from every side, and the result may go below zero.
            return new Padding(source.Left - value, source.Top - value, source.Right - value, source.Bottom - value);
        }

        /// <summary>This method subtracts the specified [value] from the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to subtract</param>
        public static Padding Subtract(this Padding source, float value)
        {
            // The float difference is truncated toward zero, so 0 minus 0.5 gives 0, not -1.
            return new Padding((int)(source.Left - value),
                               (int)(source.Top - value),
                               (int)(source.Right - value),
                               (int)(source.Bottom - value));
        }

        /// <summary>This method subtracts the specified [value] from the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to subtract</param>
        public static Padding Subtract(this Padding source,
                                       Padding value)
        {
            // This subtracts side by side and reverses Add(Padding).
            return new Padding(source.Left - value.Left,
                               source.Top - value.Top,
                               source.Right - value.Right,
                               source.Bottom - value.Bottom);
        }

        /// <summary>This method subtracts the specified [value] from the specified [source].</summary>
        /// <param name="source">The current padding</param>
        /// <param name="value">The [value] to subtract</param>
        public static Padding Subtract(this Padding source,
                                       PaddingF value)
        {
            // Each side is subtracted in float and truncated toward zero on its own.
            return new Padding((int)(source.Left - value.Left),
                               (int)(source.Top - value.Top),
                               (int)(source.Right - value.Right),
                               (int)(source.Bottom - value.Bottom));
        }

        /// <summary>This method converts the specified [source] to a PaddingF.</summary>
        /// <param name="source">The current padding</param>
        public static PaddingF ToPaddingF(this Padding source)
        {
            // Each int side is carried over in the order Left, Top, Right, Bottom, the same order
            // the Padding constructor takes.
            return new PaddingF(source.Left, source.Top, source.Right, source.Bottom);
        }
    }
}
