/*
 * Builds the Pellavel incident input set in two steps. The one-argument constructor creates the
 * Pellavel inputs and forwards them to the full constructor. The full constructor passes the base
 * the stock ticket-module inputs together with the supplied defendant, licence, vehicle, violation
 * and racial profile collections, then keeps five extra inputs. The Violation property casts the
 * base's violation collection back to the Wy type that was passed in. AllInputs lists the five
 * extras after the base inputs, and the full constructor rejects null for each of the extras.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos
{
    /// <summary>
    /// The ticket module's incident inputs with the Pellavel violation inputs, the court type,
    /// the chemical test and the commercial vehicle inputs.
    /// </summary>
    public class IncidentInputCollectionWy : IncidentInputCollection
    {
        public const string CHEM_TEST_TYPE_INPUT_NAME = "ddlChemTest";
        public const string CHEM_TEST_VALUE_INPUT_NAME = "txtChemTestValue";
        public const string COMM_GF_LIC_INPUT_NAME = "txtGFLic";
        /// <summary>
        /// Same element name as the DorveTra per-violation court type, but here the court type is
        /// held once for the incident, outside the violation collection.
        /// </summary>
        public const string COURT_TYPE_INPUT_NAME = "ddlCourtType";

        public IInputInfo<IParameter> ChemTestType { get; private set; }

        public IInputInfo<string> ChemTestValue { get; private set; }

        public IInputInfo<string> CommGfLic { get; private set; }

        /// <summary>
        /// A collection of inputs, not a single input; it still appears as one entry in AllInputs.
        /// </summary>
        public CommVehInputCollectionWy CommVeh { get; private set; }

        /// <summary>
        /// Typed as the concrete InputInfo&lt;IParameter&gt;, unlike the interface-typed properties
        /// beside it, because the full constructor's courtType parameter is concrete.
        /// </summary>
        public InputInfo<IParameter> CourtType { get; private set; }

        /// <summary>
        /// Hides the base property with the Wy type. A reference typed as the base class still gets
        /// the base property, which returns the same object uncast.
        /// </summary>
        public new ViolationInputCollectionWy Violation
        {
            get { return (ViolationInputCollectionWy)base.Violation; }
        }

        protected override IEnumerable<IInputInfo> AllInputs
        {
            // The order of this list is the order in which the five extras follow the base inputs;
            // CommVeh is passed as a whole collection.
            get { return base.AllInputs.Concat(ChemTestType, ChemTestValue, CommGfLic, CommVeh, CourtType); }
        }

        /// <summary>
        /// The arguments follow the full constructor's parameter order, not the property order, so
        /// chemTestValue comes before chemTestType. Swapping their places would give the wrong
        /// types and fail to compile.
        /// </summary>
        public IncidentInputCollectionWy([NotNull] IInputElementsController controller)
            : this(controller, new DefendantInputCollection(controller), new DriverLicenseInputCollection(controller),
                   new VehicleInputCollection(controller),
                   new ViolationInputCollectionWy(controller),
                   new RacialProfileInputCollection(controller), new InputInfo<IParameter>(controller, COURT_TYPE_INPUT_NAME),
                   new InputInfo<string>(controller, CHEM_TEST_VALUE_INPUT_NAME), new InputInfo<IParameter>(controller, CHEM_TEST_TYPE_INPUT_NAME),
                   new CommVehInputCollectionWy(controller), new InputInfo<string>(controller, COMM_GF_LIC_INPUT_NAME))
        {
        }

        /// <summary>
        /// The inputs the Pellavel customers replace are taken ready-made; the others are the
        /// ticket module's.
        /// </summary>
        public IncidentInputCollectionWy([NotNull] IInputElementsController controller,
            [NotNull] DefendantInputCollection defendant, [NotNull] DriverLicenseInputCollection driverLicense,
            [NotNull] VehicleInputCollection vehicle, [NotNull] ViolationInputCollectionWy violation,
            [NotNull] RacialProfileInputCollection racialProfile, [NotNull] InputInfo<IParameter> courtType,
            [NotNull] IInputInfo<string> chemTestValue, [NotNull] IInputInfo<IParameter> chemTestType,
            [NotNull] CommVehInputCollectionWy commVeh, [NotNull] IInputInfo<string> commGfLic)
            : base(controller, defendant, driverLicense, vehicle,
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
                   violation,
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
                   racialProfile,
                   new ValuelessInputInfo(controller, FINISHED_BUTTON_INPUT_NAME))
        {
            // These checks run only after the base constructor has already received its arguments.
            // The five extras are checked here because the base never receives them, so a null
            // among them is caught only at this point.
            if (courtType == null) throw new ArgumentNullException("courtType");
            if (chemTestValue == null) throw new ArgumentNullException("chemTestValue");
            if (chemTestType == null) throw new ArgumentNullException("chemTestType");
            if (commVeh == null) throw new ArgumentNullException("commVeh");
            if (commGfLic == null) throw new ArgumentNullException("commGfLic");

            // Assigned last, so these five properties are still null while the base constructor
            // runs.
            CourtType = courtType;
            ChemTestValue = chemTestValue;
            ChemTestType = chemTestType;
            CommVeh = commVeh;
            // After this assignment every extra input is set and non-null, so AllInputs can list
            // all five without a null check.
            CommGfLic = commGfLic;
        }
    }
}
