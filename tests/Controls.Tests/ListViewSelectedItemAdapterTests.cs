/*
 * Checks that the value-changed handler passed to AddSelectedItemAdapter is called when the
 * adapter's SelectedItem is set, and receives the chosen ListViewItem, which it stores in
 * _Selected.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Xunit;

public class ListViewSelectedItemAdapterTests
{
    object _Selected;

    void OnSelectedItemChanged(object sender, ValueChangedEventArgs e) { _Selected = e.Value; }

    [Fact]
    public void HandlerGivenWithTheAdapterHearsTheSelection()
    {
        using (var list = new ListView { MultiSelect = false })
        {
            var item = list.Items.Add("Speeding");
            var adapter = list.AddSelectedItemAdapter(OnSelectedItemChanged);
            adapter.SelectedItem = item;
            Assert.Same(item, _Selected);
        }
    }
}
