using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
  /// <summary>
  /// Provides a set of static methods for <see cref="Point"/> extensions.
  /// </summary>
  public static class PointExtends
  {
    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, Int32 value)
    {
      // Both coordinates get the same offset. Int32 addition is unchecked by default, so a sum
      // past Int32.MaxValue wraps to a negative coordinate.
      return new Point(source.X + value, source.Y + value);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, Single value)
    {
      // The sum is a Single and the cast truncates toward zero, so (3, -3) plus 1.5 gives (4.5,
      // -1.5), which becomes (4, -1).
      return new Point((Int32)(source.X + value), (Int32)(source.Y + value));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, Point value)
    {
      return new Point(source.X + value.X, source.Y + value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, PointF value)
    {
      // Each axis is summed as Single and truncated on its own, so fractions are dropped rather
      // than rounded: (1, 1) plus (0.9, -0.9) gives (1, 0).
      return new Point((Int32)(source.X + value.X), (Int32)(source.Y + value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, Size value)
    {
      // Width is added to X and Height to Y, so a negative size moves the point up or left.
      return new Point(source.X + value.Width, source.Y + value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="Point"/> containg the sum of the current Point and the supplied value.</returns>
    public static Point Add(this Point source, SizeF value)
    {
      // Each summed axis is truncated toward zero, as in the PointF overload.
      return new Point((Int32)(source.X + value.Width), (Int32)(source.Y + value.Height));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, Int32 value)
    {
      // Integer division truncates toward zero, so (7, -7) divided by 2 gives (3, -3). A value of
      // 0 throws DivideByZeroException.
      return new Point(source.X / value, source.Y / value);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, Single value)
    {
      // Dividing by 0 yields infinity or NaN instead of an exception, and casting those to Int32
      // gives an unspecified value. (5, 5) divided by 2.0 gives (2, 2).
      return new Point((Int32)(source.X / value), (Int32)(source.Y / value));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, Point value)
    {
      // Each axis is divided by its own component, not by a scalar. A zero X or Y in value throws
      // DivideByZeroException.
      return new Point(source.X / value.X, source.Y / value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, PointF value)
    {
      // Single division on each axis, then truncation. A zero component gives infinity or NaN,
      // whose Int32 cast is unspecified.
      return new Point((Int32)(source.X / value.X), (Int32)(source.Y / value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, Size value)
    {
      // X is divided by Width and Y by Height as integers, so a zero dimension throws
      // DivideByZeroException.
      return new Point(source.X / value.Width, source.Y / value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="Point"/> containg the quotient of the current Point and the supplied value.</returns>
    public static Point Divide(this Point source, SizeF value)
    {
      return new Point((Int32)(source.X / value.Width), (Int32)(source.Y / value.Height));
    }

    /// <summary>
    /// Gets the distance between the current <see cref="Point"/> and a specified <see cref="Point"/>.
    /// </summary>
    /// <param name="source">The <see cref="Point"/> to calculate from.</param>
    /// <param name="value">The <see cref="Point"/> to calculate to.</param>
    public static Single GetDistanceTo(this Point source, Point value)
    {
      // The squares and their sum are computed in Int32 before widening to Double, so they only
      // hold while dx² + dy² stays within Int32.MaxValue. (0, 0) to (3, 4) gives 5.
      return (Single)Math.Sqrt((source.X - value.X) * (source.X - value.X) + (source.Y - value.Y) * (source.Y - value.Y));
    }

    /// <summary>
    /// Gets the distance between the current <see cref="Point"/> and a specified <see cref="PointF"/>.
    /// </summary>
    /// <param name="source">The <see cref="Point"/> to calculate from.</param>
    /// <param name="value">The <see cref="PointF"/> to calculate to.</param>
    public static Single GetDistanceTo(this Point source, PointF value)
    {
      // Here the differences are Single because value is a PointF, so the sum is floating point
      // and cannot wrap.
      return (Single)Math.Sqrt((source.X - value.X) * (source.X - value.X) + (source.Y - value.Y) * (source.Y - value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, Int32 value)
    {
      // Unchecked Int32 multiplication, so a product past Int32.MaxValue wraps.
      return new Point(source.X * value, source.Y * value);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, Single value)
    {
      // Scaling by a fraction truncates: (5, -5) times 0.5 gives (2.5, -2.5), which becomes (2,
      // -2).
      return new Point((Int32)(source.X * value), (Int32)(source.Y * value));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, Point value)
    {
      // This is a component-wise product, not a dot product: (2, 3) times (4, 5) gives (8, 15).
      return new Point(source.X * value.X, source.Y * value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, PointF value)
    {
      // Component-wise Single product, truncated toward zero on each axis.
      return new Point((Int32)(source.X * value.X), (Int32)(source.Y * value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, Size value)
    {
      // X is scaled by Width and Y by Height.
      return new Point(source.X * value.Width, source.Y * value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="Point"/> containg the product of the current Point and the supplied value.</returns>
    public static Point Multiply(this Point source, SizeF value)
    {
      return new Point((Int32)(source.X * value.Width), (Int32)(source.Y * value.Height));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the rotated input point.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="displaySize">The display size to rotate in.</param>
    /// <returns>A new <see cref="Point"/> containg the inverse rotation.</returns>
    public static Point RotateIn(this Point source, Size displaySize)
    {
      // Mirrors both axes within the display size, which equals a half-turn about its centre: in
      // 100 by 50, (10, 5) becomes (90, 45). Applying it twice restores the point. X of 0 maps to
      // Width, not Width - 1.
      return new Point(displaySize.Width - source.X, displaySize.Height - source.Y);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the rotated input point.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="displaySize">The display size to rotate in.</param>
    /// <returns>A new <see cref="Point"/> containg the inverse rotation.</returns>
    public static Point RotateIn(this Point source, SizeF displaySize)
    {
      // The difference is taken in Single and then truncated: in 100.5 by 50.5, (10, 5) gives (90,
      // 45).
      return new Point((Int32)(displaySize.Width - source.X), (Int32)(displaySize.Height - source.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, Int32 value)
    {
      return new Point(source.X - value, source.Y - value);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, Single value)
    {
      // This truncates toward zero rather than flooring: (1, 1) minus 1.5 gives (-0.5, -0.5),
      // which becomes (0, 0).
      return new Point((Int32)(source.X - value), (Int32)(source.Y - value));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, Point value)
    {
      // Int32 subtraction on each axis: (5, 5) minus (2, 7) gives (3, -2).
      return new Point(source.X - value.X, source.Y - value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, PointF value)
    {
      // Single difference on each axis, truncated toward zero.
      return new Point((Int32)(source.X - value.X), (Int32)(source.Y - value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, Size value)
    {
      // Width is subtracted from X and Height from Y.
      return new Point(source.X - value.Width, source.Y - value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="Point"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="Point"/> containg the difference between the current Point and the supplied value.</returns>
    public static Point Subtract(this Point source, SizeF value)
    {
      return new Point((Int32)(source.X - value.Width), (Int32)(source.Y - value.Height));
    }

    /// <summary>
    /// Creates a new <see cref="PointF"/> from the current <see cref="Point"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="PointF"/> containing the current Point.</returns>
    public static PointF ToPointF(this Point source)
    {
      // Single holds every integer exactly only up to 16777216 in magnitude, so larger coordinates
      // are rounded.
      return new PointF(source.X, source.Y);
    }

    /// <summary>
    /// Creates a new <see cref="Size"/> from the current <see cref="Point"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="Size"/> containing the current Point.</returns>
    public static Size ToSize(this Point source)
    {
      // X becomes Width and Y becomes Height unchanged, so negative coordinates give a negative
      // size.
      return new Size(source.X, source.Y);
    }

    /// <summary>
    /// Creates a new <see cref="SizeF"/> from the current <see cref="Point"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="SizeF"/> containing the current Point.</returns>
    public static SizeF ToSizeF(this Point source)
    {
      // Exact only for coordinates up to 16777216 in magnitude, as with ToPointF.
      return new SizeF(source.X, source.Y);
    }
  }
}
