/*
 * Typed variant of DelegateReissueDescriptor that constrains TDataObject to module data objects
 * and forwards the items and validation delegate to the base constructor, adding no behaviour of
 * its own.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using System.Collections.Generic;
    using Utilities.Annotations;

    public class DelegateReissueDescriptor<TDataObject> : DelegateReissueDescriptor where TDataObject : IModuleDataObject {
        public DelegateReissueDescriptor([NotNull] IEnumerable<IReissueItem> items, [NotNull] ValidateSelectedReissueItems validateSelectedItemsMethod) : base(items, validateSelectedItemsMethod) {
        }
    }
}
