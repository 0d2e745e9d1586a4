/*
 * Signature for the required validation delegate of DelegateReissueDescriptor.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using System.Collections.Generic;

    public delegate void ValidateSelectedReissueItems(IReadOnlyCollection<IReissueItem> value);
}
