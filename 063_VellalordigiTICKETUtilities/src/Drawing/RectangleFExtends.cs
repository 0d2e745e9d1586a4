using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
    /// <summary>
    ///   Helper functions to help with RectangleF.
    /// </summary>
    public static class RectangleFExtends
    {
        /// <summary>This method gets the location of the specified [source].</summary>
        /// <param name="source">The current source</param>
        public static PointF GetLocation(this RectangleF source)
        {
            return source.Location;
        }

        /// <summary>This method gets the size of the specified [source].</summary>
        /// <param name="source">The current source</param>
        public static SizeF GetSize(this RectangleF source)
        {
            return source.Size;
        }

        /// <summary>This method converts the specified [source] to a Rectangle.</summary>
        /// <param name="source">The current source</param>
        public static Rectangle ToRectangle(this RectangleF source)
        {
            // Each field is truncated toward zero on its own, not rounded. X 1.9, W 1.9 gives X 1,
            // W 1, so the right edge moves from 3.8 to 2. Use the source's Right when edges matter
            // more than size.
            return new Rectangle((int)source.X, (int)source.Y, (int)source.Width, (int)source.Height);
        }

        /// <summary>This method converts the specified [source] to a SizeF.</summary>
        /// <param name="value">The [value] to convert</param>
        public static SizeF ToSizeF(this RectangleF value)
        {
            return new SizeF(value.Width, value.Height);
        }

        /// <summary>This method converts the specified [source] to a Size.</summary>
        /// <param name="value">The [value] to convert</param>
        public static Size ToSize(this RectangleF value)
        {
            // The dimensions are truncated toward zero; the location is ignored.
            return new Size((int)value.Width, (int)value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source, Point value)
        {
            // Only the location moves; the size is kept exactly. The int coordinates widen to
            // float without loss.
            return new RectangleF(source.X + value.X, source.Y + value.Y, source.Width, source.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     PointF value)
        {
            return new RectangleF(source.X + value.X, source.Y + value.Y, source.Width, source.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     Size value)
        {
            // This grows around the centre by half of the amount on each side, with float halves,
            // so odd amounts split evenly. Example: X 10, W 20 plus width 5 gives X 7.5, W 25.
            return new RectangleF(source.X - value.Width / 2F, source.Y - value.Height / 2F, source.Width + value.Width,
                                  source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     SizeF value)
        {
            // This is the same centred growth as the Size overload. Negative values shrink the
            // rectangle instead.
            return new RectangleF(source.X - value.Width / 2F, source.Y - value.Height / 2F, source.Width + value.Width,
                                  source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source, Rectangle value)
        {
            // This adds field by field: the location is offset and the size grows at the same
            // time. It is not a union.
            return new RectangleF(source.X + value.X, source.Y + value.Y, source.Width + value.Width,
                                  source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     RectangleF value)
        {
            // This adds field by field, as with the Rectangle overload.
            return new RectangleF(source.X + value.X, source.Y + value.Y, source.Width + value.Width,
                                  source.Height + value.Height);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     Padding value)
        {
            // This grows outward by each side's padding. Subtract(Padding) reverses it exactly.
            return new RectangleF(source.X - value.Left,
                                  source.Y - value.Top,
                                  source.Width + value.Horizontal,
                                  source.Height + value.Vertical);
        }

        /// <summary>This method adds the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to add</param>
        public static RectangleF Add(this RectangleF source,
                                     PaddingF value)
        {
            // This grows outward by each side's fractional padding. Horizontal and Vertical are
            // used as the total extra width and height.
            return new RectangleF(source.X - value.Left,
                                  source.Y - value.Top,
                                  source.Width + value.Horizontal,
                                  source.Height + value.Vertical);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source, Point value)
        {
            // Only the location moves back; this reverses Add(Point).
            return new RectangleF(source.X - value.X, source.Y - value.Y, source.Width, source.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          PointF value)
        {
            // Only the location moves back; this reverses Add(PointF).
            return new RectangleF(source.X - value.X, source.Y - value.Y, source.Width, source.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          Size value)
        {
            // This shrinks around the centre, half on each side. It reverses Add(Size) up to float
            // rounding. A shrink larger than the rectangle gives a negative size.
            return new RectangleF(source.X + value.Width / 2F, source.Y + value.Height / 2F, source.Width - value.Width,
                                  source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          SizeF value)
        {
            // This is a centred shrink by a fractional size and reverses Add(SizeF).
            return new RectangleF(source.X + value.Width / 2F, source.Y + value.Height / 2F, source.Width - value.Width,
                                  source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source, Rectangle value)
        {
            // This subtracts field by field: the location and size are both reduced.
            return new RectangleF(source.X - value.X, source.Y - value.Y, source.Width - value.Width,
                                  source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          RectangleF value)
        {
            // This subtracts field by field; the result's width and height may turn negative.
            return new RectangleF(source.X - value.X, source.Y - value.Y, source.Width - value.Width,
                                  source.Height - value.Height);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          Padding value)
        {
            // This shrinks inward by each side's padding, giving the content area inside the
            // margins.
            return new RectangleF(source.X + value.Left,
                                  source.Y + value.Top,
                                  source.Width - value.Horizontal,
                                  source.Height - value.Vertical);
        }

        /// <summary>This method subtracts the specified [value] to the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to subtract</param>
        public static RectangleF Subtract(this RectangleF source,
                                          PaddingF value)
        {
            // This shrinks inward by fractional padding and reverses Add(PaddingF).
            return new RectangleF(source.X + value.Left,
                                  source.Y + value.Top,
                                  source.Width - value.Horizontal,
                                  source.Height - value.Vertical);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source, int value)
        {
            // This scales all four fields by the same factor, so the location scales about the
            // origin 0,0, not about the rectangle's own corner.
            return new RectangleF(source.X * value, source.Y * value, source.Width * value, source.Height * value);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source, float value)
        {
            // This scales uniformly about the origin. A negative factor gives a negative size.
            return new RectangleF(source.X * value, source.Y * value, source.Width * value, source.Height * value);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          Point value)
        {
            // Point.X scales the horizontal fields and Point.Y the vertical ones.
            return new RectangleF(source.X * value.X, source.Y * value.Y, source.Width * value.X,
                                  source.Height * value.Y);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          PointF value)
        {
            // PointF.X scales the horizontal fields and PointF.Y the vertical ones.
            return new RectangleF(source.X * value.X, source.Y * value.Y, source.Width * value.X,
                                  source.Height * value.Y);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          Size value)
        {
            // This scales each axis by the matching Size dimension.
            return new RectangleF(source.X * value.Width, source.Y * value.Height, source.Width * value.Width,
                                  source.Height * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          SizeF value)
        {
            // This scales each axis by the matching SizeF dimension, for example a dpi ratio.
            return new RectangleF(source.X * value.Width, source.Y * value.Height, source.Width * value.Width,
                                  source.Height * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          Rectangle value)
        {
            // This multiplies field by field, so X is scaled by value.X and Width by value.Width.
            return new RectangleF(source.X * value.X, source.Y * value.Y, source.Width * value.Width,
                                  source.Height * value.Height);
        }

        /// <summary>This method multiplies the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to multiply</param>
        public static RectangleF Multiply(this RectangleF source,
                                          RectangleF value)
        {
            // This multiplies field by field, in the same way as the Rectangle overload.
            return new RectangleF(source.X * value.X, source.Y * value.Y, source.Width * value.Width,
                                  source.Height * value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source, int value)
        {
            // The dividend is a float, so an int value does float division. A value of 0 gives
            // infinities or NaN instead of throwing.
            return new RectangleF(source.X / value, source.Y / value, source.Width / value, source.Height / value);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source, float value)
        {
            // Dividing by 0 gives non-finite fields without an exception.
            return new RectangleF(source.X / value, source.Y / value, source.Width / value, source.Height / value);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        Point value)
        {
            // Dividing by a zero coordinate gives infinities or NaN on that axis.
            return new RectangleF(source.X / value.X, source.Y / value.Y, source.Width / value.X,
                                  source.Height / value.Y);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        PointF value)
        {
            // This divides each axis by the matching PointF coordinate.
            return new RectangleF(source.X / value.X, source.Y / value.Y, source.Width / value.X,
                                  source.Height / value.Y);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        Size value)
        {
            // This divides each axis by the matching Size dimension; a zero dimension gives
            // non-finite fields.
            return new RectangleF(source.X / value.Width, source.Y / value.Height, source.Width / value.Width,
                                  source.Height / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        SizeF value)
        {
            // This divides each axis by the matching SizeF dimension.
            return new RectangleF(source.X / value.Width, source.Y / value.Height, source.Width / value.Width,
                                  source.Height / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        Rectangle value)
        {
            // This divides field by field. Any zero field in value gives non-finite results rather
            // than an exception.
            return new RectangleF(source.X / value.X, source.Y / value.Y, source.Width / value.Width,
                                  source.Height / value.Height);
        }

        /// <summary>This method divides the specified [value] with the specified [source].</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="value">The [value] to divide</param>
        public static RectangleF Divide(this RectangleF source,
                                        RectangleF value)
        {
            // This divides field by field, in the same way as the Rectangle overload.
            return new RectangleF(source.X / value.X, source.Y / value.Y, source.Width / value.Width,
                                  source.Height / value.Height);
        }

        /// <summary>Rotates the rectangle (placed within a display area) to the other side for the given display area.</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="displaySize">The display size</param>
        /// <returns>The rotated rectangle</returns>
        public static RectangleF RotateIn(this RectangleF source,
                                          SizeF displaySize)
        {
            // This mirrors the rectangle through the centre of a display area with its origin at
            // 0,0, keeping the size. Example: display 100 wide and rect X 10, W 20 gives X 70.
            return new RectangleF(displaySize.Width - source.Right,
                                  displaySize.Height - source.Bottom,
                                  source.Width,
                                  source.Height);
        }

        /// <summary>Rotates the rectangle (placed within a display area) to the other side for the given display area.</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="displaySize">The display size</param>
        /// <returns>The rotated rectangle</returns>
        public static RectangleF RotateIn(this RectangleF source,
                                          Size displaySize)
        {
            // This mirrors the rectangle within an integer display size; the arithmetic is done in
            // float.
            return new RectangleF(displaySize.Width - source.Right,
                                  displaySize.Height - source.Bottom,
                                  source.Width,
                                  source.Height);
        }

        /// <summary>This method gets the minimum rectangle that includes all given rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="targets">The other rectangles</param>
        public static RectangleF Union(this RectangleF source,
                                       params RectangleF[] targets)
        {
            // An explicit null array is rejected, while an empty one returns the source unchanged.
            if (targets == null) throw new ArgumentNullException ("targets");
            float left = source.X;
            float top = source.Y;
            float right = source.Right;
            float bottom = source.Bottom;

            // Each edge is widened in its own pass, so the result is the bounding box of the
            // source and all targets. Order and duplicates do not change it.
            foreach (RectangleF target in targets.Where(target => target.X < left))
                        left = target.X;

            foreach (RectangleF target in targets.Where(target => target.Y < top))
                        top = target.Y;

            foreach (RectangleF target in targets.Where(target => target.Right > right))
                        right = target.Right;

            foreach (RectangleF target in targets.Where(target => target.Bottom > bottom))
                        bottom = target.Bottom;

            // The private FromLTRB helper is used so that the result is built from edges.
            return FromLTRB(left, top, right, bottom);
        }

        /// <summary>This method gets the minimum rectangle that includes all given rectangles.</summary>
        /// <param name="source">The current rectangle</param>
        /// <param name="targets">The other rectangles</param>
        public static RectangleF Union(this RectangleF source, params Rectangle[] targets)
        {
            // An explicit null array is rejected, while an empty one returns the source unchanged.
            if (targets == null) throw new ArgumentNullException ("targets");
            float left = source.X;
            float top = source.Y;
            float right = source.Right;
            float bottom = source.Bottom;

            // The int edges widen to float exactly, so no truncation happens here, unlike in the
            // Rectangle union over floats.
            foreach (Rectangle target in targets.Where(target => target.X < left))
                        left = target.X;

            foreach (Rectangle target in targets.Where(target => target.Y < top))
                        top = target.Y;

            foreach (Rectangle target in targets.Where(target => target.Right > right))
                        right = target.Right;

            foreach (Rectangle target in targets.Where(target => target.Bottom > bottom))
                        bottom = target.Bottom;

            // The result always contains the source, because the bounds start from its edges.
            return FromLTRB(left, top, right, bottom);
        }

        /// <summary>This method gets the intersection.</summary>
        /// <param name="source">The source rectangle</param>
        /// <param name="target">The target rectangle</param>
        public static RectangleF Intersection(this RectangleF source,
                                              RectangleF target)
        {
            // Disjoint rectangles give a zero or negative width or height, not an empty rectangle,
            // so callers must check the size.
            return FromLTRB(Math.Max(source.X, target.X), Math.Max(source.Y, target.Y),
                            Math.Min(source.Right, target.Right), Math.Min(source.Bottom, target.Bottom));
        }

        /// <summary>This method gets the intersection.</summary>
        /// <param name="source">The source rectangle</param>
        /// <param name="target">The target rectangle</param>
        public static RectangleF Intersection(this RectangleF source, Rectangle target)
        {
            // The int edges of target widen to float exactly. Non-overlapping input still gives a
            // zero or negative size.
            return FromLTRB(Math.Max(source.X, target.X), Math.Max(source.Y, target.Y),
                            Math.Min(source.Right, target.Right), Math.Min(source.Bottom, target.Bottom));
        }

        /// <summary>
        /// This is a thin wrapper so the Union and Intersection methods build their result from
        /// edges the same way.
        /// </summary>
        private static RectangleF FromLTRB(float left,
                                          float top,
                                          float right,
                                          float bottom)
        {
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>Centers the rectangle</summary>
        /// <param name="source">The rectangle</param>
        /// <param name="target">The size</param>
        /// <returns>The centered rectangle</returns>
        public static RectangleF Center(this RectangleF source,
                                        SizeF target)
        {
            // The target is centred with float halves, so there is no pixel bias. A target larger
            // than the source sticks out equally on both sides.
            return new RectangleF(
                source.Left + (source.Width - target.Width) / 2f,
                source.Top + (source.Height - target.Height) / 2f,
                target.Width,
                target.Height);
        }
    }
}
