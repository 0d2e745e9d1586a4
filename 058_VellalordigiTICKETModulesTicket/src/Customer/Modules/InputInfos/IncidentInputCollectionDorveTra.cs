/*
 * Builds the DorveTra incident input set by passing the base constructor one input object per
 * ticket-module element name, with a ViolationInputCollectionDorveTra in the violation slot, and
 * then creates two inputs of its own. The typed Violation property depends on that violation slot:
 * its cast holds as long as base.Violation returns the collection passed in. AllInputs appends the
 * two extra inputs to the base's inputs.
 */
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos
{
    /// <summary>
    /// The ticket module's incident inputs with the DorveTra violation inputs, the label showing
    /// the selected court and the officer's void check box.
    /// </summary>
    public class IncidentInputCollectionDorveTra : IncidentInputCollection
    {
        /// <summary>
        /// The page element names these inputs bind to; a page using other names leaves the inputs
        /// without an element.
        /// </summary>
        public const string OFFICER_VOIDED_INPUT_NAME = "chkOfficerVoided";
        public const string SELECTED_COURT_INPUT_NAME = "lblSelectedCourt";

        public IInputInfo<bool> OfficerVoided { get; private set; }

        /// <summary>
        /// Created as a valueless input: the label only shows the selected court and holds no typed
        /// value.
        /// </summary>
        public IInputInfo SelectedCourt { get; private set; }

        /// <summary>
        /// Hides the base property with the DorveTra type, so callers reach CourtType without a
        /// cast. A reference typed as the base class still gets the base property.
        /// </summary>
        public new ViolationInputCollectionDorveTra Violation
        {
            get { return (ViolationInputCollectionDorveTra)base.Violation; }
        }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            get { return base.AllInputs.Concat(OfficerVoided, SelectedCourt); }
        }

        /// <summary>
        /// The arguments must keep the base constructor's parameter order. Each slot is a new
        /// ticket-module input bound to its standard element name, except the violation slot, which
        /// takes the DorveTra collection.
        /// </summary>
        public IncidentInputCollectionDorveTra([NotNull] IInputElementsController controller)
            : base(controller, new DefendantInputCollection(controller), new DriverLicenseInputCollection(controller),
                   new VehicleInputCollection(controller),
                   new DateTimeInputCollection(controller, null, INCIDENT_DATE_HOUR_INPUT_NAME, INCIDENT_DATE_MINUTE_INPUT_NAME, INCIDENT_DATE_DAY_INPUT_NAME),
                   new InputInfo<IParameter>(controller, ACTIVITY_INPUT_NAME),
                   new InputInfo<string>(controller, AREA_INPUT_NAME),
                   new InputInfo<IParameter>(controller, HWY_TYPE_INPUT_NAME),
                   new AtOrNearInputCollection(controller),
                   new InputInfo<bool>(controller, IS_SEATBELT_INPUT_NAME),
                   new InputInfo<bool>(controller, FATALITY_INPUT_NAME),
                   new InputInfo<bool>(controller, PERSONAL_INJURY_INPUT_NAME),
                   new InputInfo<bool>(controller, PROPERTY_DAMAGE_INPUT_NAME),
                   new InputInfo<bool>(controller, RESTITUTION_INPUT_NAME),
                   new InputInfo<string>(controller, INCIDENT_NUMBER1_INPUT_NAME),
                   new InputInfo<string>(controller, INCIDENT_NUMBER2_INPUT_NAME),
                   new ViolationInputCollectionDorveTra(controller),
                   new DateTimeInputCollection(controller, null, COURT_DATE_HOUR_INPUT_NAME, COURT_DATE_MINUTE_INPUT_NAME, COURT_DATE_DAY_INPUT_NAME),
                   new InputInfo<IParameter>(controller, RESOLUTION_INPUT_NAME),
                   new PrintingInputCollection(controller),
                   new InputInfo<Stream>(controller, SIGNATURE_INPUT_NAME),
                   new ValuelessInputInfo(controller, CLEAR_SIG_BUTTON_INPUT_NAME),
                   new ValuelessInputInfo(controller, PHOTO_BUTTON_INPUT_NAME),
                   new ValuelessInputInfo(controller, FINGER_PRINT_BUTTON_INPUT_NAME),
                   new InputInfo<string>(controller, COMMENTS_INPUT_NAME),
                   new InputInfo<string>(controller, EMPLOYER_INPUT_NAME),
                   new ValuelessInputInfo(controller, SHOW_VOICE_NOTES_BUTTON_INPUT_NAME),
                   new RacialProfileInputCollection(controller),
                   new ValuelessInputInfo(controller, FINISHED_BUTTON_INPUT_NAME))
        {
            // Set only after the base constructor returns, so OfficerVoided and SelectedCourt are
            // still null while the base constructor runs.
            OfficerVoided = new InputInfo<bool>(controller, OFFICER_VOIDED_INPUT_NAME);
            SelectedCourt = new ValuelessInputInfo(controller, SELECTED_COURT_INPUT_NAME);
        }
    }
}
