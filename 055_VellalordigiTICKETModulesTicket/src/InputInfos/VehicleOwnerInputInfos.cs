/*
 * Extends the shared person inputs, built from the "txtRO…" and "ddlROState" control keys, with
 * three boolean inputs so one collection carries the name, address and flag fields together.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos {
    using Vellalor.digiTICKET.Modules.InputInfos;
    using Vellalor.digiTICKET.Utilities;


    public class VehicleOwnerInputInfos : CommonPersonInputInfos {
        public IInputInfo<bool> IsDefendant {
            get; set;
        }

        public IInputInfo<bool> IsNotDefendant {
            get; set;
        }

        public IInputInfo<bool> Container {
            get; set;
        }

        #region Constructors -------------------------------------------------------------------

        public VehicleOwnerInputInfos(IModuleInternal module)
            : base(module, "txtROLastName", "txtROFirstName", "txtROMiddleName", "txtROSuffix", "txtROAddress", "txtROCity", "ddlROState", "txtROZip") {
            IsDefendant = new InputInfo<bool>("chkROSameAsDefendant", module);
            IsNotDefendant = new InputInfo<bool>("chkDriverNotRegisteredOwner", module);
            Container = new InputInfo<bool>("cntRegisteredOwner1", module);
            // These three flags are added after the base constructor has registered the person
            // fields, so they come last in the collection.
            AddRange(new IInputInfo[] { IsDefendant, IsNotDefendant, Container });
        }

        #endregion
    }
}
