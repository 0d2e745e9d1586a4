/*
 * Signature for the optional reissue delegate that DelegateReissueDescriptor calls instead of the
 * per-item Reissue.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;

    public delegate void ReissueSelectedItems(IModuleDataObject source, IReadOnlyCollection<IReissueItem> selectedItems, IModuleDataObject target);
}
