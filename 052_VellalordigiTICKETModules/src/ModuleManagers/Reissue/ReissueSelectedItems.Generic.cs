/*
 * Typed reissue callback that is contravariant in T, so a handler for a base data type fits
 * derived ones.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;

    public delegate void ReissueSelectedItems<in T>(T source, IReadOnlyCollection<IReissueItem> selectedItems, T target) where T : IModuleDataObject;
}
