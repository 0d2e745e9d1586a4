/*
 * Rectangle, Size, Point and Line arithmetic for control layout: shrinking and growing by margins,
 * carving out or placing an aligned block by a ContentAlignment, swapping axes, and mapping a
 * rectangle through a RotateFlipType inside a frame. Many operations come in pairs: a ref form
 * that changes its argument in place, and an extension form that takes a copy, runs the ref form
 * on it and returns the copy. Alignments are split into horizontal and vertical parts with Split,
 * and a part that matches no case throws ArgumentOutOfRangeException.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Drawing.Drawing2D;
  using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
  using System.Windows.Forms.VisualStyles;
  using ContentAlignment = System.Drawing.ContentAlignment;
  internal static class ShapeHelper {
    /// <summary>
    /// Moves the left and top edges in by Left and Top and shrinks by the padding's totals, so each
    /// side moves by its own amount; e.g. (0,0,100,50) with padding 2,3,4,5 gives (2,3,94,42).
    /// </summary>
    public static void Deflate(
      ref Rectangle value,
      Padding padding) {
      value.X += padding.Left;
      value.Y += padding.Top;
      value.Width -= padding.Horizontal;
      value.Height -= padding.Vertical;
    }
    /// <summary>
    /// Splits size between opposite sides, and integer halving gives the odd pixel to the right or
    /// bottom; e.g. a width of 5 moves X by 2 and the right edge by 3.
    /// </summary>
    public static void Deflate(
      ref Rectangle value,
      Size size) {
      value.X += size.Width / 2;
      value.Y += size.Height / 2;
      value.Width -= size.Width;
      value.Height -= size.Height;
    }
    public static void Deflate(
      ref Rectangle value,
      int left,
      int top,
      int right,
      int bottom) {
      value.X += left;
      value.Y += top;
      value.Width -= left + right;
      value.Height -= top + bottom;
    }
    /// <summary>
    /// Equivalent to four equal sides; a negative value grows the rectangle.
    /// </summary>
    public static void Deflate(
      ref Rectangle value,
      int all) {
      value.X += all;
      value.Y += all;
      value.Width -= all + all;
      value.Height -= all + all;
    }
    public static Size Deflate(
      this Size source,
      int width,
      int height) {
      return new Size(
          source.Width - width,
          source.Height - height);
    }
    /// <summary>
    /// rect is passed by value, so the ref overload changes only the copy that is returned, never
    /// the caller's rectangle.
    /// </summary>
    public static Rectangle Deflate(
      this Rectangle rect,
      Padding padding) {
      Deflate(ref rect, padding);
      return rect;
    }
    public static Rectangle Deflate(
      this Rectangle rect,
      Size size) {
      Deflate(ref rect, size);
      return rect;
    }
    public static Rectangle Deflate(
      this Rectangle rect,
      int left,
      int top,
      int right,
      int bottom) {
      Deflate(ref rect, left, top, right, bottom);
      return rect;
    }
    public static Rectangle Deflate(
      this Rectangle rect,
      int value) {
      Deflate(ref rect, value);
      return rect;
    }
    /// <summary>
    /// DeflateBottom and DeflateRight only reduce the size, because moving those edges leaves the
    /// origin where it is.
    /// </summary>
    public static void DeflateBottom(
      ref Rectangle value,
      int val) {
      value.Height -= val;
    }
    public static void DeflateLeft(
      ref Rectangle value,
      int val) {
      value.X += val;
      value.Width -= val;
    }
    public static void DeflateRight(
      ref Rectangle value,
      int val) {
      value.Width -= val;
    }
    public static void DeflateTop(
      ref Rectangle value,
      int val) {
      value.Y += val;
      value.Height -= val;
    }
    public static void ExcludeAlign(
      ref Rectangle value,
      Size size,
      Padding margin,
      ContentAlignment alignment) {
      Deflate(ref value, margin);
      ExcludeAlign(ref value, size, alignment);
    }
    /// <summary>
    /// Removes a band of size's width or height from the side the alignment names, leaving the area
    /// beside the block, and leaves a centred axis untouched; e.g. (0,0,100,50) with size 20x10 and
    /// parts Left and Top gives (20,10,80,40). The margin overload deflates by the margin first.
    /// </summary>
    public static void ExcludeAlign(
      ref Rectangle value,
      Size size,
      ContentAlignment alignment) {
      HorizontalAlign horizontalAlign;
      VerticalAlignment verticalAlignment;
      alignment.Split(out horizontalAlign, out verticalAlignment);
      switch (horizontalAlign) {
      case HorizontalAlign.Left:
        DeflateLeft(ref value, size.Width);
        break;
      case HorizontalAlign.Center:
        break;
      case HorizontalAlign.Right:
        DeflateRight(ref value, size.Width);
        break;
      default:
        throw new ArgumentOutOfRangeException();
      }
      switch (verticalAlignment) {
      case VerticalAlignment.Top:
        DeflateTop(ref value, size.Height);
        break;
      case VerticalAlignment.Center:
        break;
      case VerticalAlignment.Bottom:
        DeflateBottom(ref value, size.Height);
        break;
      default:
        throw new ArgumentOutOfRangeException();
      }
    }
    public static Rectangle ExcludeAlign(
      this Rectangle rect,
      Size size,
      Padding margin,
      ContentAlignment alignment) {
      ExcludeAlign(ref rect, size, margin, alignment);
      return rect;
    }
    public static Rectangle ExcludeAlign(
      this Rectangle rect,
      Size size,
      ContentAlignment alignment) {
      ExcludeAlign(ref rect, size, alignment);
      return rect;
    }
    /// <summary>
    /// Any value other than the two orientations throws.
    /// </summary>
    public static Orientation GetOpposite(this Orientation source) {
      switch (source) {
      case Orientation.Horizontal:
        return Orientation.Vertical;
      case Orientation.Vertical:
        return Orientation.Horizontal;
      default:
        throw new ArgumentOutOfRangeException("source", source, null);
      }
    }
    public static Size Inflate(
      this Size source,
      Padding value) {
      return new Size(
          source.Width + value.Horizontal,
          source.Height + value.Vertical);
    }
    public static Size Inflate(
      this Size source,
      int both) {
      return new Size(source.Width + both, source.Height + both);
    }
    public static Size Inflate(
      this Size source,
      int width,
      int height) {
      return new Size(source.Width + width, source.Height + height);
    }
    public static Rectangle Inflate(
      this Rectangle rect,
      Padding padding) {
      Inflate(ref rect, padding);
      return rect;
    }
    public static Rectangle Inflate(
      this Rectangle rect,
      int left,
      int top,
      int right,
      int bottom) {
      Inflate(ref rect, left, top, right, bottom);
      return rect;
    }
    public static Rectangle Inflate(
      this Rectangle rect,
      int value) {
      Inflate(ref rect, value);
      return rect;
    }
    public static void Inflate(
      ref Rectangle value,
      Padding padding) {
      Inflate(
        ref value,
        padding.Left,
        padding.Top,
        padding.Right,
        padding.Bottom);
    }
    public static void Inflate(
      ref Rectangle value,
      int all) {
      Inflate(ref value, all, all, all, all);
    }
    /// <summary>
    /// Mirror of the four-sided Deflate; e.g. (10,10,20,20) grown by 1,2,3,4 gives (9,8,24,26).
    /// </summary>
    public static void Inflate(
      ref Rectangle value,
      int left,
      int top,
      int right,
      int bottom) {
      value.X -= left;
      value.Y -= top;
      value.Width += left + right;
      value.Height += top + bottom;
    }
    public static Size InflateAligned(
      this Size source,
      Size size,
      ContentAlignment alignment) {
      InflateAligned(ref source, size, alignment);
      return source;
    }
    /// <summary>
    /// Grows a content size to hold an extra block placed by the alignment's vertical part: top or
    /// bottom stacks the heights and keeps the wider width, while centre sets the block beside it
    /// and keeps the taller height; the horizontal part plays no role. E.g. (40,20) with a 16x16
    /// block and a centred vertical part gives (56,20).
    /// </summary>
    public static void InflateAligned(
      ref Size value,
      Size size,
      ContentAlignment alignment) {
      HorizontalAlign hAlign;
      VerticalAlignment vAlign;
      alignment.Split(out hAlign, out vAlign);
      switch (vAlign) {
      case VerticalAlignment.Top:
      case VerticalAlignment.Bottom:
        if (size.Width > value.Width) {
          value.Width = size.Width;
        }
        value.Height += size.Height;
        break;
      case VerticalAlignment.Center:
        value.Width += size.Width;
        if (size.Height > value.Height) {
          value.Height = size.Height;
        }
        break;
      default:
        throw new ArgumentOutOfRangeException();
      }
    }
    public static Rectangle IntersectAlign(
      this Rectangle rect,
      Size size,
      ContentAlignment alignment) {
      IntersectAlign(ref rect, size, alignment);
      return rect;
    }
    public static Rectangle IntersectAlign(
      this Rectangle rect,
      Size size,
      Padding margin,
      ContentAlignment alignment) {
      IntersectAlign(ref rect, size, margin, alignment);
      return rect;
    }
    /// <summary>
    /// Places a rectangle of the given size inside value at the aligned position, and changes
    /// nothing when the sizes already match; e.g. (0,0,100,50) with size 20x10 gives (80,40,20,10)
    /// for Right and Bottom and (40,20,20,10) for centre. A size larger than value yields a
    /// rectangle that overhangs it.
    /// </summary>
    public static void IntersectAlign(
      ref Rectangle value,
      Size size,
      ContentAlignment alignment) {
      if (size != value.Size) {
        HorizontalAlign horizontalAlign;
        VerticalAlignment verticalAlignment;
        alignment.Split(out horizontalAlign, out verticalAlignment);
        switch (horizontalAlign) {
        case HorizontalAlign.Left:
          break;
        case HorizontalAlign.Center:
          value.X += (value.Width - size.Width) / 2;
          break;
        case HorizontalAlign.Right:
          value.X = value.Right - size.Width;
          break;
        default:
          throw new ArgumentOutOfRangeException();
        }
        switch (verticalAlignment) {
        case VerticalAlignment.Top:
          break;
        case VerticalAlignment.Center:
          value.Y += (value.Height - size.Height) / 2;
          break;
        case VerticalAlignment.Bottom:
          value.Y = value.Bottom - size.Height;
          break;
        default:
          throw new ArgumentOutOfRangeException();
        }
        value.Width = size.Width;
        value.Height = size.Height;
      }
    }
    public static void IntersectAlign(
      ref Rectangle value,
      Size size,
      Padding margin,
      ContentAlignment alignment) {
      Deflate(ref value, margin);
      IntersectAlign(ref value, size, alignment);
    }
    /// <summary>
    /// The comparisons are strict, so rectangles that only share an edge do not intersect; e.g.
    /// (0,0,10,10) and (10,0,5,5) give false.
    /// </summary>
    public static bool IntersectsWith(
      this Rectangle source,
      RectangleF value) {
      return value.X < source.Right &&
        source.X < value.Right &&
        value.Y < source.Bottom &&
        source.Y < value.Bottom;
    }
    public static bool IntersectsWith(
      this RectangleF source,
      Rectangle value) {
      return value.X < source.Right &&
        source.X < value.Right &&
        value.Y < source.Bottom &&
        source.Y < value.Bottom;
    }
    /// <summary>
    /// The Rotate overloads swap the axes, a transpose across the diagonal rather than a 90-degree
    /// turn, so applying one twice restores the input.
    /// </summary>
    public static Size Rotate(this Size size) {
      return new Size(size.Height, size.Width);
    }
    public static void Rotate(ref Point value) {
      var x = value.X;
      value.X = value.Y;
      value.Y = x;
    }
    public static void Rotate(ref Size value) {
      var width = value.Width;
      value.Width = value.Height;
      value.Height = width;
    }
    /// <summary>
    /// A ref extension, so it must be called on a variable and changes that variable in place.
    /// </summary>
    public static void Rotate(this ref Rectangle value) {
      var x = value.X;
      value.X = value.Y;
      value.Y = x;
      var width = value.Width;
      value.Width = value.Height;
      value.Height = width;
    }
    public static void Rotate(this ref Line value) {
      int x1 = value.X1;
      value.X1 = value.Y1;
      value.Y1 = x1;
      int x2 = value.X2;
      value.X2 = value.Y2;
      value.Y2 = x2;
    }
    /// <summary>
    /// Moves value to where it lands when the frame's contents are turned clockwise by 0, 90, 180
    /// or 270 degrees and then mirrored left to right; the eight RotateFlipType cases are first
    /// reduced to a quarter-turn count and a flip flag.
    /// </summary>
    public static void RotateIn(
      this Rectangle bounds,
      RotateFlipType rotateFlip,
      ref Rectangle value) {
      int rotate;
      int flip;
      switch (rotateFlip) {
      case RotateFlipType.RotateNoneFlipNone:
        rotate = 0;
        flip = 0;
        break;
      case RotateFlipType.Rotate90FlipNone:
        rotate = 1;
        flip = 0;
        break;
      case RotateFlipType.Rotate180FlipNone:
        rotate = 2;
        flip = 0;
        break;
      case RotateFlipType.Rotate270FlipNone:
        rotate = 3;
        flip = 0;
        break;
      case RotateFlipType.RotateNoneFlipX:
        rotate = 0;
        flip = 1;
        break;
      case RotateFlipType.Rotate90FlipX:
        rotate = 1;
        flip = 1;
        break;
      case RotateFlipType.Rotate180FlipX:
        rotate = 2;
        flip = 1;
        break;
      case RotateFlipType.Rotate270FlipX:
        rotate = 3;
        flip = 1;
        break;
      default:
        throw new ArgumentOutOfRangeException("rotateFlip", rotateFlip, null);
      }
      // Positions are taken relative to the frame's origin; e.g. in bounds (0,0,100,100), value
      // (10,20,30,5) becomes (75,10,5,30) after one quarter turn, (60,75,30,5) after two and
      // (20,60,5,30) after three.
      switch (rotate) {
      case 0:
        break;
      case 1: {
        var width = value.Width;
        value.Width = value.Height;
        value.Height = width;
        int x = value.X - bounds.X;
        int y = value.Y - bounds.Y;
        value.X = bounds.Right - value.Width - y;
        value.Y = bounds.Y + x;
        break;
      }
      case 2: {
        int x = value.X - bounds.X;
        int y = value.Y - bounds.Y;
        value.X = bounds.Right - value.Width - x;
        value.Y = bounds.Bottom - value.Height - y;
        break;
      }
      case 3: {
        var width = value.Width;
        value.Width = value.Height;
        value.Height = width;
        int x = value.X - bounds.X;
        int y = value.Y - bounds.Y;
        value.X = bounds.X + y;
        value.Y = bounds.Bottom - value.Height - x;
        break;
      }
      default:
        throw new InvalidOperationException();
      }
      // The flip comes after the turn and mirrors only horizontally; e.g. (75,10,5,30) becomes
      // (20,10,5,30).
      switch (flip) {
      case 0:
        break;
      case 1: {
        int x = value.X - bounds.X;
        value.X = bounds.Right - value.Width - x;
        break;
      }
      default:
        throw new InvalidOperationException();
      }
    }
    /// <summary>
    /// The frame starts at the origin, so value must be given in the same coordinates as size.
    /// </summary>
    public static void RotateIn(
      Size size,
      RotateFlipType rotateFlip,
      ref Rectangle value) {
      RotateIn(
        new Rectangle(
          Point.Empty, 
          size), 
        rotateFlip, 
        ref value);
    }
    /// <summary>
    /// Smallest size that holds both, taken axis by axis; e.g. (10,30) and (20,5) give (20,30).
    /// </summary>
    public static Size Union(this Size source, Size value) {
      return new Size(
        Math.Max(source.Width, value.Width),
        Math.Max(source.Height, value.Height));
    }
  }
}
