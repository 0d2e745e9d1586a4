using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// The registered owner of the vehicle: name and address, and whether the owner is the
    /// defendant. IsDefendant and IsNotDefendant are separate check boxes.
    /// </summary>
    public class VehicleOwnerInputCollection : PersonInputCollection
    {
        /// <summary>
        /// Input names that must match the names used on the ticket pages.
        /// </summary>
        public const string CONTAINER_INPUT_NAME = "cntRegisteredOwner1";
        public const string IS_DEFENDANT_INPUT_NAME = "chkROSameAsDefendant";
        public const string IS_NOT_DEFENDANT_INPUT_NAME = "chkDriverNotRegisteredOwner";

        public IInputInfo<bool> IsDefendant { get; private set; }

        public IInputInfo<bool> IsNotDefendant { get; private set; }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            // Appends both check boxes to the person inputs, so operations over AllInputs cover
            // them too.
            get { return base.AllInputs.Concat(IsDefendant, IsNotDefendant); }
        }

        /// <summary>
        /// Maps name, address, city, state and zip to the RO-prefixed inputs inside the owner
        /// container. Every null leaves that person field without an input.
        /// </summary>
        public VehicleOwnerInputCollection([NotNull] IInputElementsController controller)
            : base(controller, CONTAINER_INPUT_NAME,
                   "txtROLastName", "txtROFirstName", "txtROMiddleName", "txtROSuffix",
                   "txtROAddress", "txtROCity", "ddlROState", "txtROZip", null,
                   null, null, null, null, null,
                   null, null, null, null, null, null)
        {
            // The two check boxes are kept as separate inputs, so nothing here keeps them opposite
            // to each other.
            IsDefendant = new InputInfo<bool>(controller, IS_DEFENDANT_INPUT_NAME);
            IsNotDefendant = new InputInfo<bool>(controller, IS_NOT_DEFENDANT_INPUT_NAME);
        }
    }
}
