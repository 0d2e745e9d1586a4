/*
 * Computes the bounding rectangles for a single row of equal-height items separated by a fixed
 * margin. The row can be stretched across the full client width, packed from a left origin, or
 * packed against the client's right edge.
 */
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{

  public class Justify
  {
    public static Rectangle[] HorizontalJustifyFull(int itemHeight, int itemMargin, Rectangle clientBounds, int count)
    {
      Rectangle[] resultBounds = new Rectangle[count];
      // Width left for the items once the count - 1 gaps are removed. With width 101, margin 5 and
      // count 3, this gives 91.
      int remainingWidth = clientBounds.Width - itemMargin * (count - 1);
      int x = clientBounds.Left;
      for (int index = 0; index < count; ++index)
      {
        // Splits what is left evenly over the items still to place, so rounding surplus goes to
        // later items. For 91 that is 30, then 61/2=30, then 31: the row ends exactly on the right
        // edge.
        int width = remainingWidth / (count - index);
        resultBounds[index] = new Rectangle(x, clientBounds.Top, width, itemHeight);
        remainingWidth -= width;
        x += width + itemMargin;
      }
      return resultBounds;
    }

    public static Rectangle[] HorizontalJustifyLeft(Size itemSize, int itemMargin, Point clientOrigin, int count)
    {
      Rectangle[] resultBounds = new Rectangle[count];
      var x = clientOrigin.X;
      for( int index = 0; index < count; ++index )
      {
        resultBounds[ index ] = new Rectangle( x, clientOrigin.Y, itemSize.Width, itemSize.Height );
        x += itemSize.Width + itemMargin;
      }
      return resultBounds;
    }

    public static Rectangle[] HorizontalJustifyRight(Size itemSize, int itemMargin, Rectangle clientBounds, int count)
    {
      // A count of zero or less is rejected.
      if (count < 1)
        throw new ArgumentOutOfRangeException("count");
      Rectangle[] resultBounds = new Rectangle[count];
      int x = clientBounds.Right;
      // Walks from the last item back so that item sits flush against clientBounds.Right.
      for (int index = count - 1; index >= 0; --index)
      {
        resultBounds[index] = new Rectangle(x - itemSize.Width, clientBounds.Y, itemSize.Width, itemSize.Height);
        x -= itemSize.Width + itemMargin;
      }
      return resultBounds;
    }
  }
}
