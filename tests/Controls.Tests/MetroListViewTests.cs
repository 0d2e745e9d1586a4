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
}
