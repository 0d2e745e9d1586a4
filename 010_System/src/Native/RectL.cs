/*
 * A serializable, sequentially laid out edge rectangle with the same constructors as RECT, plus a
 * conversion to RECT that copies the four edges.
 */
namespace System.Native {
  using System.Drawing;
  using System;
  using System.Native;
  using System.Runtime.InteropServices;

  [Serializable, StructLayout(LayoutKind.Sequential)]
  public struct RECTL {
    public int left;
    public int top;
    public int right;
    public int bottom;
    public RECTL(int width, int height) {
      this.left = 0;
      this.top = 0;
      this.right = width;
      this.bottom = height;
    }

    /// <summary>
    /// The casts truncate toward zero, so a width of 3.7 gives right 3.
    /// </summary>
    public RECTL(float width, float height) {
      this.left = 0;
      this.top = 0;
      this.right = (int) width;
      this.bottom = (int) height;
    }

    public RECTL(int left, int top, int right, int bottom) {
      this.top = top;
      this.left = left;
      this.right = right;
      this.bottom = bottom;
    }

    /// <summary>
    /// Edges come from X + Width and Y + Height, as in RECT, so a Rectangle at (2, 3) sized 4 by 5
    /// yields 2, 3, 6, 8.
    /// </summary>
    public RECTL(Rectangle r) {
      this.top = r.Y;
      this.left = r.X;
      this.right = r.X + r.Width;
      this.bottom = r.Y + r.Height;
    }

    public RECT ToRECT() {
      return new RECT(this.left, this.top, this.right, this.bottom);
    }
  }
}
