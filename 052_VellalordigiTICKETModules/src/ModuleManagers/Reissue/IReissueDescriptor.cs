/*
 * Describes one reissue choice: a prompt, the items a user can pick from, a validation step for
 * the chosen items, and the action that applies them from source to target.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;
    using Utilities.Annotations;

    public interface IReissueDescriptor {
        string Description { get; }

        IEnumerable<IReissueItem> Items { get; }

        void ValidateSelectedItems([NotNull] IReadOnlyCollection<IReissueItem> selectedItems);

        void ReissueSelectedItems([NotNull] IModuleDataObject source, [NotNull] IReadOnlyCollection<IReissueItem> selectedItems, [NotNull] IModuleDataObject target);
    }
}
