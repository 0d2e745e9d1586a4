/*
 * Turns an imported item into a tree node controller that is titled with the item's text and
 * carries the item.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
    internal class ImportedItemTreeViewItemProvider : AssociatedItemProviderBase<IImportedItem, TreeNodeController>
    {
        /// <summary>
        /// A null item gives false and a null result. Any other item gives a new controller on each
        /// call.
        /// </summary>
        protected override bool TryGetValue(IImportedItem value, out TreeNodeController result)
        {
            result = null;
            if (value != null){
                result = new TreeNodeController(value.Text, value);

                ComponentProvider.Default.CreateComponent<TreeNode>();
                
            }
            return result != null;
        }
    }
}
