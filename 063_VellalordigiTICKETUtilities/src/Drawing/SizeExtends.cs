/*
 * Extension methods on System.Drawing.Size that combine a size component-wise with scalars, points
 * and other sizes, center it in a rectangle, test whether one size fits in another, and convert it
 * to points, rectangles and SizeF. Each method reads only its arguments and returns a new value,
 * so there is no shared state and no required call order. Integer overloads stay in exact int
 * arithmetic. Overloads taking float, PointF or SizeF compute in float and truncate each component
 * back to int with a cast. The CenterIn overloads that take a size build a rectangle at the origin
 * and delegate to the matching rectangle overload.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    public static class SizeExtends
    {
        public static Size Add(this Size source, int value)
        {
            return new Size(source.Width + value, source.Height + value);
        }

        /// <summary>
        /// The sum is computed in float, and the cast truncates toward zero rather than rounding,
        /// so 10 + 2.7f gives 12 and 0 + (-0.5f) gives 0.
        /// </summary>
        public static Size Add(this Size source, float value)
        {
            return new Size(
                (int)(source.Width + value),
                (int)(source.Height + value));
        }

        /// <summary>
        /// Width pairs with X and Height with Y, so each axis grows by its own amount.
        /// </summary>
        public static Size Add(this Size source, Point value)
        {
            return new Size(
                source.Width + value.X,
                source.Height + value.Y);
        }

        public static Size Add(this Size source, PointF value)
        {
            return new Size(
                (int)(source.Width + value.X),
                (int)(source.Height + value.Y));
        }

        public static Size Add(this Size source, Size value)
        {
            return new Size(
                source.Width + value.Width,
                source.Height + value.Height);
        }

        public static Size Add(this Size source, SizeF value)
        {
            return new Size(
                (int)(source.Width + value.Width),
                (int)(source.Height + value.Height));
        }

        /// <summary>
        /// Wraps target as a rectangle at (0,0), so the returned location is an offset inside
        /// target's own space.
        /// </summary>
        public static Rectangle CenterIn(this Size source, Size target)
        {
            return CenterIn(source, new Rectangle(0, 0, target.Width, target.Height));
        }

        /// <summary>
        /// The float target routes to the RectangleF overload, which keeps fractional offsets
        /// instead of truncating them.
        /// </summary>
        public static RectangleF CenterIn(this Size source, SizeF target)
        {
            return CenterIn(source, new RectangleF(0, 0, target.Width, target.Height));
        }

        /// <summary>
        /// Each offset is half the leftover space, using integer division that truncates toward
        /// zero. A 4x4 source in a 10x10 target at (0,0) lands at (3,3). A 15-wide source in a
        /// 10-wide target gets (10-15)/2 = -2, so an oversize source starts before the target's
        /// edge and overhangs it.
        /// </summary>
        public static Rectangle CenterIn(this Size source, Rectangle target)
        {
            return new Rectangle(
                target.Left + (target.Width - source.Width) / 2,
                target.Top + (target.Height - source.Height) / 2,
                source.Width,
                source.Height);
        }

        /// <summary>
        /// The leftover space is computed in float here, so a 15-wide source in a 10-wide target
        /// starts exactly 2.5 before the target's Left.
        /// </summary>
        public static RectangleF CenterIn(this Size source, RectangleF target)
        {
            return new RectangleF(
                target.Left + (target.Width - source.Width) / 2,
                target.Top + (target.Height - source.Height) / 2,
                source.Width,
                source.Height);
        }

        /// <summary>
        /// True only when both dimensions fit. Equal sizes count as contained, and a target that is
        /// wider but shorter returns false.
        /// </summary>
        public static bool Contains(this Size source, Size target)
        {
            return (source.Width >= target.Width && source.Height >= target.Height);
        }

        /// <summary>
        /// Each int dimension is widened to float for the comparison, so a width of 10 contains
        /// 10.0f but not 10.1f.
        /// </summary>
        public static bool Contains(this Size source, SizeF target)
        {
            return (source.Width >= target.Width && source.Height >= target.Height);
        }

        /// <summary>
        /// Integer division truncates each component, so 7x5 divided by 2 gives 3x2. A zero divisor
        /// throws DivideByZeroException.
        /// </summary>
        public static Size Divide(this Size source, int value)
        {
            return new Size(source.Width / value, source.Height / value);
        }

        /// <summary>
        /// The division runs in float, so 7x5 / 2f gives 3.5x2.5, which is truncated to 3x2. A zero
        /// divisor does not throw at the division step.
        /// </summary>
        public static Size Divide(this Size source, float value)
        {
            return new Size(
                (int)(source.Width / value),
                (int)(source.Height / value));
        }

        /// <summary>
        /// Width is divided by X and Height by Y. Either coordinate being zero throws
        /// DivideByZeroException.
        /// </summary>
        public static Size Divide(this Size source, Point value)
        {
            return new Size(
                source.Width / value.X,
                source.Height / value.Y);
        }

        public static Size Divide(this Size source, PointF value)
        {
            return new Size(
                (int)(source.Width / value.X),
                (int)(source.Height / value.Y));
        }

        public static Size Divide(this Size source, Size value)
        {
            return new Size(
                source.Width / value.Width,
                source.Height / value.Height);
        }

        public static Size Divide(this Size source, SizeF value)
        {
            return new Size(
                (int)(source.Width / value.Width),
                (int)(source.Height / value.Height));
        }

        public static Size Max(this Size source, Size value)
        {
            return new Size(
                System.Math.Max(source.Width, value.Width),
                System.Math.Max(source.Height, value.Height));
        }

        /// <summary>
        /// Math.Max runs on floats and the result is then truncated, so it can end up below the
        /// larger input: a 10x10 source against 10.9x5 picks 10.9 and 10, then returns 10x10.
        /// </summary>
        public static Size Max(this Size source, SizeF value)
        {
            return new Size(
                (int)System.Math.Max(source.Width, value.Width),
                (int)System.Math.Max(source.Height, value.Height));
        }

        public static Size Min(this Size source, Size value)
        {
            return new Size(
                System.Math.Min(source.Width, value.Width),
                System.Math.Min(source.Height, value.Height));
        }

        /// <summary>
        /// A 10x10 source against 9.5x20 picks 9.5 and 10, which truncate to 9x10.
        /// </summary>
        public static Size Min(this Size source, SizeF value)
        {
            return new Size(
                (int)System.Math.Min(source.Width, value.Width),
                (int)System.Math.Min(source.Height, value.Height));
        }

        /// <summary>
        /// Exact integer scaling, so 5x3 times 2 gives 10x6.
        /// </summary>
        public static Size Multiply(this Size source, int value)
        {
            return new Size(source.Width * value, source.Height * value);
        }

        /// <summary>
        /// Fractional factors are truncated after scaling, so 5x3 times 1.5f is 7.5x4.5 and returns
        /// 7x4.
        /// </summary>
        public static Size Multiply(this Size source, float value)
        {
            return new Size(
                (int)(source.Width * value),
                (int)(source.Height * value));
        }

        public static Size Multiply(this Size source, Point value)
        {
            return new Size(
                source.Width * value.X,
                source.Height * value.Y);
        }

        public static Size Multiply(this Size source, PointF value)
        {
            return new Size(
                (int)(source.Width * value.X),
                (int)(source.Height * value.Y));
        }

        public static Size Multiply(this Size source, Size value)
        {
            return new Size(
                source.Width * value.Width,
                source.Height * value.Height);
        }

        /// <summary>
        /// Each axis is multiplied in float and then truncated, so 5x3 times 0.5x0.5 gives 2.5x1.5,
        /// returned as 2x1.
        /// </summary>
        public static Size Multiply(this Size source, SizeF value)
        {
            return new Size(
                (int)(source.Width * value.Width),
                (int)(source.Height * value.Height));
        }

        /// <summary>
        /// Returns the space left in displaySize after source on each axis. A 30x20 source in a
        /// 100x50 display gives 70x30, and a component goes negative when source is the larger one.
        /// </summary>
        public static Size RotateIn(this Size source, Size displaySize)
        {
            return new Size(
                displaySize.Width - source.Width,
                displaySize.Height - source.Height);
        }

        public static Size RotateIn(this Size source, SizeF displaySize)
        {
            return new Size(
                (int)(displaySize.Width - source.Width),
                (int)(displaySize.Height - source.Height));
        }

        public static Size Subtract(this Size source, int value)
        {
            return new Size(source.Width - value, source.Height - value);
        }

        /// <summary>
        /// Separate amounts let each axis shrink differently, so 100x50 minus (10, 4) gives 90x46.
        /// </summary>
        public static Size Subtract(this Size source, int width, int height)
        {
            return new Size(source.Width - width, source.Height - height);
        }

        /// <summary>
        /// Truncation happens after subtracting, so 10 - 0.5f gives 9.5, which returns 9.
        /// </summary>
        public static Size Subtract(this Size source, float value)
        {
            return new Size(
                (int)(source.Width - value),
                (int)(source.Height - value));
        }

        public static Size Subtract(this Size source, float width, float height)
        {
            return new Size(
                (int)(source.Width - width),
                (int)(source.Height - height));
        }

        public static Size Subtract(this Size source, Point value)
        {
            return new Size(
                source.Width - value.X,
                source.Height - value.Y);
        }

        public static Size Subtract(this Size source, PointF value)
        {
            return new Size(
                (int)(source.Width - value.X),
                (int)(source.Height - value.Y));
        }

        /// <summary>
        /// Components can go negative because Size allows them: 5x5 minus 8x2 gives -3x3.
        /// </summary>
        public static Size Subtract(this Size source, Size value)
        {
            return new Size(
                source.Width - value.Width,
                source.Height - value.Height);
        }

        public static Size Subtract(this Size source, SizeF value)
        {
            return new Size(
                (int)(source.Width - value.Width),
                (int)(source.Height - value.Height));
        }

        /// <summary>
        /// Width maps to X and Height to Y, giving the point at that offset from the origin.
        /// </summary>
        public static Point ToPoint(this Size source)
        {
            return new Point(source.Width, source.Height);
        }

        public static PointF ToPointF(this Size source)
        {
            return new PointF(source.Width, source.Height);
        }

        public static Rectangle ToRectangle(this Size value)
        {
            return new Rectangle(0, 0, value.Width, value.Height);
        }

        /// <summary>
        /// The location is the top-left padding, and the size shrinks by Horizontal (Left+Right)
        /// and Vertical (Top+Bottom). A 100x50 size with 5 on every side gives (5,5,90,40). Padding
        /// larger than the size yields a negative width or height.
        /// </summary>
        public static Rectangle ToRectangle(this Size value, Padding padding)
        {
            return new Rectangle(padding.Left, padding.Top,
                value.Width - padding.Horizontal,
                value.Height - padding.Vertical);
        }

        /// <summary>
        /// PaddingF's float Left and Top are truncated for the location. The reduced size is
        /// computed in float and truncated separately.
        /// </summary>
        public static Rectangle ToRectangle(this Size value, PaddingF padding)
        {
            return new Rectangle((int)padding.Left, (int)padding.Top,
                (int)(value.Width - padding.Horizontal),
                (int)(value.Height - padding.Vertical));
        }

        public static RectangleF ToRectangleF(this Size value)
        {
            return new RectangleF(0, 0, value.Width, value.Height);
        }

        /// <summary>
        /// Uses the same inset as the Padding overload of ToRectangle, but the values stay in
        /// float.
        /// </summary>
        public static RectangleF ToRectangleF(this Size value, Padding padding)
        {
            return new RectangleF(padding.Left, padding.Top,
                value.Width - padding.Horizontal,
                value.Height - padding.Vertical);
        }

        public static RectangleF ToRectangleF(this Size value, PaddingF padding)
        {
            return new RectangleF(padding.Left, padding.Top,
                value.Width - padding.Horizontal,
                value.Height - padding.Vertical);
        }

        /// <summary>
        /// Every int converts to float, though magnitudes beyond 2^24 can lose precision.
        /// </summary>
        public static SizeF ToSizeF(this Size source)
        {
            return new SizeF(source.Width, source.Height);
        }
    }
}
