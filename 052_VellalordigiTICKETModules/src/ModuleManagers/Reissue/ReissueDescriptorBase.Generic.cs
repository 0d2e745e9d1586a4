/*
 * Typed base for reissue descriptors whose data objects are of type TDataObject.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;
    using Utilities.Annotations;

    public abstract class ReissueDescriptorBase<TDataObject> : ReissueDescriptorBase where TDataObject : IModuleDataObject {
        /// <summary>
        /// Sealed, so subclasses override the typed overload below. A source or target that is not
        /// a TDataObject makes the cast throw InvalidCastException.
        /// </summary>
        protected sealed override void ReissueSelectedItems(IModuleDataObject source, IReadOnlyCollection<IReissueItem> selectedItems, IModuleDataObject target) => ReissueSelectedItems((TDataObject) source, selectedItems, (TDataObject) target);

        protected virtual void ReissueSelectedItems([NotNull] TDataObject source, [NotNull] IReadOnlyCollection<IReissueItem> selectedItems, [NotNull] TDataObject target) => base.ReissueSelectedItems(source, selectedItems, target);
    }
}
