/*
 * Binds an extensible tree view to an observable collection through a node provider and checks
 * that the displayed nodes are the ones the provider built, children from each item's parts
 * included, and that an item added after binding appears too.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

public class TreeView2Tests
{
    class Item { public string Name; public Item[] Parts = new Item[0]; }

    // Makes a node per item with its parts as children, as 053's exporter gives each imported item a node.
    class ItemNodes : IAssociatedItemProvider<TreeViewNode>
    {
        /// <summary>
        /// The untyped lookup defers to the typed one below and reports success whatever it
        /// produced.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) { TreeViewNode node; TryGetItem(value, out node); result = node; return true; }
        public bool TryGetItem(object value, out TreeViewNode result)
        {
            var item = (Item)value;
            // Each node's text is the item's name upper-cased, and its ItemsSource is the parts
            // array, which yields its child nodes.
            result = new TreeViewNode(item.Name.ToUpper(), item) { ItemsSource = item.Parts };
            return true;
        }
    }

    [Fact]
    public void TreeShowsTheNodesItsProviderMakesAndFollowsItsSource()
    {
        var ticket = new Item { Name = "ticket", Parts = new[] { new Item { Name = "fine" } } };
        var items = new ObservableCollection<Item> { ticket };
        using (var form = new Form())
        {
            var tree = new ExtensibleTreeView2 { TreeViewNodeProvider = new ItemNodes() };
            form.Controls.Add(tree);
            form.Show();
            tree.ItemsSource = items;
            items.Add(new Item { Name = "note" });

            // The cast reads the TreeNode collection of the underlying TreeView, which is what is
            // displayed.
            var shown = ((TreeView)tree).Nodes.Cast<TreeNode>().ToList();
            Assert.Equal(new[] { "TICKET", "NOTE" }, shown.Select(x => x.Text));
            Assert.Equal("FINE", shown[0].Nodes.Cast<TreeNode>().Single().Text);
            Assert.Same(tree.Nodes.First(), tree.FindNode(ticket));
        }
    }
}
