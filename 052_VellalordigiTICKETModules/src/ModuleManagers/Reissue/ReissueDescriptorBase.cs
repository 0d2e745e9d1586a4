/*
 * Abstract base that maps the IReissueDescriptor members onto protected members. Subclasses supply
 * the items and the validation, and they inherit a default prompt and a default reissue step.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using Utilities;

    public abstract class ReissueDescriptorBase : IReissueDescriptor {
        private const string DESCRIPTION_TEXT = "Please select items you want to Reissue.";

        protected abstract IEnumerable<IReissueItem> Items { get; }

        protected virtual string Description => DESCRIPTION_TEXT;

        string IReissueDescriptor.Description => Description;

        IEnumerable<IReissueItem> IReissueDescriptor.Items => Items;

        /// <summary>
        /// Because these are explicit implementations, callers holding the class type cannot see
        /// them; only the interface exposes them.
        /// </summary>
        void IReissueDescriptor.ReissueSelectedItems(IModuleDataObject source, IReadOnlyCollection<IReissueItem> selectedItems, IModuleDataObject target) => ReissueSelectedItems(source, selectedItems, target);

        void IReissueDescriptor.ValidateSelectedItems(IReadOnlyCollection<IReissueItem> selectedItems) => this.ValidateSelectedItems(selectedItems);

        protected abstract void ValidateSelectedItems(IReadOnlyCollection<IReissueItem> selectedItems);

        /// <summary>
        /// The default reissue runs each selected item's own Reissue with the shared source and
        /// target, and an empty selection makes no calls.
        /// </summary>
        protected virtual void ReissueSelectedItems(IModuleDataObject source, IReadOnlyCollection<IReissueItem> selectedItems, IModuleDataObject target) => selectedItems.ForEach(x => x.Reissue(source, target));
    }
}
