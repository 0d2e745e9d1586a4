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
}
