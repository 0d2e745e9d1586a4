/*
 * Holds one boolean input recording whether consent to search the vehicle was requested, and adds
 * it to the inputs the base class enumerates.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// The search part of the racial profile: whether consent to search the vehicle was asked.
    /// </summary>
    public class RacialProfileSearchInputCollection : InputInfo
    {
        public const string VEHICLE_SEARCH_IS_CONSENT_REQUESTED_INPUT_NAME = "chkVehicleSearchIsConsentRequested";

        public IInputInfo<bool> VehicleSearchIsConsentRequested { get; private set; }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            // Appending here puts the check box into every operation the base runs over AllInputs.
            get { return base.AllInputs.Concat(VehicleSearchIsConsentRequested); }
        }

        public RacialProfileSearchInputCollection([NotNull] IInputElementsController controller)
            : base(controller, null)
        {
            VehicleSearchIsConsentRequested = new InputInfo<bool>(controller, VEHICLE_SEARCH_IS_CONSENT_REQUESTED_INPUT_NAME);
        }
    }
}
