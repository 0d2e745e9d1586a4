/*
 * Supplies tree nodes for imported items. Each request builds a new expanded
 * ImportedItemTreeViewNode, and the value is cast to IImportedItem, so other types throw. The tree
 * view and its font are kept from construction.
 */
using System.Drawing;
using Vellalor.digiTICKET.Controls.TreeView2;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Utilities.Providers; 

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views

{
	internal class ImportedItemTreeViewNodeProvider : IAssociatedItemProvider<TreeViewNode>
	{
		public Font Font { get; private set; }
		public TreeView2 TreeView { get; private set; }

		public ImportedItemTreeViewNodeProvider(TreeView2 treeView)
		{
			TreeView = treeView; 
			Font = treeView.Font; 
		}
		#region IAssociatedItemProvider<TreeViewNode> Implementation

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			TreeViewNode item; 
			// The non-generic lookup forwards to the typed overload.
			result = (TryGetItem(value, out item) ? item : null); 
			return (result != null); 
		}

		public bool TryGetItem(object value, out TreeViewNode result)
		{
			result = new ImportedItemTreeViewNode((IImportedItem)value)
			{
				IsExpanded = true
			}; 
			// Always reports success, since a node is always created.
			return true; 
		}

		#endregion
	}
}
