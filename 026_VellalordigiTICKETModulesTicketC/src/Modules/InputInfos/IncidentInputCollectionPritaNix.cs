/*
 * Builds the PritaNix incident input set by passing customised defendant and vehicle collections
 * to the standard incident collection. The typed Defendant and Vehicle properties then hand those
 * collections back without the caller having to cast.
 */
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
  public class IncidentInputCollectionPritaNix : IncidentInputCollection
  {
    /// <summary>
    /// Hides the base property with the derived type; the cast holds because the constructor always
    /// passes a DefendantInputCollectionPritaNix.
    /// </summary>
    public new DefendantInputCollectionPritaNix Defendant
    {
      // Reads the base property and narrows it to the PritaNix type. A caller holding only an
      // IncidentInputCollection reference still gets the base type.
      get
      {
        return (DefendantInputCollectionPritaNix)base.Defendant;
      }
    }

    /// <summary>
    /// Hides the base Vehicle property with the PritaNix vehicle type, which gives callers direct
    /// access to that type's members.
    /// </summary>
    public new VehicleInputCollectionPritaNix Vehicle
    {
      get
      {
        // The cast holds because the constructor always passes a VehicleInputCollectionPritaNix.
        return (VehicleInputCollectionPritaNix)base.Vehicle;
      }
    }

    /// <summary>
    /// The arguments are positional and must match the base constructor's parameter order. Two
    /// DateTimeInputCollections are passed: the first uses the incident hour, minute and date
    /// controls, and the second uses the court ones. Several buttons are passed as
    /// ValuelessInputInfo because they have no value and only stand for actions.
    /// </summary>
    public IncidentInputCollectionPritaNix([NotNull] IInputElementsController controller) : base(controller, new DefendantInputCollectionPritaNix(controller), new DriverLicenseInputCollection(controller), (VehicleInputCollection)(new VehicleInputCollectionPritaNix(controller)), new DateTimeInputCollection(controller, null, "spnTicketHour", "spnTicketMinute", "calIncidentDate"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlActivity"), new InputInfo<string>(controller, "ddlArea"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlHwyType"), new AtOrNearInputCollection(controller), new InputInfo<bool>(controller, "chkIsSeatbelt"), new InputInfo<bool>(controller, "chkFatality"), new InputInfo<bool>(controller, "chkPersonalInjury"), new InputInfo<bool>(controller, "chkPropertyDamage"), new InputInfo<bool>(controller, "chkRestitution"), new InputInfo<string>(controller, "txtIncidentNumber"), new InputInfo<string>(controller, "txtIncidentNumber2"), new ViolationInputCollection(controller), new DateTimeInputCollection(controller, null, "spnCourtHour", "spnCourtMinute", "clnCourtDate"), new InputInfo<Data.DataFramework.IParameter>(controller, "ddlResolution"), new PrintingInputCollection(controller), new InputInfo<System.IO.Stream>(controller, "cpxSignature"), new ValuelessInputInfo(controller, "btnClearSig"), new ValuelessInputInfo(controller, "btnPhoto"), new ValuelessInputInfo(controller, "btnFingerPrint"), new InputInfo<string>(controller, "txtComments"), new InputInfo<string>(controller, "cboEmployer"), new ValuelessInputInfo(controller, "btnShowVoiceNotes"), new RacialProfileInputCollection(controller), new ValuelessInputInfo(controller, "btnFinished"))
    {
    }
  }
}
