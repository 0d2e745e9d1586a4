using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Xunit;

public class MetroListViewTests
{
    // A row's "*.ListViewItem" style is named under its list view's, which its drawing first asks for.
    [Fact]
    public void RowStyleIsNamedUnderItsListView()
    {
        using (var list = new MetroListView())
        {
            var row = new MetroListViewItem("BV1001A");
            ((ListView)list).Items.Add(row);
            Assert.Equal("ListView.ListViewItem", ((IMetroComponent)row).Style.Name);
        }
    }

    // A cell finds its column in its row without adding to the row's cells (Mono's collection adds one when made).
    [Fact]
    public void CellColumnIndexLeavesTheRowsCellsAlone()
    {
        var row = new MetroListViewItem("BV1001A");
        var cell = new MetroListViewSubItem(row, "SMITH");
        ((ListViewItem)row).SubItems.Add(cell);
        Assert.Equal(1, cell.ColumnIndex);
        Assert.Equal(2, ((ListViewItem)row).SubItems.Count);
    }

    class List : MetroListView { public void Draw(DrawListViewItemEventArgs e) => OnDrawItem(e); }

    // Off Windows no LVM_INSERTITEMW comes: drawing a row makes its first cell a metro cell, whose
    // content lies in the cell's own coordinates, as the other cells' does (the second row's too).
    [Fact]
    public void FirstCellIsMetroAndDrawsInItsOwnCoordinates()
    {
        using (var list = new List { View = View.Details, Size = new Size(300, 200) })
        using (var bitmap = new Bitmap(300, 40))
        using (var graphics = Graphics.FromImage(bitmap))
        {
            ((ListView)list).Columns.Add("Citation", 100);
            ((ListView)list).Columns.Add("Defendant", 100);
            foreach (var text in new[] { "BV1000A", "BV1001A" })
            {
                var row = new MetroListViewItem(text);
                ((ListView)list).Items.Add(row);
                ((ListViewItem)row).SubItems.Add(new MetroListViewSubItem(row, "SMITH"));
            }
            var handle = list.Handle;
            var second = ((ListView)list).Items[1];
            list.Draw(new DrawListViewItemEventArgs(graphics, second, second.Bounds, 1, 0));
            var cell = Assert.IsType<MetroListViewSubItem>(second.SubItems[0]);
            var content = ((IMetroComponent)cell).GetBounds(MetroBoundsPortion.Content);
            Assert.InRange(content.Y, 0, ((IMetroPosition)cell).Height - 1);
        }
    }

    // A click on a column of decimal fines sorts them as numbers, though "1.5" and "1.25" also read as dates (January 5th and 25th).
    [Fact]
    public void DecimalColumnSortsAsNumbers()
    {
        using (var list = new MetroListView { View = View.Details })
        {
            var column = new MetroListViewColumnHeader("Fine", 100);
            list.Columns.Add(column);
            ((ListView)list).Items.Add(new MetroListViewItem("1.5"));
            ((ListView)list).Items.Add(new MetroListViewItem("1.25"));
            var handle = list.Handle;
            column.ToggleSortOrder();
            Assert.Equal("1.25", ((ListView)list).Items[0].Text);
            Assert.Equal("1.5", ((ListView)list).Items[1].Text);
        }
    }

    // A cell of a row not yet in a list view takes a margin: its style is its row's.
    [Fact]
    public void CellOfAnUnlistedRowTakesAMargin()
    {
        var row = new MetroListViewItem("BV1001A");
        var cell = new MetroListViewSubItem(row, "SMITH");
        ((ListViewItem)row).SubItems.Add(cell);
        cell.Margin = new Padding(2);
        Assert.Equal(new Padding(2), cell.Margin);
    }
}
