/*
 * Adds a "same address" checkbox input, keyed "chkSameAddress", to the shared address inputs built
 * from the parent line, city, state and zip control keys, so the collection holds all five.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos {

    public class DefendantParentAddressInputInfos : CommonAddressInputInfos {
        public IInputInfo<bool> IsSame {
            get; set;
        }

        #region Constructors -------------------------------------------------------------------

        public DefendantParentAddressInputInfos(IModuleInternal module)
            : base(module, "txtParentLine1", "txtParentCity", "ddlParentState", "txtParentZip") {
            IsSame = new InputInfo<bool>("chkSameAddress", module);
            Add(IsSame);
        }

        #endregion
    }
}
