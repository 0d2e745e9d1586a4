using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    /// <summary>
    ///   Helper functions to help with Rectangles.
    /// </summary>
    public static class RectangleExtends
    {
        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source, Point value)
        {
            // Only the location moves; the size is kept. With no checked context, a sum past
            // int.MaxValue wraps around instead of throwing.
            return new Rectangle(source.X + value.X, source.Y + value.Y, source.Width, source.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source, PointF value)
        {
            // Each sum is worked out in float and then cast, and the cast truncates toward zero. X
            // 10 plus 2.7 gives 12, while X -10 plus 2.7 gives -7 rather than -8. The width and
            // height are kept exactly.
            return new Rectangle((int)(source.X + value.X),
                                 (int)(source.Y + value.Y),
                                 source.Width,
                                 source.Height);
        }

        /// <summary>This method adds the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source,
                                    Size value)
        {
            // This grows the rectangle around its centre: half of the extra size goes to each
            // side. The half uses integer division, so with an odd amount the extra pixel lands on
            // the right or bottom. Example: X 10, W 20 plus width 5 gives X 8, W 25, so the left
            // edge moves 2 and the right edge moves 3.
            return new Rectangle(source.X - value.Width / 2,
                                 source.Y - value.Height / 2,
                                 source.Width + value.Width,
                                 source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source,
                                    SizeF value)
        {
            // This is the same centred growth as the Size overload, but the half is worked out in
            // float and each edge is then truncated toward zero on its own. Example: X 10, W 20
            // plus width 5 gives X (int)7.5 = 7 and W 25, so the centre can move by one pixel.
            return new Rectangle((int)(source.X - value.Width / 2F),
                                 (int)(source.Y - value.Height / 2F),
                                 (int)(source.Width + value.Width),
                                 (int)(source.Height + value.Height));
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source, Rectangle value)
        {
            // All four fields are added one by one, so the location moves and the size grows at
            // the same time. It is not a geometric union; use Union for that.
            return new Rectangle(source.X + value.X,
                                 source.Y + value.Y,
                                 source.Width + value.Width,
                                 source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source,
                                    RectangleF value)
        {
            // Each field is summed in float and truncated toward zero on its own, so a fractional
            // offset and a fractional size can each lose up to almost one pixel.
            return new Rectangle((int)(source.X + value.X),
                                 (int)(source.Y + value.Y),
                                 (int)(source.Width + value.Width),
                                 (int)(source.Height + value.Height));
        }

        /// <summary>This method adds the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source,
                                    Padding value)
        {
            // Padding grows the rectangle outward on each side by that side's own value. Left and
            // Top move the origin back, while Horizontal (Left + Right) and Vertical (Top +
            // Bottom) widen it. Example: X 10, W 20 with padding L 2, R 3 gives X 8, W 25.
            // Subtract with the same Padding undoes this exactly.
            return new Rectangle(source.X - value.Left,
                                 source.Y - value.Top,
                                 source.Width + value.Horizontal,
                                 source.Height + value.Vertical);
        }

        /// <summary>This method adds the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static Rectangle Add(this Rectangle source,
                                    PaddingF value)
        {
            // This is the PaddingF form of the outward growth. The origin and size are truncated
            // toward zero separately, so the right edge (X + W) can end up one pixel off from the
            // exact sum.
            return new Rectangle((int)(source.X - value.Left),
                                 (int)(source.Y - value.Top),
                                 (int)(source.Width + value.Horizontal),
                                 (int)(source.Height + value.Vertical));
        }

        /// <summary>Centers the rectangle</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="target">The size</param>
        /// <returns>The centered rectangle</returns>
        public static Rectangle Center(this Rectangle source, Size target)
        {
            // The target size is placed so its centre matches the source's centre. If the target
            // is larger than the source, the offset is negative and the result sticks out on both
            // sides. The integer halving truncates toward zero, so an odd leftover puts the extra
            // pixel on the right or bottom. Example: W 21 and target 10 gives an offset of 5,
            // leaving 6 on the right.
            return new Rectangle(
                source.Left + (source.Width - target.Width) / 2,
                source.Top + (source.Height - target.Height) / 2,
                target.Width,
                target.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source, int value)
        {
            // Integer division truncates toward zero, so the location and size are each rounded on
            // their own, and the right edge may not equal the scaled old right edge. A value of 0
            // throws DivideByZeroException.
            return new Rectangle(source.X / value, source.Y / value, source.Width / value, source.Height / value);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source, float value)
        {
            // A float value of 0 produces infinities or NaN, and casting those to int gives an
            // undefined value instead of throwing. The results are truncated toward zero.
            return new Rectangle((int)(source.X / value),
                                 (int)(source.Y / value),
                                 (int)(source.Width / value),
                                 (int)(source.Height / value));
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source, Point value)
        {
            // X and Width are both divided by value.X, and Y and Height by value.Y, so the point
            // acts as a separate scale factor for each axis. A zero coordinate throws
            // DivideByZeroException.
            return new Rectangle(source.X / value.X, source.Y / value.Y, source.Width / value.X, source.Height / value.Y);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source,
                                       PointF value)
        {
            // This scales each axis by the matching PointF coordinate and truncates toward zero. A
            // zero coordinate gives a non-finite float, and its int cast is undefined.
            return new Rectangle((int)(source.X / value.X),
                                 (int)(source.Y / value.Y),
                                 (int)(source.Width / value.X),
                                 (int)(source.Height / value.Y));
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source, Size value)
        {
            // Width divides the horizontal fields and Height the vertical ones. A zero dimension
            // throws DivideByZeroException.
            return new Rectangle(source.X / value.Width, source.Y / value.Height, source.Width / value.Width,
                                 source.Height / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source,
                                       SizeF value)
        {
            // Each axis is divided by the matching SizeF dimension and truncated toward zero. A
            // zero dimension does not throw; it gives an undefined int.
            return new Rectangle((int)(source.X / value.Width),
                                 (int)(source.Y / value.Height),
                                 (int)(source.Width / value.Width),
                                 (int)(source.Height / value.Height));
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source, Rectangle value)
        {
            // This divides field by field, not by axis: X by value.X, Width by value.Width, and so
            // on. Any zero field in value throws DivideByZeroException, so value.X and value.Y
            // must be nonzero too.
            return new Rectangle(source.X / value.X, source.Y / value.Y, source.Width / value.Width,
                                 source.Height / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static Rectangle Divide(this Rectangle source,
                                       RectangleF value)
        {
            // This divides in float field by field and truncates. A zero field in value yields a
            // non-finite result before the cast instead of an exception.
            return new Rectangle((int)(source.X / value.X),
                                 (int)(source.Y / value.Y),
                                 (int)(source.Width / value.Width),
                                 (int)(source.Height / value.Height));
        }

        /// <summary>This method gets the intersection between the two rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="target">The target rectangle</param>
        public static Rectangle Intersection(this Rectangle source,
                                             Rectangle target)
        {
            // Takes the innermost edges of the two rectangles. When they do not overlap, FromLTRB
            // still returns a rectangle, with zero or negative width or height, never an empty
            // one. Example: X 0..10 and X 20..30 gives left 20, right 10, width -10. Callers must
            // check Width and Height before using the result.
            return Rectangle.FromLTRB(Math.Max(source.X, target.X), Math.Max(source.Y, target.Y),
                                      Math.Min(source.Right, target.Right), Math.Min(source.Bottom, target.Bottom));
        }

        /// <summary>This method gets the intersection between the two rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="target">The target rectangle</param>
        public static Rectangle Intersection(this Rectangle source,
                                             RectangleF target)
        {
            // Each edge is chosen in float and then truncated toward zero on its own. A fractional
            // target edge of 4.9 becomes 4, so the result can reach slightly past the target on
            // the right or bottom. Disjoint inputs give a zero or negative size here as well.
            return Rectangle.FromLTRB((int)Math.Max(source.X, target.X), (int)Math.Max(source.Y, target.Y),
                                      (int)Math.Min(source.Right, target.Right),
                                      (int)Math.Min(source.Bottom, target.Bottom));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source, int value)
        {
            // All four fields are scaled by the same factor. A negative factor turns the width and
            // height negative. Products past int range wrap around without an error.
            return new Rectangle(source.X * value, source.Y * value, source.Width * value, source.Height * value);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source, float value)
        {
            // Each product is worked out in float and truncated toward zero. Example: X 3, W 3
            // times 1.5 gives X 4 and W 4, while the right edge becomes 8 instead of 9.
            return new Rectangle((int)(source.X * value),
                                 (int)(source.Y * value),
                                 (int)(source.Width * value),
                                 (int)(source.Height * value));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source, Point value)
        {
            // Point.X scales X and Width, and Point.Y scales Y and Height, so each axis gets its
            // own factor.
            return new Rectangle(source.X * value.X, source.Y * value.Y, source.Width * value.X, source.Height * value.Y);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source,
                                         PointF value)
        {
            // The per-axis float scaling truncates toward zero, so the right and bottom edges can
            // drift by a pixel relative to the scaled location.
            return new Rectangle((int)(source.X * value.X),
                                 (int)(source.Y * value.Y),
                                 (int)(source.Width * value.X),
                                 (int)(source.Height * value.Y));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source, Size value)
        {
            // Size.Width scales the horizontal fields and Size.Height the vertical ones. Integer
            // overflow wraps around.
            return new Rectangle(source.X * value.Width, source.Y * value.Height, source.Width * value.Width,
                                 source.Height * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source,
                                         SizeF value)
        {
            // The per-axis scaling by SizeF is done in float, with each field then truncated
            // toward zero on its own.
            return new Rectangle((int)(source.X * value.Width),
                                 (int)(source.Y * value.Height),
                                 (int)(source.Width * value.Width),
                                 (int)(source.Height * value.Height));
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source, Rectangle value)
        {
            // This multiplies field by field, so X is scaled by value.X and Width by value.Width.
            // It is not a per-axis scale, and a zero location in value collapses the origin to 0.
            return new Rectangle(source.X * value.X, source.Y * value.Y, source.Width * value.Width,
                                 source.Height * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static Rectangle Multiply(this Rectangle source,
                                         RectangleF value)
        {
            // This multiplies in float field by field and truncates toward zero.
            return new Rectangle((int)(source.X * value.X),
                                 (int)(source.Y * value.Y),
                                 (int)(source.Width * value.Width),
                                 (int)(source.Height * value.Height));
        }

        /// <summary>Rotates the rectangle (placed within a display area) to the other side for the given display area.</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="displaySize">The display size</param>
        /// <returns>The rotated rectangle</returns>
        public static Rectangle RotateIn(this Rectangle source,
                                         Size displaySize)
        {
            // This mirrors the rectangle through the centre of a display area whose origin is 0,0.
            // The new left edge is the old gap to the right, and the new top edge is the old gap
            // to the bottom. The size is unchanged. Example: display 100x50 and rect X 10, W 20, Y
            // 5, H 10 gives X 70, Y 35.
            return new Rectangle(displaySize.Width - source.Right, displaySize.Height - source.Bottom, source.Width,
                                 source.Height);
        }

        /// <summary>Rotates the rectangle (placed within a display area) to the other side for the given display area.</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="displaySize">The display size</param>
        /// <returns>The rotated rectangle</returns>
        public static Rectangle RotateIn(this Rectangle source,
                                         SizeF displaySize)
        {
            // This mirrors the rectangle in float and then truncates toward zero. With a
            // fractional display size such as 100.6, the 0.6 is lost.
            return new Rectangle((int)(displaySize.Width - source.Right), (int)(displaySize.Height - source.Bottom),
                                 source.Width, source.Height);
        }

        /// <summary>Rotates the rectangle (placed within another rectangle) 90 degrees clockwise.</summary>
        /// <param name="source">The source</param>
        /// <param name="outerBounds">The outer bounds</param>
        /// <returns>A Rectangle.</returns>
        public static Rectangle RotateCw(this Rectangle source, Rectangle outerBounds)
        {
            // Width and Height are swapped for the quarter turn. The location is worked out from
            // the source's offset inside outerBounds.
            return new Rectangle(outerBounds.Right - (source.Y - outerBounds.Y + source.Height),
                                 outerBounds.Y + (source.X - outerBounds.X),
                                 source.Height,
                                 source.Width);
        }

        /// <summary>Rotates the rectangle (placed within another rectangle) 90 degrees counter-clockwise.</summary>
        /// <param name="source">The source</param>
        /// <param name="outerBounds">The outer bounds</param>
        /// <returns>A Rectangle.</returns>
        public static Rectangle RotateCcw(this Rectangle source, Rectangle outerBounds)
        {
            // Width and Height are swapped for the quarter turn. The location is based on the
            // source's position relative to outerBounds.
            return new Rectangle(outerBounds.X + (source.Y - outerBounds.Y),
                                 outerBounds.Bottom - (source.X - outerBounds.X + source.Width),
                                 source.Height,
                                 source.Width);
        }

        /// <summary>Rotates the rectangle (placed within another rectangle) 180 degrees.</summary>
        /// <param name="source">The source</param>
        /// <param name="outerBounds">The outer bounds</param>
        /// <returns>A Rectangle.</returns>
        public static Rectangle Rotate180(this Rectangle source, Rectangle outerBounds)
        {
            // A half turn keeps the size; only the location is recomputed against outerBounds.
            return new Rectangle(outerBounds.Right - (source.X - outerBounds.X + source.Width),
                                 outerBounds.Bottom - (source.Y - outerBounds.Y + source.Height),
                                 source.Width,
                                 source.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source, Point value)
        {
            // Only the location moves back; the size is kept. Subtract(Point) undoes Add(Point)
            // exactly.
            return new Rectangle(source.X - value.X, source.Y - value.Y, source.Width, source.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source, PointF value)
        {
            // The difference is worked out in float and truncated toward zero. Add then Subtract
            // with the same PointF can therefore fail to return to the original location.
            return new Rectangle((int)(source.X - value.X),
                                 (int)(source.Y - value.Y),
                                 source.Width,
                                 source.Height);
        }

        /// <summary>This method subtracts the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source,
                                         Size value)
        {
            // This shrinks around the centre, the reverse of Add(Size). Half of the amount is
            // taken from each side using integer division. Example: X 10, W 20 minus 5 gives X 12,
            // W 15. A size larger than the rectangle makes the width or height negative.
            return new Rectangle(source.X + value.Width / 2,
                                 source.Y + value.Height / 2,
                                 source.Width - value.Width,
                                 source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source,
                                         SizeF value)
        {
            // This is the same centred shrink in float, truncated per field. Odd or fractional
            // amounts can move the centre by one pixel compared with the integer overload.
            return new Rectangle((int)(source.X + value.Width / 2F),
                                 (int)(source.Y + value.Height / 2F),
                                 (int)(source.Width - value.Width),
                                 (int)(source.Height - value.Height));
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source, Rectangle value)
        {
            // This subtracts field by field: the location moves back and the size shrinks at the
            // same time. The result can have a negative size.
            return new Rectangle(source.X - value.X,
                                 source.Y - value.Y,
                                 source.Width - value.Width,
                                 source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source,
                                         RectangleF value)
        {
            // This subtracts in float field by field and truncates toward zero.
            return new Rectangle((int)(source.X - value.X),
                                 (int)(source.Y - value.Y),
                                 (int)(source.Width - value.Width),
                                 (int)(source.Height - value.Height));
        }

        /// <summary>This method subtracts the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source,
                                         Padding value)
        {
            // This shrinks inward by each side's padding, the usual way to get a client or content
            // area. Example: X 0, W 100 with padding L 5, R 10 gives X 5, W 85. Padding wider than
            // the rectangle gives a negative size.
            return new Rectangle(source.X + value.Left,
                                 source.Y + value.Top,
                                 source.Width - value.Horizontal,
                                 source.Height - value.Vertical);
        }

        /// <summary>This method subtracts the specified [value] to the size of the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static Rectangle Subtract(this Rectangle source,
                                         PaddingF value)
        {
            // This is the inward shrink with PaddingF. The origin and size are truncated
            // separately, so the inner right edge can be off by one pixel.
            return new Rectangle((int)(source.X + value.Left),
                                 (int)(source.Y + value.Top),
                                 (int)(source.Width - value.Horizontal),
                                 (int)(source.Height - value.Vertical));
        }

        /// <summary>This method converts the specified [value] to a RectangleF.</summary>
        /// <param name="value">The [value] to convert</param>
        public static RectangleF ToRectangleF(this Rectangle value)
        {
            // Every int fits in a float without losing anything in normal screen ranges, so this
            // conversion is exact for layout values.
            return new RectangleF(value.X, value.Y, value.Width, value.Height);
        }

        /// <summary>This method converts the specified [value] to a SizeF.</summary>
        /// <param name="value">The [value] to convert</param>
        public static SizeF ToSizeF(this Rectangle value)
        {
            // The location is dropped; only the width and height carry over.
            return new SizeF(value.Width, value.Height);
        }

        /// <summary>This method gets the union between the current rectangle and the specified [targets], where the union is the minumum rectangle that includes all the rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="targets">The other rectangles</param>
        public static Rectangle Union(this Rectangle source, params Rectangle[] targets)
        {
            // The params array is null only when it is passed explicitly as null. A call with no
            // extra arguments passes an empty array and returns the source unchanged.
            if (targets == null) throw new ArgumentNullException ("targets");
            // The running bounds start from the source, so the result always contains the source,
            // even when a target has a negative or zero size.
            int left = source.X;
            int top = source.Y;
            int right = source.Right;
            int bottom = source.Bottom;
            // Each edge is extended on its own pass, so the result is the bounding box of all
            // edges, not of any single rectangle. Order and duplicate targets do not change the
            // result.
            foreach (Rectangle target in targets.Where(target => target.X < left))
                        left = target.X;
            foreach (Rectangle target in targets.Where(target => target.Y < top))
                        top = target.Y;
            foreach (Rectangle target in targets.Where(target => target.Right > right))
                        right = target.Right;
            foreach (Rectangle target in targets.Where(target => target.Bottom > bottom))
                        bottom = target.Bottom;
            // FromLTRB turns the collected edges back into a location and size. Left never exceeds
            // right here, because both start from the source's edges.
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>This method gets the union between the current rectangle and the specified [targets], where the union is the minumum rectangle that includes all the rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="targets">The other rectangles</param>
        public static Rectangle Union(this Rectangle source, params RectangleF[] targets)
        {
            // A null array is rejected, while an empty one returns the source.
            if (targets == null) throw new ArgumentNullException ("targets");
            int left = source.X;
            int top = source.Y;
            int right = source.Right;
            int bottom = source.Bottom;
            // The float targets are compared against the int bounds. The winning edge is then
            // truncated toward zero, so a fractional left or top edge such as 4.5 becomes 4, but
            // 4.5 on the right becomes 4 and can cut off part of that target.
            foreach (RectangleF target in targets.Where(target => target.X < left))
                        left = (int)target.X;
            foreach (RectangleF target in targets.Where(target => target.Y < top))
                        top = (int)target.Y;
            foreach (RectangleF target in targets.Where(target => target.Right > right))
                        right = (int)target.Right;
            foreach (RectangleF target in targets.Where(target => target.Bottom > bottom))
                        bottom = (int)target.Bottom;
            // Later passes compare against the already truncated bounds, so a target right edge of
            // 10.5 against 10 still wins and stays 10.
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
