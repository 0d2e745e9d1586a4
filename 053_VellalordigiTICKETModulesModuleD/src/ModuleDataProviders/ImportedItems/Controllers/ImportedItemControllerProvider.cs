/*
 * Supplies tree node controllers for imported items, each one created already expanded.
 */
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;

using Vellalor.digiTICKET.Utilities.Providers;


namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems.Controllers
{
    internal class ImportedItemControllerProvider : AssociatedItemProviderBase<TreeNodeController>
    {
        #region Constructors

        public ImportedItemControllerProvider(TreeViewController.TreeViewController treeView)
        {
            
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Casts without a check, so a non-null value that is not an IImportedItem throws
        /// InvalidCastException. Otherwise it always returns true with a new
        /// ImportedItemController.
        /// </summary>
        protected override bool TryGetValue(object value, out TreeNodeController result)
        {
            result = new ImportedItemController((IImportedItem) value){
                IsExpanded = true
            };
            return true;
        }

        #endregion Methods
    }
}
