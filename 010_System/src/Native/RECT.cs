/*
 * A rectangle held as left, top, right and bottom edges, built from a size, from four edges or
 * from a System.Drawing.Rectangle, and implicitly convertible to and from Rectangle.
 */
namespace System.Native {
  using System.Drawing;

  public struct RECT {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public RECT(int width, int height) {
      this.left = 0;
      this.top = 0;
      this.right = width;
      this.bottom = height;
    }

    /// <summary>
    /// The int cast truncates toward zero, so a width of 10.9 becomes right 10.
    /// </summary>
    public RECT(float width, float height) {
      this.left = 0;
      this.top = 0;
      this.right = (int) width;
      this.bottom = (int) height;
    }

    public RECT(int left, int top, int right, int bottom) {
      this.top = top;
      this.left = left;
      this.right = right;
      this.bottom = bottom;
    }

    /// <summary>
    /// Right and bottom are X + Width and Y + Height, so a Rectangle at (5, 10) sized 20 by 30
    /// gives edges 5, 10, 25, 40.
    /// </summary>
    public RECT(Rectangle r) {
      this.top = r.Y;
      this.left = r.X;
      this.right = r.X + r.Width;
      this.bottom = r.Y + r.Height;
    }

    public int Left { get { return left; } }
    public int Top { get { return top; } }
    public int Right { get { return right; } }
    public int Bottom { get { return bottom; } }

    public static implicit operator RECT(Rectangle r) { return new RECT(r); }
    public static implicit operator Rectangle(RECT r) { return r.ToRectangle(); }

    /// <summary>
    /// Rectangle.FromLTRB takes width as right minus left and height as bottom minus top, so a
    /// round trip through the implicit operators keeps the edges.
    /// </summary>
    public Rectangle ToRectangle() {
      return Rectangle.FromLTRB(this.left, this.top, this.right, this.bottom);
    }
  }
}
