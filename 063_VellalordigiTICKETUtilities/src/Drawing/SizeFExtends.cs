/*
 * Extension methods on System.Drawing.SizeF that mirror those on Size: component-wise arithmetic
 * with scalars, points and sizes, centering in a rectangle, containment tests and conversions. All
 * arithmetic stays in float and returns a new SizeF. Int arguments are widened, and nothing is
 * truncated until ToPoint, ToRectangle or ToSize convert back to int. The methods are independent
 * and share no state, so there is no call order. The CenterIn overloads that take a size place
 * target at the origin and delegate to the rectangle overloads.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    public static class SizeFExtends
    {
        public static SizeF Add(this SizeF source, float value)
        {
            return new SizeF(source.Width + value, source.Height + value);
        }

        /// <summary>
        /// The int is widened to float, so the result matches the float overload for the same
        /// number.
        /// </summary>
        public static SizeF Add(this SizeF source, int value)
        {
            return new SizeF(source.Width + value, source.Height + value);
        }

        /// <summary>
        /// Each axis changes by its own amount, so 10x20 plus (1.5f, -2f) gives 11.5x18.
        /// </summary>
        public static SizeF Add(this SizeF source, float width, float height)
        {
            return new SizeF(source.Width + width, source.Height + height);
        }

        public static SizeF Add(this SizeF source, PointF value)
        {
            return new SizeF(
                source.Width + value.X,
                source.Height + value.Y);
        }

        public static SizeF Add(this SizeF source, Point value)
        {
            return new SizeF(
                source.Width + value.X,
                source.Height + value.Y);
        }

        public static SizeF Add(this SizeF source, SizeF value)
        {
            return new SizeF(
                source.Width + value.Width,
                source.Height + value.Height);
        }

        public static SizeF Add(this SizeF source, Size value)
        {
            return new SizeF(
                source.Width + value.Width,
                source.Height + value.Height);
        }

        public static RectangleF CenterIn(this SizeF source, SizeF target)
        {
            return CenterIn(source, new RectangleF(0, 0, target.Width, target.Height));
        }

        /// <summary>
        /// Building an integer Rectangle makes the call resolve to the Rectangle overload rather
        /// than the RectangleF one. The offsets are still computed in float.
        /// </summary>
        public static RectangleF CenterIn(this SizeF source, Size target)
        {
            return CenterIn(source, new Rectangle(0, 0, target.Width, target.Height));
        }

        /// <summary>
        /// Offsets are half the remaining space in float, so a 4x4 source in a 10x10 target at
        /// (2,2) starts at (5,5). A larger source gets negative offsets and overhangs evenly on
        /// both sides.
        /// </summary>
        public static RectangleF CenterIn(this SizeF source, RectangleF target)
        {
            return new RectangleF(
                target.Left + (target.Width - source.Width) / 2,
                target.Top + (target.Height - source.Height) / 2,
                source.Width,
                source.Height);
        }

        /// <summary>
        /// Integer target edges are widened to float, so nothing is truncated: a 3-wide source in a
        /// 10-wide target starts 3.5 in from Left.
        /// </summary>
        public static RectangleF CenterIn(this SizeF source, Rectangle target)
        {
            return new RectangleF(
                target.Left + (target.Width - source.Width) / 2,
                target.Top + (target.Height - source.Height) / 2,
                source.Width,
                source.Height);
        }

        /// <summary>
        /// Both dimensions must fit, and equal values count as contained.
        /// </summary>
        public static bool Contains(this SizeF source, SizeF target)
        {
            return (source.Width >= target.Width && source.Height >= target.Height);
        }

        public static bool Contains(this SizeF source, Size target)
        {
            return (source.Width >= target.Width && source.Height >= target.Height);
        }

        /// <summary>
        /// Float division by zero does not throw. It yields infinity, or NaN for 0/0.
        /// </summary>
        public static SizeF Divide(this SizeF source, float value)
        {
            return new SizeF(source.Width / value, source.Height / value);
        }

        /// <summary>
        /// The int divisor is widened to float, so 7x5 / 2 gives 3.5x2.5 rather than integer
        /// division.
        /// </summary>
        public static SizeF Divide(this SizeF source, int value)
        {
            return new SizeF(source.Width / value, source.Height / value);
        }

        /// <summary>
        /// Width is divided by X and Height by Y. A zero coordinate yields infinity or NaN instead
        /// of throwing.
        /// </summary>
        public static SizeF Divide(this SizeF source, PointF value)
        {
            return new SizeF(
                source.Width / value.X,
                source.Height / value.Y);
        }

        public static SizeF Divide(this SizeF source, Point value)
        {
            return new SizeF(
                source.Width / value.X,
                source.Height / value.Y);
        }

        public static SizeF Divide(this SizeF source, SizeF value)
        {
            return new SizeF(
                source.Width / value.Width,
                source.Height / value.Height);
        }

        public static SizeF Divide(this SizeF source, Size value)
        {
            return new SizeF(
                source.Width / value.Width,
                source.Height / value.Height);
        }

        /// <summary>
        /// Each axis is maximized independently, so the result may match neither input: 10x2
        /// against 4x8 gives 10x8.
        /// </summary>
        public static SizeF Max(this SizeF source, SizeF value)
        {
            return new SizeF(
                System.Math.Max(source.Width, value.Width),
                System.Math.Max(source.Height, value.Height));
        }

        public static SizeF Max(this SizeF source, Size value)
        {
            return new SizeF(
                System.Math.Max(source.Width, value.Width),
                System.Math.Max(source.Height, value.Height));
        }

        /// <summary>
        /// Each axis is minimized independently, so 10x2 against 4x8 gives 4x2.
        /// </summary>
        public static SizeF Min(this SizeF source, SizeF value)
        {
            return new SizeF(
                System.Math.Min(source.Width, value.Width),
                System.Math.Min(source.Height, value.Height));
        }

        public static SizeF Min(this SizeF source, Size value)
        {
            return new SizeF(
                System.Math.Min(source.Width, value.Width),
                System.Math.Min(source.Height, value.Height));
        }

        /// <summary>
        /// Both axes are scaled by the same factor with no rounding, so 5x3 times 1.5f gives
        /// 7.5x4.5.
        /// </summary>
        public static SizeF Multiply(this SizeF source, float value)
        {
            return new SizeF(source.Width * value, source.Height * value);
        }

        public static SizeF Multiply(this SizeF source, int value)
        {
            return new SizeF(source.Width * value, source.Height * value);
        }

        public static SizeF Multiply(this SizeF source, PointF value)
        {
            return new SizeF(
                source.Width * value.X,
                source.Height * value.Y);
        }

        public static SizeF Multiply(this SizeF source, Point value)
        {
            return new SizeF(
                source.Width * value.X,
                source.Height * value.Y);
        }

        public static SizeF Multiply(this SizeF source, SizeF value)
        {
            return new SizeF(
                source.Width * value.Width,
                source.Height * value.Height);
        }

        public static SizeF Multiply(this SizeF source, Size value)
        {
            return new SizeF(
                source.Width * value.Width,
                source.Height * value.Height);
        }

        /// <summary>
        /// Returns displaySize minus source per axis, so a 30x20 source in 100x50 gives 70x30. A
        /// component goes negative when source exceeds the display.
        /// </summary>
        public static SizeF RotateIn(this SizeF source, SizeF displaySize)
        {
            return new SizeF(
                displaySize.Width - source.Width,
                displaySize.Height - source.Height);
        }

        public static SizeF RotateIn(this SizeF source, Size displaySize)
        {
            return new SizeF(
                displaySize.Width - source.Width,
                displaySize.Height - source.Height);
        }

        public static SizeF Subtract(this SizeF source, float value)
        {
            return new SizeF(
                source.Width - value,
                source.Height - value);
        }

        public static SizeF Subtract(this SizeF source, int value)
        {
            return new SizeF(
                source.Width - value,
                source.Height - value);
        }

        public static SizeF Subtract(this SizeF source, PointF value)
        {
            return new SizeF(
                source.Width - value.X,
                source.Height - value.Y);
        }

        public static SizeF Subtract(this SizeF source, Point value)
        {
            return new SizeF(
                source.Width - value.X,
                source.Height - value.Y);
        }

        public static SizeF Subtract(this SizeF source, SizeF value)
        {
            return new SizeF(
                source.Width - value.Width,
                source.Height - value.Height);
        }

        public static SizeF Subtract(this SizeF source, Size value)
        {
            return new SizeF(
                source.Width - value.Width,
                source.Height - value.Height);
        }

        /// <summary>
        /// The casts truncate toward zero, so 2.9x-2.9 becomes (2,-2).
        /// </summary>
        public static Point ToPoint(this SizeF source)
        {
            return new Point((int)source.Width, (int)source.Height);
        }

        public static PointF ToPointF(this SizeF source)
        {
            return new PointF(source.Width, source.Height);
        }

        public static Rectangle ToRectangle(this SizeF value)
        {
            return new Rectangle(0, 0, (int)value.Width, (int)value.Height);
        }

        /// <summary>
        /// Padding.Horizontal and Vertical are the sums of opposite edges, and the float difference
        /// is truncated. A 100.7x50 size with 5 all round gives (5,5,90,40).
        /// </summary>
        public static Rectangle ToRectangle(this SizeF value, Padding padding)
        {
            return new Rectangle(padding.Left, padding.Top,
                (int)(value.Width - padding.Horizontal),
                (int)(value.Height - padding.Vertical));
        }

        /// <summary>
        /// The PaddingF location and the reduced size are truncated separately, so fractions in
        /// each are dropped on their own.
        /// </summary>
        public static Rectangle ToRectangle(this SizeF value, PaddingF padding)
        {
            return new Rectangle((int)padding.Left, (int)padding.Top,
                (int)(value.Width - padding.Horizontal),
                (int)(value.Height - padding.Vertical));
        }

        public static RectangleF ToRectangleF(this SizeF value)
        {
            return new RectangleF(0, 0, value.Width, value.Height);
        }

        /// <summary>
        /// Keeps full float precision, so a 100.5x50 size with 5 all round gives (5,5,90.5,40).
        /// </summary>
        public static RectangleF ToRectangleF(this SizeF value, Padding padding)
        {
            return new RectangleF(
                padding.Left, padding.Top,
                value.Width - padding.Horizontal,
                value.Height - padding.Vertical);
        }

        public static RectangleF ToRectangleF(this SizeF value, PaddingF padding)
        {
            return new RectangleF(
                padding.Left, padding.Top,
                value.Width - padding.Horizontal,
                value.Height - padding.Vertical);
        }

        /// <summary>
        /// Truncates each component toward zero rather than rounding, so 12.9x7.1 becomes 12x7.
        /// </summary>
        public static Size ToSize(this SizeF source)
        {
            return new Size((int)source.Width, (int)source.Height);
        }

        public static SizeF ToSizeF(this SizeF source)
        {
            return new SizeF(source.Width, source.Height);
        }
    }
}
