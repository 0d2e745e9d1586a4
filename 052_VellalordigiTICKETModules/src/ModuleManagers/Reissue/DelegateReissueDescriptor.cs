/*
 * Implements IReissueDescriptor from caller-supplied delegates instead of through subclassing. The
 * items and a validation delegate are required, and a reissue delegate is optional. Both delegates
 * are stored wrapped in WeakDelegate and invoked through it. When no reissue delegate was given,
 * reissuing falls back to calling Reissue on each selected item with the same source and target.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System;
    using System.Collections.Generic;
    using Utilities;
    using Utilities.Annotations;

    public class DelegateReissueDescriptor : IReissueDescriptor {
        private const string DESCRIPTION_TEXT = "Please select items you want to Reissue.";
        private IEnumerable<IReissueItem> _Items;
        private WeakDelegate _WeakReissueSelectedItemsMethod;
        private WeakDelegate _WeakValidateSelectedItemsMethod;

        /// <summary>
        /// Virtual, so subclasses can replace the prompt text or the item list.
        /// </summary>
        protected virtual string Description => DESCRIPTION_TEXT;

        protected virtual IEnumerable<IReissueItem> Items => _Items;

        public DelegateReissueDescriptor([NotNull] IEnumerable<IReissueItem> items, [NotNull] ValidateSelectedReissueItems validateSelectedReissueItemsMethod) {
            if (null == items) {
                throw new ArgumentNullException("items");
            }

            if (null == validateSelectedReissueItemsMethod) {
                throw new ArgumentNullException("validateSelectedReissueItemsMethod");
            }

            _Items = items;
            _WeakValidateSelectedItemsMethod = new WeakDelegate(validateSelectedReissueItemsMethod);
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so the items and validator are checked
        /// before the reissue delegate.
        /// </summary>
        public DelegateReissueDescriptor([NotNull] IEnumerable<IReissueItem> items, [NotNull] ValidateSelectedReissueItems validateSelectedReissueItemsMethod, [NotNull] ReissueSelectedItems reissueSelectedItemsMethod) : this(items, validateSelectedReissueItemsMethod) {
            if (null == reissueSelectedItemsMethod) {
                throw new ArgumentNullException("reissueSelectedItemsMethod");
            }

            _WeakReissueSelectedItemsMethod = new WeakDelegate(reissueSelectedItemsMethod);
        }

        string IReissueDescriptor.Description => Description;

        IEnumerable<IReissueItem> IReissueDescriptor.Items => Items;

        void IReissueDescriptor.ReissueSelectedItems(IModuleDataObject source, IReadOnlyCollection<IReissueItem> selectedItems, IModuleDataObject target) {
            // This is null only when the two-argument constructor was used.
            if (null != _WeakReissueSelectedItemsMethod) {
                _WeakReissueSelectedItemsMethod.Invoke(source, selectedItems, target);
            } else {
                // Fallback: each selected item runs its own Reissue against the same source and
                // target, so three selected items mean three calls.
                selectedItems.ForEach(x => x.Reissue(source, target));
            }
        }

        void IReissueDescriptor.ValidateSelectedItems(IReadOnlyCollection<IReissueItem> selectedItems) => _WeakValidateSelectedItemsMethod.Invoke(selectedItems);
    }
}
