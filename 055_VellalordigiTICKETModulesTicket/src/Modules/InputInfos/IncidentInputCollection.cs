/*
 * Groups every input of an incident ticket form into one object, with each part bound to a shared
 * input-elements controller and identified by a control name. The short constructor builds each
 * part from the name constants declared here and hands them all to the long constructor. The long
 * constructor rejects any null part before storing it, then keeps it in a field that only this
 * class can set. AllInputs reports the stored parts after the inputs the base class already lists.
 * Other code can then handle the whole form as one sequence and still reach each field through its
 * typed property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos
{
    /// <summary>
    /// Composite input: it holds no value of its own beyond what InputInfo gives it, and delegates
    /// to the parts supplied at construction.
    /// </summary>
    public class IncidentInputCollection : InputInfo
    {
        /// <summary>
        /// Control name for the unlawful-activity selector. It is bound to the UnlawfulActivity
        /// property, not to a property named Activity, so search by constant when tracing that
        /// field.
        /// </summary>
        public const string ACTIVITY_INPUT_NAME = "ddlActivity";

        /// <summary>
        /// Control names below are the identifiers passed to the controller along with it; renaming
        /// a value here changes which control each part is bound to.
        /// </summary>
        public const string AREA_INPUT_NAME = "ddlArea";
        public const string CLEAR_SIG_BUTTON_INPUT_NAME = "btnClearSig";
        public const string COMMENTS_INPUT_NAME = "txtComments";

        /// <summary>
        /// The day, hour and minute names for the court date are passed to a
        /// DateTimeInputCollection in the order hour, minute, day, not in the order they are
        /// declared here.
        /// </summary>
        public const string COURT_DATE_DAY_INPUT_NAME = "clnCourtDate";
        public const string COURT_DATE_HOUR_INPUT_NAME = "spnCourtHour";
        public const string COURT_DATE_MINUTE_INPUT_NAME = "spnCourtMinute";

        public const string EMPLOYER_INPUT_NAME = "cboEmployer";

        public const string FATALITY_INPUT_NAME = "chkFatality";

        public const string FINGER_PRINT_BUTTON_INPUT_NAME = "btnFingerPrint";
        public const string FINISHED_BUTTON_INPUT_NAME = "btnFinished";
        public const string HWY_TYPE_INPUT_NAME = "ddlHwyType";

        /// <summary>
        /// Incident date parts; the hour and minute names carry a "Ticket" prefix while the day
        /// name does not, so the three names don't share one pattern and must each be set on their
        /// own.
        /// </summary>
        public const string INCIDENT_DATE_DAY_INPUT_NAME = "calIncidentDate";
        public const string INCIDENT_DATE_HOUR_INPUT_NAME = "spnTicketHour";
        public const string INCIDENT_DATE_MINUTE_INPUT_NAME = "spnTicketMinute";
        /// <summary>
        /// Two separate incident number text inputs, stored as IncidentNumber and IncidentNumber2;
        /// nothing here links or checks one against the other.
        /// </summary>
        public const string INCIDENT_NUMBER1_INPUT_NAME = "txtIncidentNumber";

        public const string INCIDENT_NUMBER2_INPUT_NAME = "txtIncidentNumber2";
        public const string IS_SEATBELT_INPUT_NAME = "chkIsSeatbelt";
        public const string PERSONAL_INJURY_INPUT_NAME = "chkPersonalInjury";
        public const string PHOTO_BUTTON_INPUT_NAME = "btnPhoto";
        public const string PROPERTY_DAMAGE_INPUT_NAME = "chkPropertyDamage";
        public const string RESOLUTION_INPUT_NAME = "ddlResolution";
        public const string RESTITUTION_INPUT_NAME = "chkRestitution";
        public const string SHOW_VOICE_NOTES_BUTTON_INPUT_NAME = "btnShowVoiceNotes";
        /// <summary>
        /// The signature input carries a Stream value, unlike the other non-button inputs, which
        /// carry strings, booleans or parameters.
        /// </summary>
        public const string SIGNATURE_INPUT_NAME = "cpxSignature";

        /// <summary>
        /// Each backing field is written only through a private setter, and the only shown writes
        /// are in the long constructor, so after construction the set of parts is fixed for the
        /// object's life.
        /// </summary>
        private IInputInfo<string> _area;
        private AtOrNearInputCollection _atOrNear;
        /// <summary>
        /// Fields typed as plain IInputInfo hold the buttons; the short constructor fills them with
        /// ValuelessInputInfo objects, so they have no typed value to read.
        /// </summary>
        private IInputInfo _clearSignatureButton;
        private IInputInfo<string> _comments;
        /// <summary>
        /// The two date-time parts and the other *InputCollection fields are themselves composites,
        /// passed along whole rather than as their separate inputs.
        /// </summary>
        private DateTimeInputCollection _courtDate;
        private DefendantInputCollection _defendant;
        private DriverLicenseInputCollection _driverLicense;
        private IInputInfo<string> _employer;
        private IInputInfo _fingerprintButton;
        private IInputInfo _finishButton;
        private IInputInfo<IParameter> _highwayType;
        private DateTimeInputCollection _incidentDateTime;
        private IInputInfo<string> _incidentNumber;
        private IInputInfo<string> _incidentNumber2;
        private IInputInfo<bool> _isFatality;
        private IInputInfo<bool> _isPersonalInjury;
        private IInputInfo<bool> _isPropertyDamage;
        private IInputInfo<bool> _isRestitution;
        private IInputInfo<bool> _isSeatbelt;
        private IInputInfo _photoButton;
        private PrintingInputCollection _printing;
        private RacialProfileInputCollection _racialProfile;
        private IInputInfo<IParameter> _resolution;
        /// <summary>
        /// Signature input, paired with ClearSignatureButton; no link between them is made in this
        /// class.
        /// </summary>
        private IInputInfo<Stream> _signature;
        private IInputInfo<IParameter> _unlawfulActivity;
        private VehicleInputCollection _vehicle;
        private ViolationInputCollection _violation;
        private IInputInfo _voiceNotesButton;

        /// <summary>
        /// Builds the full input list for this form by asking the base class for its inputs and
        /// appending the 28 parts held here, so callers that walk AllInputs see the whole incident
        /// form.
        /// </summary>
        protected override IEnumerable<IInputInfo> AllInputs
        {
            get
            {
                // The order of the appended items is alphabetical by property name, not the
                // constructor's parameter order; a new part must be added both here and in the
                // constructors, or it is left out of any handling that goes through AllInputs.
                return base.AllInputs.Concat(Area,
                                             AtOrNear,
                                             ClearSignatureButton,
                                             Comments,
                                             CourtDate,
                                             Defendant,
                                             DriverLicense,
                                             Employer,
                                             FingerprintButton,
                                             FinishButton,
                                             HighwayType,
                                             IncidentDateTime,
                                             IncidentNumber,
                                             IncidentNumber2,
                                             IsFatality,
                                             IsPersonalInjury,
                                             IsPropertyDamage,
                                             IsRestitution,
                                             IsSeatbelt,
                                             PhotoButton,
                                             Printing,
                                             RacialProfile,
                                             Resolution,
                                             Signature,
                                             UnlawfulActivity,
                                             Vehicle,
                                             Violation,
                                             VoiceNotesButton);
            }
        }

        /// <summary>
        /// Public getters expose each part to callers, which read and act on that one input
        /// directly instead of searching AllInputs.
        /// </summary>
        public IInputInfo<string> Area
        {
            get { return _area; }
            private set { _area = value; }
        }

        public AtOrNearInputCollection AtOrNear
        {
            get { return _atOrNear; }
            private set { _atOrNear = value; }
        }

        /// <summary>
        /// Valueless button inputs such as this one are kept as plain IInputInfo, so code using
        /// them cannot read a typed value.
        /// </summary>
        public IInputInfo ClearSignatureButton
        {
            get { return _clearSignatureButton; }
            private set { _clearSignatureButton = value; }
        }

        public IInputInfo<string> Comments
        {
            get { return _comments; }
            private set { _comments = value; }
        }

        /// <summary>
        /// Court date and incident date share one type but are separate instances, each built with
        /// its own three control names.
        /// </summary>
        public DateTimeInputCollection CourtDate
        {
            get { return _courtDate; }
            private set { _courtDate = value; }
        }

        public DefendantInputCollection Defendant
        {
            get { return _defendant; }
            private set { _defendant = value; }
        }

        public DriverLicenseInputCollection DriverLicense
        {
            get { return _driverLicense; }
            private set { _driverLicense = value; }
        }

        public IInputInfo<string> Employer
        {
            get { return _employer; }
            private set { _employer = value; }
        }

        public IInputInfo FingerprintButton
        {
            get { return _fingerprintButton; }
            private set { _fingerprintButton = value; }
        }

        public IInputInfo FinishButton
        {
            get { return _finishButton; }
            private set { _finishButton = value; }
        }

        public IInputInfo<IParameter> HighwayType
        {
            get { return _highwayType; }
            private set { _highwayType = value; }
        }

        /// <summary>
        /// Incident date and time, put together from the calendar day control and the hour and
        /// minute spinner controls named by the INCIDENT_DATE constants.
        /// </summary>
        public DateTimeInputCollection IncidentDateTime
        {
            get { return _incidentDateTime; }
            private set { _incidentDateTime = value; }
        }

        public IInputInfo<string> IncidentNumber
        {
            get { return _incidentNumber; }
            private set { _incidentNumber = value; }
        }

        public IInputInfo<string> IncidentNumber2
        {
            get { return _incidentNumber2; }
            private set { _incidentNumber2 = value; }
        }

        public IInputInfo<bool> IsFatality
        {
            get { return _isFatality; }
            private set { _isFatality = value; }
        }

        public IInputInfo<bool> IsPersonalInjury
        {
            get { return _isPersonalInjury; }
            private set { _isPersonalInjury = value; }
        }

        public IInputInfo<bool> IsPropertyDamage
        {
            get { return _isPropertyDamage; }
            private set { _isPropertyDamage = value; }
        }

        public IInputInfo<bool> IsRestitution
        {
            get { return _isRestitution; }
            private set { _isRestitution = value; }
        }

        public IInputInfo<bool> IsSeatbelt
        {
            get { return _isSeatbelt; }
            private set { _isSeatbelt = value; }
        }

        public IInputInfo PhotoButton
        {
            get { return _photoButton; }
            private set { _photoButton = value; }
        }

        public PrintingInputCollection Printing
        {
            get { return _printing; }
            private set { _printing = value; }
        }

        public RacialProfileInputCollection RacialProfile
        {
            get { return _racialProfile; }
            private set { _racialProfile = value; }
        }

        public IInputInfo<IParameter> Resolution
        {
            get { return _resolution; }
            private set { _resolution = value; }
        }

        /// <summary>
        /// Exposed as IInputInfo&lt;Stream&gt;, so readers of the signature get a stream rather
        /// than text.
        /// </summary>
        public IInputInfo<Stream> Signature
        {
            get { return _signature; }
            private set { _signature = value; }
        }

        /// <summary>
        /// Backed by the control named ACTIVITY_INPUT_NAME, as wired in the short constructor.
        /// </summary>
        public IInputInfo<IParameter> UnlawfulActivity
        {
            get { return _unlawfulActivity; }
            private set { _unlawfulActivity = value; }
        }

        public VehicleInputCollection Vehicle
        {
            get { return _vehicle; }
            private set { _vehicle = value; }
        }

        public ViolationInputCollection Violation
        {
            get { return _violation; }
            private set { _violation = value; }
        }

        public IInputInfo VoiceNotesButton
        {
            get { return _voiceNotesButton; }
            private set { _voiceNotesButton = value; }
        }

        /// <summary>
        /// Convenience constructor that creates every part against the same controller and passes
        /// them, in parameter order, to the long constructor. For each DateTimeInputCollection it
        /// passes null as the second argument, then the hour, minute and day control names. For
        /// example, the incident date gets null, then INCIDENT_DATE_HOUR_INPUT_NAME,
        /// INCIDENT_DATE_MINUTE_INPUT_NAME and INCIDENT_DATE_DAY_INPUT_NAME. Buttons get
        /// ValuelessInputInfo; the other simple inputs get InputInfo of the matching value type.
        /// </summary>
        public IncidentInputCollection([NotNull] IInputElementsController controller)
            : this(controller,
                   new DefendantInputCollection(controller),
                   new DriverLicenseInputCollection(controller),
                   new VehicleInputCollection(controller),
                   new DateTimeInputCollection(controller,
                                               null,
                                               IncidentInputCollection.INCIDENT_DATE_HOUR_INPUT_NAME,
                                               IncidentInputCollection.INCIDENT_DATE_MINUTE_INPUT_NAME,
                                               IncidentInputCollection.INCIDENT_DATE_DAY_INPUT_NAME),
                   new InputInfo<IParameter>(controller, IncidentInputCollection.ACTIVITY_INPUT_NAME),
                   new InputInfo<string>(controller, IncidentInputCollection.AREA_INPUT_NAME),
                   new InputInfo<IParameter>(controller, IncidentInputCollection.HWY_TYPE_INPUT_NAME),
                   new AtOrNearInputCollection(controller),
                   new InputInfo<bool>(controller, IncidentInputCollection.IS_SEATBELT_INPUT_NAME),
                   new InputInfo<bool>(controller, IncidentInputCollection.FATALITY_INPUT_NAME),
                   new InputInfo<bool>(controller, IncidentInputCollection.PERSONAL_INJURY_INPUT_NAME),
                   new InputInfo<bool>(controller, IncidentInputCollection.PROPERTY_DAMAGE_INPUT_NAME),
                   new InputInfo<bool>(controller, IncidentInputCollection.RESTITUTION_INPUT_NAME),
                   new InputInfo<string>(controller, IncidentInputCollection.INCIDENT_NUMBER1_INPUT_NAME),
                   new InputInfo<string>(controller, IncidentInputCollection.INCIDENT_NUMBER2_INPUT_NAME),
                   new ViolationInputCollection(controller),
                   new DateTimeInputCollection(controller,
                                               null,
                                               IncidentInputCollection.COURT_DATE_HOUR_INPUT_NAME,
                                               IncidentInputCollection.COURT_DATE_MINUTE_INPUT_NAME,
                                               IncidentInputCollection.COURT_DATE_DAY_INPUT_NAME),
                   new InputInfo<IParameter>(controller, IncidentInputCollection.RESOLUTION_INPUT_NAME),
                   new PrintingInputCollection(controller),
                   new InputInfo<Stream>(controller, IncidentInputCollection.SIGNATURE_INPUT_NAME),
                   new ValuelessInputInfo(controller, IncidentInputCollection.CLEAR_SIG_BUTTON_INPUT_NAME),
                   new ValuelessInputInfo(controller, IncidentInputCollection.PHOTO_BUTTON_INPUT_NAME),
                   new ValuelessInputInfo(controller, IncidentInputCollection.FINGER_PRINT_BUTTON_INPUT_NAME),
                   new InputInfo<string>(controller, IncidentInputCollection.COMMENTS_INPUT_NAME),
                   new InputInfo<string>(controller, IncidentInputCollection.EMPLOYER_INPUT_NAME),
                   new ValuelessInputInfo(controller, IncidentInputCollection.SHOW_VOICE_NOTES_BUTTON_INPUT_NAME),
                   new RacialProfileInputCollection(controller),
                   new ValuelessInputInfo(controller, IncidentInputCollection.FINISHED_BUTTON_INPUT_NAME))
        {
        }

        /// <summary>
        /// Main constructor, which takes every part so that callers can supply their own inputs.
        /// Many neighboring parameters share a type: five IInputInfo&lt;bool&gt; values in a row,
        /// several IInputInfo&lt;string&gt; values, and several plain IInputInfo buttons. Swapping
        /// two of them still compiles and silently binds a property to the wrong control, so keep
        /// the argument order in the short constructor exactly in step with this list. The
        /// controller is passed to the base constructor along with null and is not checked here.
        /// </summary>
        public IncidentInputCollection([NotNull] IInputElementsController controller,
                                       [NotNull] DefendantInputCollection defendant,
                                       [NotNull] DriverLicenseInputCollection driverLicense,
                                       [NotNull] VehicleInputCollection vehicle,
                                       [NotNull] DateTimeInputCollection incidentDateTime,
                                       [NotNull] IInputInfo<IParameter> unlawfulActivity,
                                       [NotNull] IInputInfo<string> area,
                                       [NotNull] IInputInfo<IParameter> highwayType,
                                       [NotNull] AtOrNearInputCollection atOrNear,
                                       [NotNull] IInputInfo<bool> isSeatbelt,
                                       [NotNull] IInputInfo<bool> isFatality,
                                       [NotNull] IInputInfo<bool> isPersonalInjury,
                                       [NotNull] IInputInfo<bool> isPropertyDamage,
                                       [NotNull] IInputInfo<bool> isRestitution,
                                       [NotNull] IInputInfo<string> incidentNumber,
                                       [NotNull] IInputInfo<string> incidentNumber2,
                                       [NotNull] ViolationInputCollection violation,
                                       [NotNull] DateTimeInputCollection courtDate,
                                       [NotNull] IInputInfo<IParameter> resolution,
                                       [NotNull] PrintingInputCollection printing,
                                       [NotNull] IInputInfo<Stream> signature,
                                       [NotNull] IInputInfo clearSignatureButton,
                                       [NotNull] IInputInfo photoButton,
                                       [NotNull] IInputInfo fingerprintButton,
                                       [NotNull] IInputInfo<string> comments,
                                       [NotNull] IInputInfo<string> employer,
                                       [NotNull] IInputInfo voiceNotesButton,
                                       [NotNull] RacialProfileInputCollection racialProfile,
                                       [NotNull] IInputInfo finishButton)
            : base(controller, null)
        {
            // Every part is checked for null before any field is assigned, in parameter order.
            // When more than one part is null, the exception names the first of them, for example
            // "defendant" before "vehicle". Because the exception is thrown, no half-built object
            // is returned.
            if (defendant == null)
            {
                throw new ArgumentNullException("defendant");
            }
            if (driverLicense == null)
            {
                throw new ArgumentNullException("driverLicense");
            }
            if (vehicle == null)
            {
                throw new ArgumentNullException("vehicle");
            }
            if (incidentDateTime == null)
            {
                throw new ArgumentNullException("incidentDateTime");
            }
            if (unlawfulActivity == null)
            {
                throw new ArgumentNullException("unlawfulActivity");
            }
            if (area == null)
            {
                throw new ArgumentNullException("area");
            }
            if (highwayType == null)
            {
                throw new ArgumentNullException("highwayType");
            }
            if (atOrNear == null)
            {
                throw new ArgumentNullException("atOrNear");
            }
            if (isSeatbelt == null)
            {
                throw new ArgumentNullException("isSeatbelt");
            }
            if (isFatality == null)
            {
                throw new ArgumentNullException("isFatality");
            }
            // The five flag inputs (seatbelt, fatality, personal injury, property damage,
            // restitution) each get their own check, so a null flag is reported by name rather
            // than failing later when it is read.
            if (isPersonalInjury == null)
            {
                throw new ArgumentNullException("isPersonalInjury");
            }
            if (isPropertyDamage == null)
            {
                throw new ArgumentNullException("isPropertyDamage");
            }
            if (isRestitution == null)
            {
                throw new ArgumentNullException("isRestitution");
            }
            if (incidentNumber == null)
            {
                throw new ArgumentNullException("incidentNumber");
            }
            if (incidentNumber2 == null)
            {
                throw new ArgumentNullException("incidentNumber2");
            }
            if (violation == null)
            {
                throw new ArgumentNullException("violation");
            }
            if (courtDate == null)
            {
                throw new ArgumentNullException("courtDate");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (printing == null)
            {
                throw new ArgumentNullException("printing");
            }
            // Signature and button parts are required as well: a form built without a
            // clear-signature or finish button is refused here, not accepted with a gap.
            if (signature == null)
            {
                throw new ArgumentNullException("signature");
            }
            if (clearSignatureButton == null)
            {
                throw new ArgumentNullException("clearSignatureButton");
            }
            if (photoButton == null)
            {
                throw new ArgumentNullException("photoButton");
            }
            if (fingerprintButton == null)
            {
                throw new ArgumentNullException("fingerprintButton");
            }
            if (comments == null)
            {
                throw new ArgumentNullException("comments");
            }
            if (employer == null)
            {
                throw new ArgumentNullException("employer");
            }
            if (voiceNotesButton == null)
            {
                throw new ArgumentNullException("voiceNotesButton");
            }
            // Racial profile and finish button are the last two checks; a part added to the
            // parameter list needs its own check here, in the same position, to keep the failure
            // order matching the parameter order.
            if (racialProfile == null)
            {
                throw new ArgumentNullException("racialProfile");
            }
            if (finishButton == null)
            {
                throw new ArgumentNullException("finishButton");
            }

            // Stores each checked part through its private setter. These assignments are the only
            // writes to the backing fields, so the getters and AllInputs never meet a null part
            // after construction completes.
            Defendant = defendant;
            DriverLicense = driverLicense;
            Vehicle = vehicle;
            IncidentDateTime = incidentDateTime;
            // The value for UnlawfulActivity comes from the parameter that the short constructor
            // built with ACTIVITY_INPUT_NAME.
            UnlawfulActivity = unlawfulActivity;
            Area = area;
            HighwayType = highwayType;
            AtOrNear = atOrNear;
            IsSeatbelt = isSeatbelt;
            IsFatality = isFatality;
            IsPersonalInjury = isPersonalInjury;
            IsPropertyDamage = isPropertyDamage;
            IsRestitution = isRestitution;
            IncidentNumber = incidentNumber;
            IncidentNumber2 = incidentNumber2;
            Violation = violation;
            // Court date is stored apart from the incident date even though both are
            // DateTimeInputCollection, so assigning one parameter to the other property compiles
            // without a warning.
            CourtDate = courtDate;
            Resolution = resolution;
            Printing = printing;
            Signature = signature;
            ClearSignatureButton = clearSignatureButton;
            PhotoButton = photoButton;
            FingerprintButton = fingerprintButton;
            Comments = comments;
            Employer = employer;
            VoiceNotesButton = voiceNotesButton;
            RacialProfile = racialProfile;
            // Last assignment; a part added to the class also needs a line here, or its property
            // and its AllInputs entry stay null.
            FinishButton = finishButton;
        }
    }
}
