/*
 * Holds the input fields of a search form for one module, passing that module both to the base
 * collection and to each field it builds; the constructor creates and registers only the consent
 * checkbox input.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class RacialProfileSearchInputInfos : InputInfoCollection
    {
        public IInputInfo<bool> VehicleSearchIsConsentRequested { get; set; }
        public IInputInfo<string> IsOccupantFrisked { get; set; }
        public IInputInfo<string> StopResolution { get; set; }
        public IInputInfo<string> StopReason { get; set; }
        public IInputInfo<string> Category3 { get; set; }

        public RacialProfileSearchInputInfos(IModuleInternal module)
            : base(module)
        {
            // Built from its control key and the same module given to the base constructor.
            VehicleSearchIsConsentRequested = new InputInfo<bool>("chkVehicleSearchIsConsentRequested", module);

            // Only this input joins the collection; the four string properties are not assigned or
            // added here.
            this.AddRange(new IInputInfo[] {
                VehicleSearchIsConsentRequested
            });
        }
    }
}
