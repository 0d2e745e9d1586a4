using System;
using System.Collections;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Adapts the <see cref="TreeView.Nodes"/> collection.
    /// </summary>
    /// <typeparam name="TTreeView">Type of the TreeView component.</typeparam>
    /// <requires description="Type of the TreeView component must derive from TreeView.">typeof(TTreeView).IsSubclassOf(typeof(TreeView))</requires>
    internal class TreeViewItemsAdapter<TTreeView> : ItemsAdapterBase<TTreeView>
        where TTreeView : TreeView
    {
        /// <summary>
        /// Returns the top-level Nodes collection only, so child nodes are not part of the item
        /// list.
        /// </summary>
        protected override IList GetItems(TTreeView component)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            return component.Nodes;
        }
    }
}
