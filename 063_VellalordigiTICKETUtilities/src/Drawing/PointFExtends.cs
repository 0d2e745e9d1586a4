using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
  /// <summary>
  /// Provides a set of static methods for <see cref="PointF"/> extensions.
  /// </summary>
  public static class PointFExtends
  {
    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied values.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="x">The X value to add.</param>
    /// <param name="y">The Y value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied values.</returns>
    public static PointF Add(this PointF source, Single x, Single y)
    {
      // Unlike the scalar overloads, X and Y receive independent offsets.
      return new PointF(source.X + x, source.Y + y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, Single value)
    {
      // Single addition: overflow gives infinity rather than wrapping, and a small value can be
      // lost against a very large coordinate.
      return new PointF(source.X + value, source.Y + value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, Int32 value)
    {
      // The Int32 is converted to Single before adding, so values beyond 16777216 in magnitude may
      // be rounded.
      return new PointF(source.X + value, source.Y + value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, PointF value)
    {
      // Per-axis sum: (1.5, 2) plus (0.25, -1) gives (1.75, 1).
      return new PointF(source.X + value.X, source.Y + value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, Point value)
    {
      // The Point coordinates are converted to Single, and the result keeps the fractional part of
      // source.
      return new PointF(source.X + value.X, source.Y + value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, SizeF value)
    {
      return new PointF(source.X + value.Width, source.Y + value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the sum of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to add.</param>
    /// <returns>A new <see cref="PointF"/> containg the sum of the current Point and the supplied value.</returns>
    public static PointF Add(this PointF source, Size value)
    {
      // Width is added to X and Height to Y after conversion to Single.
      return new PointF(source.X + value.Width, source.Y + value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The values to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, Single value)
    {
      // Floating division never throws. Dividing by 0 gives positive or negative infinity, or NaN
      // when the coordinate is also 0.
      return new PointF(source.X / value, source.Y / value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, Int32 value)
    {
      // Because X is a Single, this is floating division, not integer division: (7, 7) divided by
      // 2 gives (3.5, 3.5). A value of 0 gives infinity or NaN.
      return new PointF(source.X / value, source.Y / value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, PointF value)
    {
      // Each axis is divided by its own component, so a zero component yields infinity or NaN on
      // that axis only.
      return new PointF(source.X / value.X, source.Y / value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, Point value)
    {
      // The integer divisors are converted to Single, so a zero component gives infinity or NaN
      // rather than DivideByZeroException.
      return new PointF(source.X / value.X, source.Y / value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, SizeF value)
    {
      // X is divided by Width and Y by Height, so a zero dimension gives infinity or NaN on that
      // axis.
      return new PointF(source.X / value.Width, source.Y / value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to divide by.</param>
    /// <returns>A new <see cref="PointF"/> containg the quotient of the current Point and the supplied value.</returns>
    public static PointF Divide(this PointF source, Size value)
    {
      // Size dimensions are converted to Single, so a zero dimension does not throw.
      return new PointF(source.X / value.Width, source.Y / value.Height);
    }

    /// <summary>
    /// Gets the distance between the current <see cref="PointF"/> and a specified <see cref="PointF"/>.
    /// </summary>
    /// <param name="source">The <see cref="PointF"/> to calculate from.</param>
    /// <param name="value">The <see cref="PointF"/> to calculate to.</param>
    public static Single GetDistanceTo(this PointF source, PointF value)
    {
      // Computed in Single and then widened to Double for Math.Sqrt, so a squared difference above
      // Single.MaxValue becomes infinity. (3.5, 0) to (0.5, 4) gives 5.
      return (Single)Math.Sqrt((source.X - value.X) * (source.X - value.X) + (source.Y - value.Y) * (source.Y - value.Y));
    }

    /// <summary>
    /// Gets the distance between the current <see cref="PointF"/> and a specified <see cref="Point"/>.
    /// </summary>
    /// <param name="source">The <see cref="PointF"/> to calculate from.</param>
    /// <param name="value">The <see cref="Point"/> to calculate to.</param>
    public static Single GetDistanceTo(this PointF source, Point value)
    {
      // The Int32 coordinates of value are converted to Single before subtracting.
      return (Single)Math.Sqrt((source.X - value.X) * (source.X - value.X) + (source.Y - value.Y) * (source.Y - value.Y));
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, Single value)
    {
      // Plain scaling: (2, -3) times 1.5 gives (3, -4.5). A product beyond Single.MaxValue becomes
      // infinity.
      return new PointF(source.X * value, source.Y * value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, Int32 value)
    {
      return new PointF(source.X * value, source.Y * value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, PointF value)
    {
      // This is a component-wise product, not a dot product: (1.5, 2) times (2, 0.5) gives (3, 1).
      return new PointF(source.X * value.X, source.Y * value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, Point value)
    {
      // Component-wise product with the integer components converted to Single.
      return new PointF(source.X * value.X, source.Y * value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, SizeF value)
    {
      // X is scaled by Width and Y by Height.
      return new PointF(source.X * value.Width, source.Y * value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the product of the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to multiply by.</param>
    /// <returns>A new <see cref="PointF"/> containg the product of the current Point and the supplied value.</returns>
    public static PointF Multiply(this PointF source, Size value)
    {
      return new PointF(source.X * value.Width, source.Y * value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the rotated input point.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="displaySize">The display size to rotate in.</param>
    /// <returns>A new <see cref="PointF"/> containg the inverse rotation.</returns>
    public static PointF RotateIn(this PointF source, SizeF displaySize)
    {
      // A half-turn about the centre of the display: in 100 by 50, (10.5, 5) gives (89.5, 45).
      // Applying it twice restores the point.
      return new PointF(displaySize.Width - source.X, displaySize.Height - source.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the rotated input point.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="displaySize">The display size to rotate in.</param>
    /// <returns>A new <see cref="PointF"/> containg the inverse rotation.</returns>
    public static PointF RotateIn(this PointF source, Size displaySize)
    {
      // The integer size is converted to Single, so the fractional part of source is kept.
      return new PointF(displaySize.Width - source.X, displaySize.Height - source.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, Single value)
    {
      // The same amount is taken from both axes, and the result may go negative.
      return new PointF(source.X - value, source.Y - value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, Int32 value)
    {
      return new PointF(source.X - value, source.Y - value);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, PointF value)
    {
      // Per-axis difference: (3.5, 1) minus (1, 2.5) gives (2.5, -1.5).
      return new PointF(source.X - value.X, source.Y - value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, Point value)
    {
      return new PointF(source.X - value.X, source.Y - value.Y);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, SizeF value)
    {
      // Width is subtracted from X and Height from Y.
      return new PointF(source.X - value.Width, source.Y - value.Height);
    }

    /// <summary>
    /// Returns a new <see cref="PointF"/> containg the difference between the current Point and the supplied value.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <param name="value">The value to subtract.</param>
    /// <returns>A new <see cref="PointF"/> containg the difference between the current Point and the supplied value.</returns>
    public static PointF Subtract(this PointF source, Size value)
    {
      return new PointF(source.X - value.Width, source.Y - value.Height);
    }

    /// <summary>
    /// Creates a new <see cref="Point"/> from the current <see cref="PointF"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="Point"/> containing the current PointF.</returns>
    public static Point ToPoint(this PointF source)
    {
      // This truncates toward zero rather than rounding: (2.7, -2.7) gives (2, -2). NaN or
      // out-of-range coordinates give an unspecified value.
      return new Point((Int32)source.X, (Int32)source.Y);
    }

    /// <summary>
    /// Creates a new <see cref="Size"/> from the current <see cref="PointF"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="Size"/> containing the current PointF.</returns>
    public static Size ToSize(this PointF source)
    {
      // Truncates toward zero like ToPoint, so (2.7, -2.7) gives a size of (2, -2).
      return new Size((Int32)source.X, (Int32)source.Y);
    }

    /// <summary>
    /// Creates a new <see cref="SizeF"/> from the current <see cref="PointF"/>.
    /// </summary>
    /// <param name="source">The point this extension is responding to.</param>
    /// <returns>A new <see cref="SizeF"/> containing the current PointF.</returns>
    public static SizeF ToSizeF(this PointF source)
    {
      // A direct copy with no rounding, since both types hold Single values.
      return new SizeF(source.X, source.Y);
    }
  }
}
