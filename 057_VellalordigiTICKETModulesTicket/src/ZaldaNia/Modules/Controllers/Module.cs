/*
 * Customizes the generic ticket module for one jurisdiction's forms. The base TicketModule calls
 * the overrides here by string keys: validation names, default-value names, trigger names and
 * element names. Any key not matched here falls back to the base handling. The stop type chosen on
 * the form decides which defendant and license inputs are required, which pages show, and whether
 * the fixed pedestrian-stop violation is kept. Open records a UTC start time that later fills the
 * stop duration when the racial profile page is entered. A parking citation saves five inputs and
 * overwrites them with parking defaults; restoring writes back only those still holding the
 * defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Localization;
using IInputInfo = Vellalor.digiTICKET.Modules.Modules.InputInfos.IInputInfo;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.Controllers
{
    /// <summary>
    /// Keeps per-instance state for two features: the reissue at-or-near type copied from the
    /// manager while defaults are applied, and the inputs saved while a parking citation is active.
    /// </summary>
    public class Module : TicketModule
    {
        #region Public Constants
        public const String LOCAL_ORDINANCES = "LOCAL";
        public const String STATE_STATUTE_KEY = "STATESTATUTE";
        public const String SPRINGFIELD_PARK_DISTRICT_KEY = "SPRINGFIELDPARKDISTRICT";
        /// <summary>
        /// The citation stop-type key. ParkingCitationNoDlNumberClassValue also returns this same
        /// text as the license class written for parking citations.
        /// </summary>
        public const String CITATION_STOP_TYPE_KEY = "NA";
        public const String PARKING_STOP_TYPE_KEY = "PARKING";
        /// <summary>
        /// The same text serves as the stop-type key and as the ordinance Category1 key. Stop-type
        /// checks use case-sensitive Equals, while the Category1 checks in Open and
        /// TriggerSetStopTypeRequired ignore case.
        /// </summary>
        public const String PEDESTRIAN_STOP_STOP_TYPE_KEY = "PEDESTRIANSTOP";
        public const String PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY = "PEDESTRIANSTOP";
        public const String PEDESTRIAN_STOP_ORDINANCE_NAME = "PEDESTRIAN STOP";
        public const String GROUP_PARK_DISTRICT_PD = "PARK DISTRICT PD";
        public const String FINE_FREEFORM_ADD25_CATEGORY5_KEY = "FINEFREEFORMADD25";
        public const String FINE_SPEED_CHART_CATEGORY5_KEY = "FINESPEEDCHART";
        public const String SHOW_STATE_STATUTE_LOOKUP_CATEGORY5_KEY = "STATESTATUTECOMPANIONLOOKUP";
        #endregion Public Constants

        #region Private Constants
        private const String DEFAULT_COURT_DATETIME_FORMAT = @"MM/dd/yyyy HH:mm";
        private const String TICKET_RESOLUTION_PARAMETER_CATEGORY = "TicketResolutions";
        private const string TICKET_RESOLUTION_PARAMETER_KEY_JAIL = "JAIL";

        /// <summary>
        /// Category used by ParkingCitationActivityValue, which looks it up with the key PARK.
        /// </summary>
        protected const String UNLAWFUL_ACTIVITY_PARAMETER_CATEGORY = "UnlawfulActivities";
        #endregion Private Constants

        #region Private Fields
        /// <summary>
        /// Set only by OnApplyDefaultValues from the manager. While it is non-null,
        /// DefaultAtOrNearType returns its key instead of ADD.
        /// </summary>
        private IParameter _ReissueAtOrNearType;
        /// <summary>
        /// Input values captured by SetParkingCitationValues before the parking defaults overwrite
        /// them. RestoreParkingCitationValues writes them back where allowed and then resets them
        /// to null.
        /// </summary>
        private IParameter _ParkingCitationValuesActivityBefore;
        private string _ParkingCitationValuesDlClassBefore;
        private string _ParkingCitationValuesDlNumberBefore;
        private IParameter _ParkingCitationValuesDlStateBefore;
        private IParameter _ParkingCitationValuesResolutionBefore;
        /// <summary>
        /// True from SetParkingCitationValues until the next RestoreParkingCitationValues.
        /// Restoring does nothing while it is false, so clearing the parking box on a ticket never
        /// set to parking leaves the inputs alone.
        /// </summary>
        private bool _ParkingCitationValuesSet = false;
        private const String LAST_PAPER_SETTINGS_KEY = "PaperSettings";
        /// <summary>
        /// Looked up once per instance when the module is constructed. They serve as the two values
        /// of the ddlTicketCategory1 converter, and NO is forced for pedestrian stops.
        /// </summary>
        protected IParameter COLLECT_RACIAL_PROFILING_YES = ParameterCache.Default.Lookup("TicketCategories1", "YES");
        protected IParameter COLLECT_RACIAL_PROFILING_NO = ParameterCache.Default.Lookup("TicketCategories1", "NO");

        #endregion Private Fields

        #region Validation

        /// <summary>
        /// Dispatches on the validation method name named by the form. Each local validator is an
        /// iterator, so its checks run only when the caller enumerates the result.
        /// </summary>
        [UsedImplicitly]
        protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
        {
            IEnumerable<ValidationResult> retVal;

            switch (method)
            {
                case "ValidateChargedSpeed":
                    retVal = ValidateChargedSpeed(memberNames);
                    break;

                case "ValidatePostedSpeed":
                    retVal = ValidatePostedSpeed(memberNames);
                    break;

                case "ValidateDuration":
                    retVal = ValidateDuration(memberNames);
                    break;

                default:
                    retVal = base.Validate(method, checkValue, memberNames);
                    break;
            }

            return retVal;
        }

        private IEnumerable<ValidationResult> ValidateDuration(IEnumerable<string> memberNames)
        {
            // Checks only a required duration. A value that cannot be read, or is 0 or negative,
            // yields the message; an optional duration is never checked here.
            IInputInfo<int> duration = IncidentInputs.RacialProfile.StopDuration;
            if (duration.IsRequired)
            {
                int intVal;
                if (!duration.TryGetValue(null, out intVal) || intVal < 1)
                {
                    yield return new ValidationResult(string.Format("Please enter a value for {0}.", duration.Input.Description), memberNames);
                }
            }
        }

        private IEnumerable<ValidationResult> ValidatePostedSpeed(IEnumerable<string> memberNames)
        {
            IOrdinance ordinance = ViolationsController.SelectedOrdinance;

            // Only speeding ordinances check the posted speed. An empty field (null) passes here;
            // only an entered value below 1 yields the error, so 0 fails and 1 passes.
            if (IsSpeeding(ordinance))
            {
                int? allowedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                if (allowedSpeed.HasValue && allowedSpeed.Value < 1)
                {
                    yield return new ValidationResult("Posted Speed must be greater than 0.", memberNames);
                }
            }
        }

        private IEnumerable<ValidationResult> ValidateChargedSpeed(IEnumerable<string> memberNames)
        {
            // Applies the same rule as ValidatePostedSpeed to the charged speed.
            IOrdinance ordinance = ViolationsController.SelectedOrdinance;

            if (IsSpeeding(ordinance))
            {
                int? chargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
                if (chargedSpeed.HasValue && chargedSpeed.Value < 1)
                {
                    yield return new ValidationResult("Alleged Speed must be greater than 0.", memberNames);
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The two incident-number parts are joined with no separator, so parts AB and 123 give
        /// AB123. The converters for txtIncidentNumber and txtIncidentNumber2 are built with this
        /// format and part indexes 0 and 1.
        /// </summary>
        public override string IncidentNumberFormat
        {
            get { return "{0}{1}"; }
        }

        /// <summary>
        /// Each of these four properties does a fresh cache lookup on every read rather than
        /// holding the parameter.
        /// </summary>
        public IParameter SameMailingIncidentCategory3Parameter
        {
            get { return ParameterCache.Default.Lookup("IncidentCategories3", "SAMEMAILING"); }
        }

        public IParameter NotSameMailingIncidentCategory3Parameter
        {
            get { return ParameterCache.Default.Lookup("IncidentCategories3", "NOTSAMEMAILING"); }
        }

        public IParameter WarrantObtainedTicketCategory1Parameter
        {
            get { return ParameterCache.Default.Lookup("TicketCategories1", "WARRANTOBTAINED"); }
        }

        public IParameter NotWarrantObtainedTicketCategory1Parameter
        {
            get { return ParameterCache.Default.Lookup("TicketCategories1", "NOTWARRANTOBTAINED"); }
        }

        /// <summary>
        /// Gets the per module specific <see cref="TypeConverter"/> instance for a specified element and type.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="targetType">The type.</param>
        /// <returns>The resulting <see cref="TypeConverter"/>, if known; otherwise null.</returns>
        protected override TypeConverter GetTypeConverter(IInputElement element, Type targetType)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            if (targetType == null)
                throw new ArgumentNullException("targetType");

            TypeConverter retVal;
            switch (element.Name)
            {
                // Both incident-number inputs share one format: part index 0 fills the first
                // placeholder and index 1 fills the second.
                case "txtIncidentNumber":
                    retVal = new TwoPartIncidentNumberConverter(element, 0, IncidentNumberFormat,true);
                    break;
                case "txtIncidentNumber2":
                    retVal = new TwoPartIncidentNumberConverter(element, 1, IncidentNumberFormat,true);
                    break;
                // The bond amount converters are limited to visible elements through
                // OnlyConvertWhenVisible.
                case "txtAttachedBondAmount":
                case "txtAttachedDUIBondAmount":
                    retVal = new IdentityConverter(element) { OnlyConvertWhenVisible = true };
                    break;
                // Card number and issuer take indexes 0 and 1 of the same pipe-parsing converter,
                // and also convert only while visible.
                case "txtAttachedBondCardNumber":
                    retVal = new PipeParsingConverter(element, 0) { OnlyConvertWhenVisible = true };
                    break;
                case "txtAttachedBondIssuer":
                    retVal = new PipeParsingConverter(element, 1) { OnlyConvertWhenVisible = true };
                    break;
                // Converts between the drop-down and a boolean using the YES and NO
                // racial-profiling parameters.
                case "ddlTicketCategory1":
                    retVal = new BooleanParameterConverter(element, COLLECT_RACIAL_PROFILING_YES, COLLECT_RACIAL_PROFILING_NO);
                    break;

                default:
                    retVal = base.GetTypeConverter(element, targetType);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Each of these pages is the page that hosts its input, or null when the form lacks that
        /// input, so callers must allow for null.
        /// </summary>
        protected virtual Page RacialProfilePage
        {
            get { return (IncidentInputs.RacialProfile.StopDuration.Exists ? IncidentInputs.RacialProfile.StopDuration.Page : null); }
        }

        protected virtual Page PedStopPage1
        {
            get { return (IncidentInputs.Abc.Exists ? IncidentInputs.Abc.Page : null); }
        }

        protected virtual Page PedStopPage2
        {
            get { return (IncidentInputs.Xyz.Exists ? IncidentInputs.Xyz.Page : null); }
        }

        /// <summary>
        /// Null here means the stop duration is not scaled. A derived module can return a step size
        /// instead.
        /// </summary>
        protected internal virtual int? StopDurationIncrementSize
        {
            get { return null; }
        }

        /// <summary>
        /// Open sets this to DateTime.UtcNow for new incidents. Otherwise it stays at
        /// DateTime.MinValue unless assigned, and that value turns off the stop-duration auto-fill.
        /// </summary>
        public virtual DateTime TicketStartTime { get; set; }

        /// <summary>
        /// The base handler runs first. Then, entering the racial profile page fills in an elapsed
        /// stop duration if none was entered.
        /// </summary>
        protected override void OnSelectedPageChanged(Page oldValue, Page newValue)
        {
            base.OnSelectedPageChanged(oldValue, newValue);

            // When the form has no racial profile page, the property is null and Equals(null) is
            // false, so nothing happens.
            if (newValue != null && (newValue.Equals(RacialProfilePage)))
            {
                // Auto-fill needs at least one violation, an existing unlocked duration input, a
                // recorded start time, and an empty or non-positive entered value.
                if (Violations.Count > 0)
                {
                    IInputInfo<int> stopDurationInputInfo = IncidentInputs.RacialProfile.StopDuration;
                    if (stopDurationInputInfo.Exists && !stopDurationInputInfo.IsLocked)
                    {
                        if (TicketStartTime != DateTime.MinValue && (string.IsNullOrEmpty(stopDurationInputInfo.Input.Value) || (Int32.Parse(stopDurationInputInfo.Input.Value) <= 0)))
                        {
                            // Whole minutes since the start time, cut toward zero by the cast, so
                            // 17.8 minutes becomes 17. Both times are UTC, so local clock offsets
                            // do not affect the result.
                            int duration = (int)DateTime.UtcNow.Subtract(TicketStartTime).TotalMinutes;
                            // With an increment, the minutes are divided by it and rounded to the
                            // nearest whole number, midpoint to even, and that count is stored.
                            // For example, 17 minutes with an increment of 5 gives 3.4, which
                            // rounds to 3. Ceiling changes nothing after Round.
                            if (StopDurationIncrementSize.GetValueOrDefault() != 0)
                            {
                                duration =
                                    (int)
                                        Math.Ceiling(Math.Round((((float)duration) / ((float)StopDurationIncrementSize.GetValueOrDefault()))));
                            }
                            // Written as text because the input holds its raw value as a string.
                            stopDurationInputInfo.Input.Value = duration.ToString();
                        }
                    }
                }
            }
        }


        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="moduleManager">The module manager.</param>
        public Module(ITicketModuleManager moduleManager)
            : base(moduleManager)
        { }

        #endregion Public Constructors

        #region Public Indexers

        /// <summary>
        /// Gets the incident inputs.
        /// </summary>
        /// <value>The items.</value>
        new public IncidentInputCollectionZaldaNia IncidentInputs
        {
            // The cast holds because CreateIncidentInputCollection builds an
            // IncidentInputCollectionZaldaNia. It would throw InvalidCastException if a derived
            // module returned another collection type.
            get { return (IncidentInputCollectionZaldaNia)base.IncidentInputs; }
        }

        #endregion Public Indexers

        #region Public Methods

        /// <summary>
        /// Creates the <see cref="IncidentInputCollection"/>.
        /// </summary>
        /// <param name="controller">The module controller.</param>
        /// <returns>An <see cref="IncidentInputCollection"/>.</returns>
        protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
        {
            if (controller == null)
                throw new ArgumentNullException("controller");

            return new IncidentInputCollectionZaldaNia(controller);
        }

        /// <summary>
        /// Creates a <see cref="IViolationsController"/> associated with the specified input element and comparer.
        /// </summary>
        /// <param name="inputElement">The input element.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>The <see cref="IViolationsController"/>.</returns>
        public override IViolationsController CreateViolationsController(IInputElement inputElement, IComparer<Violation> comparer)
        {
            return new ZaldaNiaViolationsController(this, inputElement, comparer);
        }

        /// <summary>
        /// Gets the ordinance type.
        /// </summary>
        /// <value>The ordinance type.</value>
        protected IParameter OrdinanceType
        {
            // The court type chosen on the form, or the MUNICIPAL court-type parameter when none
            // can be read. IsOrdinanceValid compares each ordinance against it.
            get
            {
                IParameter retVal;
                if (!IncidentInputs.Violation.OrdinanceType.TryGetValue(null, out retVal))
                {
                    retVal = ParameterCache.Default.Lookup("CourtTypes", "MUNICIPAL");
                }
                return retVal;
            }
        }

        /// <summary>
        /// Determines if the specified <paramref name="value"/> is a valid <see cref="IOrdinance"/>.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns><see langword="true"/>, if the specified value is a valid fine; otherwise <see langword="false"/>.</returns>
        protected override bool IsOrdinanceValid(IOrdinance value)
        {
            // An ordinance must pass the base checks and belong to the currently chosen court
            // type. The && runs the base check first, and CourtType is read only after it passes.
            return base.IsOrdinanceValid(value) && value.CourtType.Equals(OrdinanceType);
        }

        /// <summary>
        /// Adds the applicable at or near evaluations.
        /// </summary>
        /// <param name="type">The form of at or near.</param>
        /// <param name="collection">The collection.</param>
        protected override void AddAtOrNearEvaluations([NotNull] IParameter type, [NotNull] AtOrNearEvaluationCollectionProvider collection)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (collection == null)
                throw new ArgumentNullException("collection");

            // The branch is chosen by the collection's own at-or-near type key, compared without
            // regard to case, not by the type argument.
            string usage = collection.AtOrNearType.Key;

            // ADD is an address: number range, pre-direction, street name and suffix, added in
            // that order.
            if (string.Equals(usage, "ADD", StringComparison.OrdinalIgnoreCase))
            {
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.NumberRange, collection.AtOrNearType, IncidentInputs.AtOrNear.NumberRange));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.PreDirection, collection.AtOrNearType, IncidentInputs.AtOrNear.PreDirection));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.Name, collection.AtOrNearType, IncidentInputs.AtOrNear.Name));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.Suffix, collection.AtOrNearType, IncidentInputs.AtOrNear.Suffix));
            }
            else if (string.Equals(usage, "INT", StringComparison.OrdinalIgnoreCase))
            {
                // INT is an intersection: the street's pre-direction, name and suffix, then the
                // cross street's three parts. It has no number range.
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.PreDirection, collection.AtOrNearType, IncidentInputs.AtOrNear.PreDirection));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.Name, collection.AtOrNearType, IncidentInputs.AtOrNear.Name));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.Suffix, collection.AtOrNearType, IncidentInputs.AtOrNear.Suffix));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.XPreDirection, collection.AtOrNearType, IncidentInputs.AtOrNear.XPreDirection));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.XName, collection.AtOrNearType, IncidentInputs.AtOrNear.XName));
                collection.Add(new AtOrNearItemProvider(AtOrNearItemType.XSuffix, collection.AtOrNearType, IncidentInputs.AtOrNear.XSuffix));
            }
            else
            {
                // Any other key throws, so a new at-or-near type needs its own branch here.
                throw new NotSupportedException(string.Format(@"At or near type ""{0}"" not supported", usage));
            }
        }

        #endregion Public Methods

        #region Private Properties

        private bool HasPreviousIncident
        {
            get { return PreviousIncident != null; }
        }

        private bool HasPreviousTickets
        {
            // False when there is no previous incident, or its ticket list is null or empty.
            get { return HasPreviousIncident && PreviousIncident.Tickets != null && PreviousIncident.Tickets.Count > 0; }
        }

        /// <summary>
        /// Returns an empty default rather than a state key, here and for the license state below.
        /// </summary>
        protected override string DefaultVehicleTagState
        {
            get { return string.Empty; }
        }

        protected override string DefaultDefendantDlState
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The first court in the cache, or null when the cache is empty.
        /// CourtForCourtDateDropDrown uses it for the court date list.
        /// </summary>
        protected override ICourt DefaultCourt
        {
            get { return CourtCache.Default.FirstOrDefault(); }
        }

        /// <summary>
        /// ADD unless OnApplyDefaultValues copied a reissue type. GetDefaultValue reaches this
        /// through the DefaultAtOrNearType key.
        /// </summary>
        protected virtual string DefaultAtOrNearType
        {
            get { return (_ReissueAtOrNearType != null) ? _ReissueAtOrNearType.Key : "ADD"; }
        }

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// Maps default-value names used by the form to local properties; other names go to the
        /// base.
        /// </summary>
        protected override string GetDefaultValue(string method)
        {
            string retVal;

            switch (method)
            {
                case "DefaultAtOrNearType":
                    retVal = DefaultAtOrNearType;
                    break;

                case "IncidentNumberYear":
                    retVal = GetDefaultIncidentNumberYear();
                    break;

                case "PreviousPaperSetting":
                    retVal = PreviousPaperSettings;
                    break;

                default:
                    retVal = base.GetDefaultValue(method);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Fills the year part of an incident number only when its maximum length is 2, 4 or 6.
        /// Length 2 gives a two-digit year, 4 a four-digit year, and 6 the year followed by a
        /// two-digit month. Any other length, or no maximum, gives the empty string. Uses local
        /// time, unlike the UTC start time.
        /// </summary>
        protected virtual string GetDefaultIncidentNumberYear()
        {
            string retVal = string.Empty;

            int? maxCharacters = IncidentInputs.IncidentNumber.Input.MaxDataLength;
            if (maxCharacters.HasValue)
            {
                int iMaxCharacters = maxCharacters.GetValueOrDefault();
                if (maxCharacters.HasValue)
                {
                    switch (iMaxCharacters)
                    {
                        case 2:
                            retVal = DateTime.Now.ToString("yy");
                            break;
                        case 4:
                            retVal = DateTime.Now.ToString("yyyy");
                            break;
                        case 6:
                            retVal = DateTime.Now.ToString("yyyyMM");
                            break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Static and kept in local settings, so every module instance sees the same last paper
        /// choice. A missing or empty setting falls back to the full-page letter format.
        /// </summary>
        public static string PreviousPaperSettings
        {
            get
            {
                string retVal = Vellalor.digiTICKET.Utilities.LocalSettings.Default[LAST_PAPER_SETTINGS_KEY];
                return string.IsNullOrEmpty(retVal) ? "8.5\"x11\" Full Page" : retVal;
            }
            // Written by the UpdatePreviousPaperSetting trigger.
            set { Vellalor.digiTICKET.Utilities.LocalSettings.Default[LAST_PAPER_SETTINGS_KEY] = value; }
        }

        /// <summary>
        /// Gives the month as a letter, so January gives A and December gives L.
        /// </summary>
        private static string DefaultIncidentNumberMonth
        {
            get { return ((char)('A' + DateTime.Now.Month - 1)).ToString(); }
        }

        private static string DefaultIncidentNumberYear
        {
            get { return DateTime.Now.ToString("yyyy"); }
        }

        private string PreviousOtherComments
        {
            // Null when there is no previous incident.
            get { return HasPreviousIncident ? PreviousIncident.OtherComments : null; }
        }

        private static string GetParameterKeyOrDefault(IParameter value)
        {
            // NOTE:  Default to null here because we don't want the public key to be "".
            return (value != null) ? value.Key : null;
        }

        /// <summary>
        /// Fixed text, built anew on each read, as is the normal signature text below.
        /// </summary>
        protected override ILocalized<string> SignatureTextBold
        {
            get { return new Localized<string>("YOU MUST APPEAR AT TRIAL (JUVENILES MUST APPEAR WITH PARENT/LEGAL GUARDIAN)."); }
        }

        protected override ILocalized<string> SignatureTextNormal
        {
            get { return new Localized<string>("I PROMISE TO APPEAR AT THE TIME AND PLACE SHOWN ABOVE. SIGNING THIS SUMMONS IS NOT AN ADMISSION OF GUILT. I CERTIFY THAT MY CURRENT MAILING ADDRESS IS AS SHOWN BELOW"); }
        }

        #endregion Private Methods

        #region implemented abstract members of ZaldaNiaBaseModule

        /// <summary>
        /// Keeps the copied value after the manager's own copy is cleared, until the next
        /// OnApplyDefaultValues.
        /// </summary>
        public IParameter ReissueAtOrNearType
        {
            get { return _ReissueAtOrNearType; }
        }

        /// <summary>
        /// The order matters. The reissue at-or-near type is copied before
        /// base.OnApplyDefaultValues, because DefaultAtOrNearType reads it while the defaults are
        /// applied. It is then cleared on the manager, so the next new ticket starts with "ADD"
        /// again. If ModuleManager is not a ZaldaNiaTicketModuleManager, no defaults are applied at
        /// all, not even the base ones.
        /// </summary>
        protected override void OnApplyDefaultValues()
        {
            ZaldaNiaTicketModuleManager ticketModuleManager = ModuleManager as ZaldaNiaTicketModuleManager;
            if (ticketModuleManager != null)
            {
                _ReissueAtOrNearType = ticketModuleManager.ReissueAtOrNearType;
                base.OnApplyDefaultValues();
                ticketModuleManager.ClearReissueAtOrNearType();
            }
        }

        /// <summary>
        /// Closing a pedestrian stop that has no violations adds the fixed "PEDESTRIAN STOP"
        /// ordinance, so the ticket is never saved without a violation. A ticket without a stop
        /// type (its form has no Stop Type) is not a pedestrian stop.
        /// </summary>
        public override void Close()
        {
            // NOTE:  Add the legacy pedestrian stop violation.
            if (IncidentInputs.StopType.Value != null && IncidentInputs.StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY) && !Violations.Any())
            {
                // First throws InvalidOperationException if the cache holds no ordinance whose
                // Name is exactly PEDESTRIAN STOP.
                ViolationsController.SelectedOrdinance = OrdinanceCache.Default.Where(x => x.Name.Equals(PEDESTRIAN_STOP_ORDINANCE_NAME)).First();
                ViolationsController.AddSelectedViolation();
            }

            // Marks the current page changed before the base close; SelectedPage must not be null
            // here.
            SelectedPage.IsChanged = true;
            base.Close();
        }

        /// <summary>
        /// The base open runs first, so inputs and violations are loaded before this method reads
        /// them.
        /// </summary>
        protected override void Open(Data.DataFramework.Incident value, bool isNew)
        {
            base.Open(value, isNew);

            if (isNew)
            {
                // Only new incidents record a start time; opening an existing one leaves
                // TicketStartTime as it was.
                TicketStartTime = DateTime.UtcNow;
            }

            IncidentInputs.DefendantNotify.SetDefaultValue(null);

            // On a ticket that can be deleted, removes the first violation whose ordinance
            // Category1 key is PEDESTRIANSTOP, ignoring case. Ordinances with no Category1 are
            // skipped by the Any test.
            if (CanDelete)
            {
                if (Violations.Any(x => (x.Ordinance.Category1!=null)?x.Ordinance.Category1.Key.Equals(PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY, StringComparison.OrdinalIgnoreCase):false))
                {
                    ViolationsController.RemoveViolation(ViolationsController.Violations.First(x => x.Ordinance.Category1.Key.Equals(PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY, StringComparison.OrdinalIgnoreCase)), false);
                }
            }
        }

        protected override void UpdateTicketFromViolation([NotNull] Violation violation, [NotNull] Data.DataFramework.Ticket ticket)
        {
            base.UpdateTicketFromViolation(violation, ticket);
        }

        /// <summary>
        /// Gets the allowable court types.
        /// </summary>
        /// <returns>The allowable court types.</returns>
        private IEnumerable GetPossibleCourtTypes()
        {
            // Every court in the cache is offered, with no filtering.
            return CourtCache.Default;
        }

        /// <summary>
        /// Supplies the item list for the CourtTypes key; other keys go to the base.
        /// </summary>
        protected override IEnumerable GetPossibleValues(string method)
        {
            IEnumerable retVal;

            switch (method)
            {
                case "CourtTypes":
                    retVal = GetPossibleCourtTypes();
                    break;

                default:
                    retVal = base.GetPossibleValues(method);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the unbound value for the specified element name.
        /// </summary>
        /// <param name="elementName">The element name.</param>
        /// <returns>The unbound value.</returns>
        protected override string GetUnboundValue([NotNull] string elementName)
        {
            if (elementName == null)
                throw new ArgumentNullException("elementName");

            string retVal;
            // ddlOrdinanceType is derived from the incident's tickets. ddlPaperFormat reads the
            // raw stored setting, without the full-page fallback that PreviousPaperSettings
            // applies.
            switch (elementName)
            {
                case "ddlOrdinanceType":
                    retVal = GetOrdinanceType(DataObject);
                    break;
                case "ddlPaperFormat":
                    retVal = Vellalor.digiTICKET.Utilities.LocalSettings.Default[LAST_PAPER_SETTINGS_KEY];
                    break;
                default:
                    retVal = base.GetUnboundValue(elementName);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the ordinance type for the specified <see cref="Incident"/>.
        /// </summary>
        /// <param name="incident">The <see cref="Incident"/>.</param>
        /// <returns>The ordinance type.</returns>
        private static string GetOrdinanceType(Incident incident)
        {
            // The first ticket that has an ordinance gives the court type key. A null incident, or
            // tickets with no ordinance at all, give MUNICIPAL, matching the OrdinanceType
            // fallback.
            return incident == null || !incident.Tickets.Any(x => (x.Ordinance!=null)) ? "MUNICIPAL" :
                (incident.Tickets.Where(x => (x.Ordinance != null)).First().Ordinance.CourtType.Key);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the named trigger and returns a string result, or null for triggers that produce
        /// none.
        /// </summary>
        protected override string TriggerFired(string method, string oldValue, string newValue)
        {
            string retVal = null;

            switch (method)
            {
                case "ExpiredTag":
                    TriggerExpiredTag();
                    break;
                case "IsGrant":
                    // bool.ToString yields True or False with a capital letter, unlike the
                    // lowercase true returned for IsSignatureRequired.
                    retVal = TriggerIsGrant().ToString();
                    break;
                case "ClearCurrentViolation":
                    IncidentInputs.Violation.CommonList.ClearValue();
                    break;
                case "UpdatePreviousPaperSetting":
                        TriggerUpdatePreviousPaperSetting(newValue);
                    break;
                case "ParkingCitation":
                    TriggerParkingCitation();
                    break;
                case "VehicleInvolved":
                    retVal = base.TriggerFired(method, oldValue, newValue);
                    break;

                // Handled here as a no-op, so the base handler never runs for this trigger.
                case "UpdateCourtDateSelectionList":
                    break;

                case "IsSignatureRequired":
                    retVal = "true";
                    break;

                case "SetStopTypeRequired":
                    // The required flags are set first, and the page toggles then read
                    // StopType.Value, which must be non-null here. The racial profile page shows
                    // for every stop type except pedestrian stop, and the two pedestrian pages
                    // show only for it.
                    TriggerSetStopTypeRequired(newValue);
                    // DRIVER INFORMATION
                    RacialProfilePage.IsVisible = !IncidentInputs.StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);
                    if (PedStopPage1 != null)
                    {
                        PedStopPage1.IsVisible = IncidentInputs.StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);
                    }
                    if (PedStopPage2 != null)
                    {
                        PedStopPage2.IsVisible = IncidentInputs.StopType.Value.Key.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);
                    }
                    break;

                default:
                    retVal = base.TriggerFired(method, oldValue, newValue);
                    break;
            }

            return retVal;
        }

        #endregion Private Methods

        #region protected methods

        /// <summary>
        /// checkValue is compared case-sensitively with each stop-type key and must not be null. At
        /// most one of the three flags is true. An unknown key leaves all three false: every
        /// citation requirement is cleared, vehicle involvement and parking are set false, and
        /// court date and resolution stay required.
        /// </summary>
        public void TriggerSetStopTypeRequired(string checkValue)
        {
            bool isCitation = checkValue.Equals(CITATION_STOP_TYPE_KEY);
            bool isPedestrianStop = checkValue.Equals(PEDESTRIAN_STOP_STOP_TYPE_KEY);
            bool isParkingCitation = checkValue.Equals(PARKING_STOP_TYPE_KEY);
            // A license number listed in NoDlNumberCheckValues means no license. That drops the
            // state, class and expiration requirements for citations.
            bool hasNoDLNumber = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value);

            IncidentInputs.Violation.IsParking.Value = isParkingCitation;
            // PERSON ADDRESSES
            IncidentInputs.Defendant.Name.Last.IsRequired = isCitation;
            IncidentInputs.Defendant.Name.First.IsRequired = isCitation;
            IncidentInputs.Defendant.Address.Line1.IsRequired = isCitation;
            IncidentInputs.Defendant.Address.City.IsRequired = isCitation;
            IncidentInputs.Defendant.Address.State.IsRequired = isCitation;
            IncidentInputs.Defendant.Address.Zip.IsRequired = isCitation;
            IncidentInputs.Defendant.DateOfBirth.IsRequired = isCitation;
            // DRIVER INFORMATION
            IncidentInputs.Defendant.Height.Feet.IsRequired = isCitation;
            IncidentInputs.Defendant.Height.Inches.IsRequired = isCitation;
            IncidentInputs.Defendant.Weight.IsRequired = isCitation;
            // Gender and race are the only personal fields a pedestrian stop requires.
            IncidentInputs.Defendant.Gender.IsRequired = isCitation || isPedestrianStop;
            IncidentInputs.Defendant.EyeColor.IsRequired = isCitation;
            IncidentInputs.Defendant.HairColor.IsRequired = isCitation;
            IncidentInputs.Defendant.Race.IsRequired = isCitation || isPedestrianStop;
            IncidentInputs.DriverLicense.Number.IsRequired = isCitation;
            IncidentInputs.DriverLicense.State.IsRequired = isCitation && !hasNoDLNumber;
            IncidentInputs.DriverLicense.Class.IsRequired = isCitation && !hasNoDLNumber;
            IncidentInputs.DriverLicense.Expiration.Month.IsRequired = isCitation && !hasNoDLNumber;
            IncidentInputs.DriverLicense.Expiration.Year.IsRequired = isCitation && !hasNoDLNumber;
            // VEHICLE INFORMATION
            IncidentInputs.Vehicle.IsInvolved.Value = isCitation || isParkingCitation;
            // CITATION INFORMATION
            IncidentInputs.Violation.CourtDateDropDown.IsRequired = !isPedestrianStop;
            // Court date and resolution are required for every stop type except pedestrian stop.
            IncidentInputs.Resolution.IsRequired = !isPedestrianStop;

            // A pedestrian stop forces the ticket category to NO. Any other stop type removes the
            // first pedestrian-stop violation, matched by Category1 key while ignoring case, so
            // switching away from pedestrian stop drops it.
            if (isPedestrianStop)
            {
                IncidentInputs.Violation.TicketCategory1.TrySetValue(null, COLLECT_RACIAL_PROFILING_NO);
            }
            else
            {
                if (Violations.Any(x => (x.Ordinance.Category1 != null) ? x.Ordinance.Category1.Key.Equals(PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY, StringComparison.OrdinalIgnoreCase) : false))
                {
                    ViolationsController.RemoveViolation(ViolationsController.Violations.First(x => x.Ordinance.Category1.Key.Equals(PEDESTRIAN_STOP_ORDINANCE_CATEGORY1_KEY, StringComparison.OrdinalIgnoreCase)), false);
                }
            }
        }

        protected INullableInputInfo<DateTime> CourtDateDropDown
        {
            // Null when the form has no court date drop-down element.
            get { return IncidentInputs.Violation.CourtDateDropDown.Input != null ? IncidentInputs.Violation.CourtDateDropDown : null; }
        }

        protected DateTime? CourtDateDropDownSelectedValue
        {
            // Null when there is no drop-down or nothing is selected.
            get { return ((CourtDateDropDown == null || (CourtDateDropDown.Value == null)) ? (DateTime?)null : CourtDateDropDown.Value); }
        }

        protected virtual ICourt CourtForCourtDateDropDrown
        {
            get { return DefaultCourt; }
        }

        protected virtual IEnumerable<DateTime> GetPossibleCourtDateDropDrownValues()
        {
            // Offers only the first five possible dates of the chosen court. ToArray evaluates the
            // sequence once.
            return GetPossibleCourtDates(CourtForCourtDateDropDrown).Take(5).ToArray();
        }

        /// <summary>
        /// Gets the court date at the specified index from the court date drop down.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The court date at the specified index.</returns>
        protected DateTime? GetCourtDateFromCourtDateDropDown(int index)
        {
            DateTime? retVal = null;

            // Returns null when the drop-down is hidden or the index is not below the item count.
            // With three items, index 3 gives null and index 2 gives the third date. Items must be
            // DateTime values, as the cast requires.
            if (CourtDateDropDown.IsVisible)
            {
                var count = CourtDateDropDown.ItemsSource.Cast<object>().Count();

                if (count > 0 && count > index)
                {
                    retVal = (DateTime)CourtDateDropDown.ItemsSource.GetElementAt(index);
                }
            }
            return retVal;
        }

        protected void TriggerParkingCitation()
        {
            // Applies the parking defaults when the parking box is checked, and restores the
            // earlier inputs when it is cleared.
            if (IsParkingChecked)
            {
                SetParkingCitationValues();
            }
            else
            {
                RestoreParkingCitationValues();
            }

        }

        protected void RestoreParkingCitationValues()
        {
            // Does nothing unless SetParkingCitationValues ran since the last restore.
            if (_ParkingCitationValuesSet)
            {
                // Get the appropriate values that might need to be restored
                IParameter tempParkingCitationValuesResolutionBefore;
                IncidentInputs.Resolution.TryGetValue(null, out tempParkingCitationValuesResolutionBefore);

                string tempParkingCitationValuesDlNumberBefore;
                IncidentInputs.DriverLicense.Number.TryGetValue(null, out tempParkingCitationValuesDlNumberBefore);

                IParameter tempParkingCitationValuesDlStateBefore;
                IncidentInputs.DriverLicense.State.TryGetValue(null, out tempParkingCitationValuesDlStateBefore);

                string tempParkingCitationValuesClass;
                IncidentInputs.DriverLicense.Class.TryGetValue(null, out tempParkingCitationValuesClass);

                // Each saved value is written back only if the input still holds its parking
                // default, so an entry changed while parking was checked is kept. The unlawful
                // activity is never written back; its saved value is only cleared.
                if (object.Equals(tempParkingCitationValuesResolutionBefore, ParkingCitationResolutionValue))
                {
                    IncidentInputs.Resolution.TrySetValue(null, _ParkingCitationValuesResolutionBefore);
                }

                if (string.Equals(tempParkingCitationValuesDlNumberBefore, ParkingCitationNoDlNumberValue))
                {
                    IncidentInputs.DriverLicense.Number.TrySetValue(null, _ParkingCitationValuesDlNumberBefore);
                }

                if (object.Equals(tempParkingCitationValuesDlStateBefore, ParkingCitationNoDlNumberStateValue))
                {
                    IncidentInputs.DriverLicense.State.TrySetValue(null, _ParkingCitationValuesDlStateBefore);
                }

                if (string.Equals(tempParkingCitationValuesClass, ParkingCitationNoDlNumberClassValue))
                {
                    IncidentInputs.DriverLicense.Class.TrySetValue(null, _ParkingCitationValuesDlClassBefore);
                }

                // Clearing the saved values and the flag makes a second restore a no-op.
                _ParkingCitationValuesActivityBefore = null;
                _ParkingCitationValuesResolutionBefore = null;
                _ParkingCitationValuesDlNumberBefore = null;
                _ParkingCitationValuesDlStateBefore = null;
                _ParkingCitationValuesDlClassBefore = null;

                _ParkingCitationValuesSet = false;
            }
        }

        protected override void TriggerEnableDisableViolationList()
        {
            // The ordinance type can be changed only while no violations exist. This keeps fixed
            // the court type that IsOrdinanceValid filters by once any violation is added.
            IncidentInputs.Violation.OrdinanceType.IsEditable = !HasTickets;
        }

        protected bool HasTickets
        {
            // True when the violation list exists and holds at least one entry.
            get { return Violations != null && Violations.Any(); }
        }

        protected void SetParkingCitationValues()
        {
            // All five inputs are saved before any write below overwrites them.
            IncidentInputs.UnlawfulActivity.TryGetValue(null, out _ParkingCitationValuesActivityBefore);
            IncidentInputs.Resolution.TryGetValue(null, out _ParkingCitationValuesResolutionBefore);
            IncidentInputs.DriverLicense.Number.TryGetValue(null, out _ParkingCitationValuesDlNumberBefore);
            IncidentInputs.DriverLicense.State.TryGetValue(null, out _ParkingCitationValuesDlStateBefore);
            IncidentInputs.DriverLicense.Class.TryGetValue(null, out _ParkingCitationValuesDlClassBefore);

            // Set the appropriate parking citation values
            IncidentInputs.UnlawfulActivity.TrySetValue(null, ParkingCitationActivityValue);
            IncidentInputs.Resolution.TrySetValue(null, ParkingCitationResolutionValue);
            IncidentInputs.DriverLicense.Number.TrySetValue(null, ParkingCitationNoDlNumberValue);
            IncidentInputs.DriverLicense.State.TrySetValue(null, ParkingCitationNoDlNumberStateValue);
            IncidentInputs.DriverLicense.Class.TrySetValue(null, ParkingCitationNoDlNumberClassValue);

            // The flag is set last and enables RestoreParkingCitationValues.
            _ParkingCitationValuesSet = true;

        }

        /// <summary>
        /// Parking defaults, declared virtual so derived modules can supply their own values.
        /// </summary>
        protected virtual IParameter ParkingCitationActivityValue
        {
            get { return ParameterCache.Default.Lookup(UNLAWFUL_ACTIVITY_PARAMETER_CATEGORY, "PARK"); }
        }

        protected virtual string ParkingCitationNoDlNumberClassValue
        {
            // The license class for parking is the same text as the citation stop-type key.
            get { return CITATION_STOP_TYPE_KEY; }
        }

        protected virtual IParameter ParkingCitationNoDlNumberStateValue
        {
            get { return NoDlNumberStateValue; }
        }

        protected virtual string ParkingCitationNoDlNumberValue
        {
            // The first no-license value from NoDlNumberCheckValues. A parking ticket's license
            // number therefore also counts as no license in TriggerSetStopTypeRequired.
            get { return NoDlNumberCheckValues.FirstOrDefault().ToString(); }
        }

        protected virtual IParameter ParkingCitationResolutionValue
        {
            // Parking citations default the resolution to the NOBOND bond type.
            get { return ParameterCache.Default.Lookup("BondTypes", "NOBOND"); }
        }

        #endregion

        #region Derived Trigger Functions

#pragma warning disable 169
        private void TriggerExpiredTag()
        {
            TriggerExpired(IncidentInputs.Vehicle.Tag.Expiration);
        }

        private static void TriggerExpired(MonthYearInputCollection expiration)
        {
            int year;
            // The alert is raised only when a year can be read and the current local year is
            // greater. A tag expiring in the current year is not flagged, and a year that cannot
            // be read clears the alert.
            expiration.IsAlert = expiration.Year.TryGetValue(null, out year) && DateTime.Now.Year > year;
        }

        private bool TriggerIsGrant()
        {
            bool retVal = true;
            // Unchecking the grant box clears the grant type and returns false. While it is
            // checked, the grant type is kept and true is returned.
            if (!IncidentInputs.Violation.IsGrant.Value)
            {
                retVal = false;
                IncidentInputs.Violation.GrantType.ClearValue();
            }
            return retVal;
        }

        private static void TriggerUpdatePreviousPaperSetting(string checkValue)
        {
            // Stores the chosen paper format, which PreviousPaperSetting then supplies as the
            // default for later tickets.
            PreviousPaperSettings = checkValue;
        }
#pragma warning restore 169

        #endregion Derived Trigger Functions

    }
}
