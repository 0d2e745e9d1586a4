using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Layout;
using Xunit;

public class StretchedLayoutTests
{
    // Each item is its own preferred size.
    class SizeLayout : StretchedLayoutProviderBase<Size>
    {
        protected override Size GetPreferredSize(Size item) { return item; }
    }

    // Four items, two to a row: the second row holds the third and the fourth item, in that order.
    [Fact]
    public void OverflowedItemsKeepTheirOrderOnTheNextRow()
    {
        var items = new List<Size> { new Size(50, 10), new Size(50, 20), new Size(50, 30), new Size(50, 40) };
        ILayoutProvider<Size> layout = new SizeLayout { ItemPadding = Padding.Empty };
        IReadOnlyList<Rectangle> bounds;
        Assert.True(layout.TryGetLayout(items, new Rectangle(0, 0, 100, 500), out bounds));
        Assert.Equal(new[] { 10, 20, 30, 40 }, bounds.Select(x => x.Height));
        Assert.Equal(new[] { 0, 50, 0, 50 }, bounds.Select(x => x.X));
    }
}
