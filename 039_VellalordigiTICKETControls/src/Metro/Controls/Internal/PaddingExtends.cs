/*
 * Extension methods that shrink (Deflate) or grow (Inflate) each side of a Padding and return a
 * new value, leaving the source unchanged.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Provides methods that extend <see cref="Padding"/>
    /// </summary>
    internal static class PaddingExtends
    {

        /// <summary>
        /// Subtracts each argument from the matching side, for example (5,5,5,5) deflated by
        /// (1,2,3,4) gives (4,3,2,1); the result is not clamped at zero.
        /// </summary>
        public static Padding Deflate(this Padding source, int left, int top, int right, int bottom)
        {
            return new Padding(source.Left - left, source.Top - top, source.Right - right, source.Bottom - bottom);
        }
        /// <summary>
        /// Subtracts the same amount from every side: (5,5,5,5) deflated by 2 gives (3,3,3,3).
        /// </summary>
        public static Padding Deflate(this Padding source, int value)
        {
            return new Padding(source.Left - value, source.Top - value, source.Right - value, source.Bottom - value);
        }
        /// <summary>
        /// Routes through the four-int overload, treating the Padding's sides as the amounts to
        /// remove.
        /// </summary>
        public static Padding Deflate(this Padding source, Padding value)
        {
            return Deflate(source, value.Left, value.Top, value.Right, value.Bottom);
        }
        /// <summary>
        /// Adds each argument to the matching side; the mirror of the four-int Deflate.
        /// </summary>
        public static Padding Inflate(this Padding source, int left, int top, int right, int bottom)
        {
           return new Padding(source.Left + left, source.Top + top, source.Right + right, source.Bottom + bottom);
        }
        public static Padding Inflate(this Padding source, int value)
        {
            return new Padding(source.Left + value, source.Top + value, source.Right + value, source.Bottom + value);
        }
        /// <summary>
        /// Routes through the four-int Inflate overload with the given Padding's sides.
        /// </summary>
        public static Padding Inflate(this Padding source, Padding value)
        {
            return Inflate(source, value.Left, value.Top, value.Right, value.Bottom);
        }
    }
}
