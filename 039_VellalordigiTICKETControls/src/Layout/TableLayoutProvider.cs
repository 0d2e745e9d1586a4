using System;
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
  /// <summary>
  /// Provides a layout as a table with the specified numbers of columns.
  /// </summary>
  /// <typeparam name="T">The type of objects to layout.</typeparam>
  public abstract class TableLayoutProvider<T> : LayoutProviderBase<T>
  {
    /// <summary>
    /// Gets or sets the column count.
    /// </summary>
    /// <value>The columns.</value>
    public int Columns { get; set; }

    /// <summary>
    /// Gets the item layout using the specified parameters.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="targetBounds">The target bounds.</param>
    /// <returns><paramref name="items"/> layout.</returns>
    protected override IReadOnlyList<Rectangle> GetLayout([NotNull] IList<T> items, Rectangle targetBounds)
    {
      if (items == null) throw new ArgumentNullException("items");

      // Ceiling division, for example 7 items in 3 columns gives (7 + 2) / 3 = 3 rows. Columns
      // must be at least 1, because 0 divides by zero.
      var rows = (items.Count + Columns - 1) / Columns;
      // Integer division, for example a width of 100 with 3 columns gives cells 33 wide and leaves
      // 1 pixel unused.
      var width = targetBounds.Width / Columns;
      var height = rows == 0 ? 0 : targetBounds.Height / rows;
      var res = new List<Rectangle>();
      for (var i = 0; i < items.Count; i++)
      {
        var column = i % Columns;
        var row = i / Columns;
        var x = targetBounds.X + column * width;
        var y = targetBounds.Y + row * height;
        // Padding is taken from inside each cell. A 33-wide cell with padding 3 gives a rectangle
        // 27 wide, starting at x + 3.
        res.Add(new Rectangle(x + this.ItemPadding.Left, y + this.ItemPadding.Top, width - this.ItemPadding.Horizontal, height - this.ItemPadding.Vertical));
      }
      return res.AsReadOnlyList();
    }
  }
}
