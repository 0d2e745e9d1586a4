using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
    /// <summary>
    /// Builds a tree view node for any non-null value, using its ToString text and keeping the
    /// value itself; a shared instance is exposed through Default.
    /// </summary>
    internal class DefaultTreeViewNodeProvider : IAssociatedItemProvider<TreeViewNode>
    {
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            TreeViewNode item;
            result = TryGetItem(value, out item) ? item : null;
            return result != null;
        }

        public bool TryGetItem(object value, out TreeViewNode result)
        {
            // A new node is created on every call; a null value yields no node and false.
            result = value != null ? new TreeViewNode(value.ToString(), value) : null;
            return result != null;
        }

        public static IAssociatedItemProvider<TreeViewNode> Default
        {
            get { return _Default; }
        }
        private static IAssociatedItemProvider<TreeViewNode> _Default = new DefaultTreeViewNodeProvider();
    }
}
