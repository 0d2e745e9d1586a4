/*
 * Drives a ticket incident for one customer: it builds new incidents, answers named triggers,
 * default-value, validation and possible-value requests from input elements, and works out fines,
 * admin fees, court dates and which inputs are locked in each module state. Most rules read
 * configuration through ParameterCache lookups keyed by category and key, and several of the
 * lookups are cached in nullable fields. Shared state ties the calls together. The
 * "UpdateViolations" trigger sets IsOrdinanceDirty, and the next page change outside a scan
 * refreshes the violation list and records whether the defendant is a juvenile. Court dates are
 * loaded once, formatted into the dropdown, and only then selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers;
using Vellalor.digiTICKET.Modules.Ticket.Modules;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
    using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

    public class Module : TicketModule
    {
        #region Consts

        /// <summary>
        /// Category5 keys that sort ordinances into criminal and traffic groups; both are compared
        /// ignoring case.
        /// </summary>
        protected const string CRIMINAL_CATEGORY_5_KEY = "ISCRIMINAL";
        protected const string TRAFFIC_CATEGORY_5_KEY = "ISTRAFFIC";

        /// <summary>
        /// Category handed to FineLogicHelper when a tiered speeding fine is worked out.
        /// </summary>
        private const string SPEEDING_LOGIC_CATEGORY = "SpeedFineLogic";

        /// <summary>
        /// Category and key of the ticket resolution that counts as jail; it decides OCN visibility
        /// and whether a signature is required.
        /// </summary>
        private const string TICKET_RESOLUTION_PARAMETER_CATEGORY = "TicketResolutions";
        private const string TICKET_RESOLUTION_PARAMETER_KEY_JAIL = "JAIL";

        protected const string UNLAWFUL_ACTIVITY_PARAMETER_CATEGORY = "UnlawfulActivities";

        #region CourtTimeLogic

        /// <summary>
        /// Parameters in this category hold whole-hour offsets added to a chosen court day, one for
        /// morning sessions and one for afternoon sessions.
        /// </summary>
        protected const string COURT_TIME_LOGIC_CATEGORY = "CourtTimeLogic";

        protected const string COURT_TIME_AM_OFFSET_KEY = "AMCOURT";
        protected const string COURT_TIME_PM_OFFSET_KEY = "PMCOURT";

        #endregion CourtTimeLogic

        /// <summary>
        /// Default cap on how many distinct court days the dropdown shows; MaxDisplayedCourtDates
        /// returns it unless overridden.
        /// </summary>
        private const int COURT_DATE_DEFAULT_COURT_DATE_COUNT = 2;

        /// <summary>
        /// Format arguments are the court type key and the exception message; TryGetCourt logs it
        /// when a court lookup fails.
        /// </summary>
        private const string COURT_NOT_FOUND_EXCEPTION_MESSAGE = "Court of CourtType {0} not found.  The following exception occurred: {1}";
        protected const string DISTRICT_COURT_TYPE_KEY = "DISTRICT";
        protected const string MUNICIPAL_COURT_TYPE_KEY = "MUNICIPAL";
        protected const string COURT_TYPE_PARAMETER_CATEGORY = "CourtTypes";

        /// <summary>
        /// Placeholders take the ControlText of the speed inputs, so messages use the labels shown
        /// on screen.
        /// </summary>
        private const string SPEED_GREATER_THAN_ZERO_VALIDATION_TEXT_FORMAT = "The {0} Speed must be greater than 0.";
        private const string SPEED_A_MUST_BE_GREAT_THAN_EQUAL_TO_B_TEXT_FOMRAT = "The {0} Speed must be greater than or equal to the {1} Speed.";

        private const string VALIDATE_EMAIL_ADDRESS_REG_EX_STRING = @"^$|^[a-zA-Z0-9._%+-]+\@[a-zA-Z0-9.-]+\.[a-zA-Z0-9.-]{2,10}$";

        private const string VALUE_WOULD_CHANGE_DEFENDANT_ADULT_JUVENILE =
            "Violations have been writen for {0}, but scanned Date of Birth is for {1}. Please remove existing violations and try scanning again.";

        #endregion Consts

        #region Fields

        /// <summary>
        /// Cached speed-fine limits and base fine; a null means the parameter has not been found
        /// yet, so the lookup is repeated on each read until it is.
        /// </summary>
        private int? _MinChargedOverPosted;
        private int? _MaxChargedOverPosted;
        private decimal? _SpeedingChartBaseFine;
        /// <summary>
        /// Snapshot of IsJuvenile taken on page change; IsOrdinanceValid reads it so ordinance
        /// filtering does not change in the middle of a page.
        /// </summary>
        private bool _IsCurrentJuvenile;

        #region ParkingButton

        /// <summary>
        /// Values the inputs held before the parking checkbox overwrote them, kept so
        /// RestoreParkingCitationValues can put them back; _ParkingCitationValuesSet marks that a
        /// snapshot exists.
        /// </summary>
        private IParameter _ParkingCitationValuesActivityBefore;
        private string _ParkingCitationValuesDlClassBefore;
        private string _ParkingCitationValuesDlNumberBefore;
        private IParameter _ParkingCitationValuesDlStateBefore;
        private IParameter _ParkingCitationValuesResolutionBefore;
        private bool _ParkingCitationValuesSet;

        #endregion ParkingButton

        /// <summary>
        /// Raw court dates from the court, loaded once by PossibleCourtDates; _CourtDates holds the
        /// formatted, distinct and capped strings bound to the dropdown.
        /// </summary>
        private IList<DateTime> _PossibleCourtDates;
        private List<string> _CourtDates;

        /// <summary>
        /// True only while TryProcessScan runs the base scan, so page changes caused by a scan do
        /// not refresh the violation list.
        /// </summary>
        bool _CurrentlyInScan;
        #endregion Fields

        #region Methods

        /// <summary>
        /// For an existing incident, the stored at-or-near type is pushed into the input before
        /// base.Open, so the input already has its type when the base opens the record; new
        /// incidents get FreeForm from NewDataObject.
        /// </summary>
        protected override void Open(Incident value, bool isNew)
        {
            if (!isNew)
                IncidentInputs.AtOrNear.AtOrNearType = value.AtOrNear.Type;

            base.Open(value, isNew);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Builds a blank incident from the client template and stamps it with the current officer,
        /// device, group and time; it throws if no officer is set, because the officer supplies
        /// ModifiedBy and the group.
        /// </summary>
        protected override Incident NewDataObject
        {
            get
            {
                if (CurrentOfficer == null)
                    throw new InvalidOperationException("Officer not set");

                var result = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);

                // Format "N" gives 32 hex digits with no hyphens.
                result.IncidentKey = Guid.NewGuid().ToString("N");

                result.Officer = CurrentOfficer;
                result.ModifiedBy = CurrentOfficer.UserId;
                result.CreateDate = DateTime.Now;
                result.Device = (IDevice)Application.CurrentDevice;
                result.Group = CurrentOfficer.PrimaryGroup;

                // default to freestanding
                IncidentInputs.AtOrNear.AtOrNearType = ParameterCache.Default.Lookup("AtOrNearTypes", "FreeForm");
                // The same FreeForm parameter goes to both the input and the data object, so the
                // screen and the record agree from the start.
                result.AtOrNear.Type = ParameterCache.Default.Lookup("AtOrNearTypes", "FreeForm");

                return result;
            }
        }

        /// <summary>
        /// After the base copies inputs into the incident, the court date flag is cleared and
        /// Category2 is set from the damage and fatality answers.
        /// </summary>
        protected override void UpdateDataObject(Incident dataObject)
        {
            base.UpdateDataObject(dataObject);
            CourtDateIsDirty = false;

            // Fatility and Damage
            var hasDamage = dataObject.HasDamage ?? false;
            // Unanswered (null) damage or fatality counts as false.
            var hasFatality = dataObject.HasFatality ?? false;

            // If either damage or fatality is true, the incident gets the IncidentCategories2
            // "YES" parameter; otherwise it gets "NO". TryGetCourtDate later compares against this
            // value to choose the afternoon offset.
            DataObject.Category2 = (hasDamage || hasFatality) ? MandatoryCourtType : NotMandatoryCourtType;
        }

        /// <summary>
        /// Filters of the active ordinances by the Category5 key tests below; the traffic list can
        /// be overridden.
        /// </summary>
        protected IEnumerable<IOrdinance> CriminalOrdinanceList => ActiveOrdinances.Where(IsOrdinanceCriminal);

        protected virtual IEnumerable<IOrdinance> TrafficOrdinanceList => ActiveOrdinances.Where(IsOrdinanceTraffic);

        /// <summary>
        /// True when the ordinance's Category5 key equals "ISCRIMINAL" ignoring case; a null key
        /// gives false.
        /// </summary>
        protected virtual bool IsOrdinanceCriminal([NotNull] IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return value.Category5.Key != null && value.Category5.Key.Equals(CRIMINAL_CATEGORY_5_KEY, StringComparison.OrdinalIgnoreCase);
        }

        protected virtual bool IsOrdinanceTraffic([NotNull] IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return (value.Category5 != null) && value.Category5.Key.Equals(TRAFFIC_CATEGORY_5_KEY, StringComparison.OrdinalIgnoreCase);
        }

        protected virtual bool IsOrdinanceMunicipalCourt([NotNull] IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return (value.CourtType != null) && value.CourtType.Key.Equals(MUNICIPAL_COURT_TYPE_KEY, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// While the snapshot says the defendant is a juvenile, only traffic ordinances are valid;
        /// adults may use any ordinance.
        /// </summary>
        protected override bool IsOrdinanceValid(IOrdinance value)
        {
            return _IsCurrentJuvenile ? IsOrdinanceTraffic(value) : true;
        }

        /// <summary>
        /// Minimum over-the-limit amount for the speeding chart, parsed from the SpeedFineConstants
        /// "MINOVER" text and cached; it reads 0 when the parameter is absent. Convert.ToInt32
        /// throws on non-numeric text.
        /// </summary>
        protected virtual int MidChargedOverPosted
        {
            get
            {
                if (!_MinChargedOverPosted.HasValue)
                {
                    // Pull From Parameter
                    var overPosted = ParameterCache.Default.Lookup("SpeedFineConstants", "MINOVER");
                    if (overPosted != null)
                        _MinChargedOverPosted = Convert.ToInt32(overPosted.Text);
                }

                return _MinChargedOverPosted ?? 0;
            }
        }

        protected virtual int MaxChargedOverPosted
        {
            get
            {
                if (!_MaxChargedOverPosted.HasValue)
                {
                    // Pull From Parameter
                    var overPosted = ParameterCache.Default.Lookup("SpeedFineConstants", "MAXOVER");
                    if (overPosted != null)
                        _MaxChargedOverPosted = Convert.ToInt32(overPosted.Text);
                }

                return _MaxChargedOverPosted ?? 0;
            }
        }

        /// <summary>
        /// Base amount passed to the tiered speeding calculation, parsed as decimal from
        /// "BaseFineAmount"; it reads 0 when the parameter is absent.
        /// </summary>
        protected virtual decimal SpeedingChartBaseFine
        {
            get
            {
                if (!_SpeedingChartBaseFine.HasValue)
                {
                    // Pull From Parameter
                    var baseFine = ParameterCache.Default.Lookup("SpeedFineConstants", "BaseFineAmount");
                    if (baseFine != null)
                        _SpeedingChartBaseFine = Convert.ToDecimal(baseFine.Text);
                }

                return _SpeedingChartBaseFine ?? 0.0m;
            }
        }

        #endregion Properties

        #region Constructors

        public Module(TorriRenTicketModuleManager moduleManager)
            : base(moduleManager)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Supplies the customer-specific input collection; the IncidentInputs property below casts
        /// to this type, so the two must stay in step.
        /// </summary>
        protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
        {
            return new IncidentInputCollectionTorriRen(controller);
        }

        public override IViolationsController CreateViolationsController(IInputElement inputElement, IComparer<Violation> comparer)
        {
            return new ViolationsControllerTorriRen(this, inputElement, comparer);
        }

        /// <summary>
        /// True only when there is at least one violation and every one is flagged as a warning; a
        /// null IsWarning counts as not a warning. With no violations it returns false.
        /// </summary>
        protected virtual bool AreAllViolationsWarnings()
        {
            bool result = false;

            if (Violations.Any())
            {
                result = Violations.All(x => x.IsWarning ?? false);
            }

            return result;
        }

        /// <summary>
        /// Returns null (no fine) for warnings and for ordinances whose Category6 key is
        /// "ISSCHOOLZONE" or whose Category7 key is "ISCONSTRUCTIONZONE"; otherwise the base fine
        /// applies. These key comparisons are case-sensitive.
        /// </summary>
        protected override decimal? GetFine([NotNull] Violation violation)
        {
            if (violation == null)
                throw new ArgumentNullException(nameof(violation));

            return
                (violation.IsWarning != true && (violation.Ordinance.Category6 == null || !violation.Ordinance.Category6.Key.Equals("ISSCHOOLZONE")) &&
                 (violation.Ordinance.Category7 == null || !violation.Ordinance.Category7.Key.Equals("ISCONSTRUCTIONZONE"))) ? base.GetFine(violation) : null;
        }

        /// <summary>
        /// Chart fine from how far the speed is over the limit. It returns 0 when that amount is
        /// unknown or lies outside the inclusive range MidChargedOverPosted to
        /// MaxChargedOverPosted. For example, with limits 10 and 30, an amount of 15 goes to the
        /// helper, while 5 or 31 gives 0.
        /// </summary>
        protected decimal? GetFineBySpeedingChart()
        {
            var result = 0.0m;
            var overAllowed = IncidentInputs.Violation.Speeding.Speed.ActualOverAllowed;

            if (!overAllowed.HasValue || overAllowed.Value < MidChargedOverPosted || overAllowed.Value > MaxChargedOverPosted)
                return result;


            // Errors from the helper are passed to ExceptionHandler and the fine falls back to 0
            // instead of propagating.
            try
            {
                result = FineLogicHelper.GetTieredSpeedingFine(SPEEDING_LOGIC_CATEGORY, SpeedingChartBaseFine, overAllowed.Value);
                return result;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }

            return result;
        }

        /// <summary>
        /// Admin fee is the largest Category9 amount among the non-warning tickets whose ordinance
        /// has one. Tickets without an ordinance or Category9 are skipped, and Convert.ToDecimal
        /// throws on non-numeric text.
        /// </summary>
        protected override decimal? GetAdminFee(Incident incident)
        {
            var result = new List<decimal?>();

            foreach (var ticket in incident.Tickets.Where(x => !(x.IsWarning ?? false)))
            {
                if (ticket.Ordinance != null)
                {
                    if (ticket.Ordinance.Category9 != null)
                    {
                        result.Add(Convert.ToDecimal(ticket.Ordinance.Category9.Text));
                    }
                }
            }

            // Max over nullable decimals gives null for an empty list, so an incident with no
            // qualifying tickets has no admin fee rather than zero.
            return result.Max();
        }

        /// <summary>
        /// Copies the shared speeding inputs onto one ticket; each speeding ticket gets the same
        /// values because there is only one set of speed inputs.
        /// </summary>
        void PopulateSpeedingFields([NotNull] Ticket ticket)
        {
            ticket.ActualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
            ticket.ChargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
            ticket.PostedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
            ticket.RadarNumber = IncidentInputs.Violation.Speeding.RadarNumber.Value;
            ticket.SafeSpeed = IncidentInputs.Violation.Speeding.Speed.Safe.Value;
            ticket.SpeedDetermination = IncidentInputs.Violation.Speeding.SpeedDetermination.Value;
        }

        /// <summary>
        /// Speeding ordinances get the speed inputs and every other ordinance gets them cleared, so
        /// a ticket whose ordinance changed away from speeding keeps no stale speeds. This runs
        /// before the base update.
        /// </summary>
        protected override void UpdateTicketFromViolation([NotNull] Violation violation, [NotNull] Ticket ticket)
        {
            if (!violation.Ordinance.IsSpeeding.HasValue || !violation.Ordinance.IsSpeeding.Value)
            {
                ClearSpeedingFields(ticket);
            }
            else
            {
                PopulateSpeedingFields(ticket);
            }

            base.UpdateTicketFromViolation(violation, ticket);
        }

        private static void ClearSpeedingFields([NotNull] Ticket ticket)
        {
            ticket.ActualSpeed = null;
            ticket.ChargedSpeed = null;
            ticket.PostedSpeed = null;
            ticket.RadarNumber = null;
            ticket.SafeSpeed = null;
            ticket.SpeedDetermination = null;
        }

        bool AreAnyViolationsIsJuvenileCategory()
        {
            return false;
        }

        /// <summary>
        /// Maps a trigger name from an input element to its handler. Only "IsSignatureRequired"
        /// returns a value here ("True" or "False" from bool.ToString); names not listed go to the
        /// base, and its result is returned.
        /// </summary>
        protected override string TriggerFired(string method, string oldValue, string newValue)
        {
            string result = null;

            switch (method)
            {
                case "Lookup":
                    TriggerShowLookupWindow();
                    break;

                case "ClearSig":
                    TriggerClearSignature();
                    break;

                case "VinIsRequired":
                    TriggerVinIsRequiredmethod();
                    break;

                case "EnableDisableViolationList":
                    TriggerEnableDisableViolationList();
                    break;

                case "IsSignatureRequired":
                    result = TriggerIsSignatureRequired();
                    break;

                case "ParkingCitation":
                    TriggerParkingCitation();
                    break;

                case "HideCourtDateDropDown":
                    TriggerHideCourtDateDropDown();
                    break;

                case "IsInsuranceViolation":
                    TriggerIsInsuranceViolation();
                    break;

                case "IsJailedResolution":
                    TriggerIsJailedResolution();
                    break;

                case "UpdateViolations":
                    // Only marks the list dirty; the refresh itself waits for
                    // OnSelectedPageChanged.
                    IsOrdinanceDirty = true;
                    break;

                case "IsDobEditable":
                    TriggerIsDobEditable();
                    break;
                case "UpdatePossibleCourtDates":

                    TriggerUpdatePossibleCourtDates();
                    break;

                default:
                    result = base.TriggerFired(method, oldValue, newValue);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Chooses the court date shown in the dropdown. If any ticket already has a court date and
        /// not all violations are warnings, the first such ticket's date is selected, but only if
        /// the dropdown contains that formatted string. Otherwise the first item is chosen, only
        /// when the dropdown exists and has no value yet.
        /// </summary>
        protected void SelectCourtDate()
        {
            var allViolationWarnings = AreAllViolationsWarnings();
            // Counting the items first guards the First() call below against an empty list.
            var possibleCourtDateCount = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().Count();

            if (possibleCourtDateCount > 0)
            {
                if (DataObject.Tickets != null &&
                    DataObject.Tickets.Any(x => x.CourtDate.HasValue) &&
                    !allViolationWarnings)
                {
                    var validTicket = DataObject.Tickets.First(x => x.CourtDate != null);

                    var ticketCourtDate =
                        validTicket.CourtDate.Value;

                    var formattedDate = FormatDate(ticketCourtDate);

                    // The ticket date is formatted as MM/dd/yyyy to match the dropdown strings, so
                    // a time of day on the ticket does not stop the match.
                    if (IncidentInputs.Violation.CourtDateDropDown.ItemsSource.GetContains(formattedDate))
                    {
                        IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, formattedDate);
                    }
                }
                else
                {
                    var firstItemSource = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().First();

                    if (IncidentInputs.Violation.CourtDateDropDown.Exists && !IncidentInputs.Violation.CourtDateDropDown.Value.HasValue)
                        IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, firstItemSource);
                }
            }
        }

        /// <summary>
        /// Single format shared by the dropdown items and the ticket date lookup; changing it on
        /// one side only breaks SelectCourtDate.
        /// </summary>
        protected string FormatDate(DateTime value)
        {
            return value
                .ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// Fills the dropdown once, from the first call, and then selects a date on every call.
        /// </summary>
        public void TriggerUpdatePossibleCourtDates()
        {
            if (CourtDates == null)
            {
                // Distinct runs after formatting, so several sessions on one day collapse into one
                // entry before Take. For example, 9:00 and 14:00 on one day plus any time on the
                // next day give two strings, which fill the default cap of 2.
                CourtDates = PossibleCourtDates.Select(x => FormatDate(x)).Distinct().Take(MaxDisplayedCourtDates).ToList();
                IncidentInputs.Violation.CourtDateDropDown.Input.ItemsSource = CourtDates;
            }

            SelectCourtDate();
        }
        /// <summary>
        /// Locks date of birth once violations exist, because adult or juvenile status affects
        /// which ordinances are valid. Nothing here sets it back to editable.
        /// </summary>
        public void TriggerIsDobEditable()
        {
            if (ViolationsController != null && Violations.Any())
            {
                IncidentInputs.Defendant.DateOfBirth.IsEditable = false;
            }
        }

        /// <summary>
        /// Makes VIN required if any violation's ordinance Category2 key is exactly "ISINSURANCE".
        /// The VinIsRequired trigger writes the same flag, so whichever runs last decides.
        /// </summary>
        public void TriggerIsInsuranceViolation()
        {
            var isInsuranceViolation = Violations.Any(x => x.Ordinance.Category2.Key.Equals("ISINSURANCE"));

            IncidentInputs.Vehicle.Vin.IsRequired = isInsuranceViolation;
        }

        /// <summary>
        /// OCN is shown and required only for the jail resolution. The check runs only when there
        /// is an incident and at least one violation; otherwise OCN is left as it was.
        /// </summary>
        public void TriggerIsJailedResolution()
        {
            var dataObject = DataObject;
            if (dataObject != null && Violations.Any())
            {
                var isTicketResolutionJail = IsTicketResolutionJail();

                IncidentInputs.OCN.IsVisible = isTicketResolutionJail;
                IncidentInputs.OCN.IsRequired = isTicketResolutionJail;
            }
        }

        /// <summary>
        /// The dropdown stays visible unless every violation is a warning, since warnings get no
        /// court date.
        /// </summary>
        public void TriggerHideCourtDateDropDown()
        {
            IncidentInputs.Violation.CourtDateDropDown.IsVisible = !Violations.Any() || !AreAllViolationsWarnings();
        }

        protected override void TriggerEnableDisableViolationList()
        {
        }

        /// <summary>
        /// Lookup is refused while finalizing or after finalizing, with a warning naming the state.
        /// The finalized message wins when both flags are set.
        /// </summary>
        protected void TriggerShowLookupWindow()
        {
            var isEditing = ModuleStateContainsFlag(ModuleStates.Finalizing);
            var isViewing = ModuleStateContainsFlag(ModuleStates.Finalized);

            if (isEditing || isViewing)
            {
                string reason;

                if (isViewing)
                {
                    reason = "after a ticket has been finished.";
                }
                else
                {
                    reason = "while a ticket is being finalized.";
                }

                MessageHandler.ShowWarning("You cannot lookup or add violations " + reason, "Lookup");
                return;
            }

            ShowTicketLookup();
        }

        /// <summary>
        /// Exposes the computed requirement as text for the trigger framework.
        /// </summary>
        protected string TriggerIsSignatureRequired()
        {
            return IsSignatureRequired.ToString();
        }

        /// <summary>
        /// Same state guard as the lookup window; the signature is cleared only outside the
        /// finalizing and finalized states.
        /// </summary>
        protected void TriggerClearSignature()
        {
            var isEditing = ModuleStateContainsFlag(ModuleStates.Finalizing);
            var isViewing = ModuleStateContainsFlag(ModuleStates.Finalized);

            if (isEditing || isViewing)
            {
                string reason;

                if (isViewing)
                {
                    reason = "after a ticket has been finished.";
                }
                else
                {
                    reason = "while a ticket is being finalized.";
                }

                MessageHandler.ShowWarning("You cannot clear the signature " + reason, "Clear Signature");
                return;
            }

            ClearSignature();
        }

        /// <summary>
        /// A plate number of exactly "NONE" (case-sensitive) makes VIN required and any other plate
        /// makes it optional; with no tag input the flag is left alone.
        /// </summary>
        void TriggerVinIsRequiredmethod()
        {
            if (IncidentInputs.Vehicle.Tag != null)
            {
                if (string.Equals(IncidentInputs.Vehicle.Tag.Number.Value, "NONE"))
                {
                    IncidentInputs.Vehicle.Vin.IsRequired = true;
                }
                else
                {
                    IncidentInputs.Vehicle.Vin.IsRequired = false;
                }
            }
        }

        /// <summary>
        /// Checking parking overwrites the fields with parking defaults and unchecking restores
        /// what was there before. Set takes its snapshot from the current inputs, so each Set is
        /// expected to be followed by a Restore.
        /// </summary>
        protected void TriggerParkingCitation()
        {
            if (IsParkingChecked)
            {
                SetParkingCitationValues();
            }
            else
            {
                RestoreParkingCitationValues();
            }
        }

        /// <summary>
        /// False when the signature input does not exist, so a layout without one never requires a
        /// signature.
        /// </summary>
        protected virtual bool IsSignatureRequiredOnSignatureControl()
        {
            var result = false;

            if (IncidentInputs.Signature.Exists)
                result = IncidentInputs.Signature.Input.IsRequired;

            return result;
        }

        /// <summary>
        /// True only if the "JAIL" resolution parameter exists and the selected resolution equals
        /// it.
        /// </summary>
        protected virtual bool IsTicketResolutionJail()
        {
            var result = false;

            IParameter jailResolution;
            if (ParameterCache.Default.TryLookup(TICKET_RESOLUTION_PARAMETER_CATEGORY, TICKET_RESOLUTION_PARAMETER_KEY_JAIL, out jailResolution))
            {
                if (IncidentInputs.Resolution.Value != null && IncidentInputs.Resolution.Value.Equals(jailResolution))
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Puts back the pre-parking values, but only into fields that still hold the parking
        /// default, so edits made after checking the box are kept. The snapshot is then cleared.
        /// </summary>
        protected void RestoreParkingCitationValues()
        {
            // Without a snapshot there is nothing to restore, for example when unchecking without
            // a prior check.
            if (!_ParkingCitationValuesSet)
                return;

            IParameter activity;
            IParameter resolution;
            string dlNumber;
            IParameter dlState;
            string dlClass;

            IncidentInputs.UnlawfulActivity.TryGetValue(null, out activity);
            IncidentInputs.Resolution.TryGetValue(null, out resolution);
            IncidentInputs.DriverLicense.Number.TryGetValue(null, out dlNumber);
            IncidentInputs.DriverLicense.State.TryGetValue(null, out dlState);
            IncidentInputs.DriverLicense.Class.TryGetValue(null, out dlClass);

            if (object.Equals(activity, ParkingCitationActivityValue))
                IncidentInputs.UnlawfulActivity.TrySetValue(null, _ParkingCitationValuesActivityBefore);

            if (object.Equals(resolution, ParkingCitationResolutionValue))
                IncidentInputs.Resolution.TrySetValue(null, _ParkingCitationValuesResolutionBefore);

            if (string.Equals(dlNumber, ParkingCitationNoDlNumberValue))
                IncidentInputs.DriverLicense.Number.TrySetValue(null, _ParkingCitationValuesDlNumberBefore);

            if (object.Equals(dlState, ParkingCitationNoDlNumberStateValue))
                IncidentInputs.DriverLicense.State.TrySetValue(null, _ParkingCitationValuesDlStateBefore);

            if (string.Equals(dlClass, ParkingCitationNoDlNumberClassValue))
                IncidentInputs.DriverLicense.Class.TrySetValue(null, _ParkingCitationValuesDlClassBefore);

            _ParkingCitationValuesActivityBefore = null;
            _ParkingCitationValuesResolutionBefore = null;
            _ParkingCitationValuesDlNumberBefore = null;
            _ParkingCitationValuesDlStateBefore = null;
            _ParkingCitationValuesDlClassBefore = null;
            _ParkingCitationValuesSet = false;
        }

        /// <summary>
        /// Saves the current activity, resolution and licence values into the snapshot fields, then
        /// writes the parking defaults and marks the snapshot as taken.
        /// </summary>
        protected void SetParkingCitationValues()
        {
            IncidentInputs.UnlawfulActivity.TryGetValue(null, out _ParkingCitationValuesActivityBefore);
            IncidentInputs.Resolution.TryGetValue(null, out _ParkingCitationValuesResolutionBefore);
            IncidentInputs.DriverLicense.Number.TryGetValue(null, out _ParkingCitationValuesDlNumberBefore);
            IncidentInputs.DriverLicense.State.TryGetValue(null, out _ParkingCitationValuesDlStateBefore);
            IncidentInputs.DriverLicense.Class.TryGetValue(null, out _ParkingCitationValuesDlClassBefore);

            IncidentInputs.UnlawfulActivity.TrySetValue(null, ParkingCitationActivityValue);
            IncidentInputs.Resolution.TrySetValue(null, ParkingCitationResolutionValue);
            IncidentInputs.DriverLicense.Number.TrySetValue(null, ParkingCitationNoDlNumberValue);
            IncidentInputs.DriverLicense.State.TrySetValue(null, ParkingCitationNoDlNumberStateValue);
            IncidentInputs.DriverLicense.Class.TrySetValue(null, ParkingCitationNoDlNumberClassValue);

            _ParkingCitationValuesSet = true;
        }

        /// <summary>
        /// Yes/No parameters for incident-level mandatory court (Category2) and ordinance-level
        /// mandatory court (Category3); they are compared with Equals in the court date and
        /// violation tests.
        /// </summary>
        protected IParameter MandatoryCourtType => ParameterCache.Default.Lookup("IncidentCategories2", "YES");
        protected IParameter NotMandatoryCourtType => ParameterCache.Default.Lookup("IncidentCategories2", "NO");

        protected IParameter OrdinanceMandatoryCourt => ParameterCache.Default.Lookup("OrdinanceCategories3", "YES");
        protected IParameter OrdinanceNotMandatoryCourt => ParameterCache.Default.Lookup("OrdinanceCategories3", "NO");

        /// <summary>
        /// Age threshold passed to the base juvenile logic.
        /// </summary>
        protected override int JuvenileYears => 17;

        /// <summary>
        /// Typed view of the base collection; it relies on CreateIncidentInputCollection having
        /// built the TorriRen collection.
        /// </summary>
        public new IncidentInputCollectionTorriRen IncidentInputs => (IncidentInputCollectionTorriRen)base.IncidentInputs;

        /// <summary>
        /// A signature is required only when some violation is not a warning, parking is unchecked,
        /// the resolution is not jail and the signature control itself is marked required.
        /// </summary>
        protected virtual bool IsSignatureRequired => !AreAllViolationsWarnings() && !IsParkingChecked && !IsTicketResolutionJail() && IsSignatureRequiredOnSignatureControl();

        protected virtual IParameter ParkingCitationActivityValue => ParameterCache.Default.Lookup(UNLAWFUL_ACTIVITY_PARAMETER_CATEGORY, "PARK");
        protected virtual string ParkingCitationNoDlNumberClassValue => "NA";
        protected virtual IParameter ParkingCitationNoDlNumberStateValue => NoDlNumberStateValue;
        /// <summary>
        /// First of the base no-licence values, as text, used as the licence number while parking
        /// is checked.
        /// </summary>
        protected virtual string ParkingCitationNoDlNumberValue => NoDlNumberCheckValues.FirstOrDefault().ToString();
        protected virtual IParameter ParkingCitationResolutionValue => ParameterCache.Default.Lookup(TICKET_RESOLUTION_PARAMETER_CATEGORY, "OTHER");
        protected virtual IParameter CourtTimeAmOffsetParameter => ParameterCache.Default.Lookup(COURT_TIME_LOGIC_CATEGORY, COURT_TIME_AM_OFFSET_KEY);
        protected virtual IParameter CourtTimePmOffsetParameter => ParameterCache.Default.Lookup(COURT_TIME_LOGIC_CATEGORY, COURT_TIME_PM_OFFSET_KEY);
        protected virtual IParameter OrdinanceIsTraffic => ParameterCache.Default.Lookup("OrdinanceCategories5", TRAFFIC_CATEGORY_5_KEY);
        /// <summary>
        /// Set by the "UpdateViolations" trigger and cleared after the refresh on page change;
        /// CourtDateIsDirty is cleared whenever the data object is updated.
        /// </summary>
        protected bool IsOrdinanceDirty = false;
        protected bool CourtDateIsDirty = false;

        /// <summary>
        /// Court dates from the court chosen for the dropdown, loaded on first access. If loading
        /// fails, the field stays null, so the next access tries again.
        /// </summary>
        protected IList<DateTime> PossibleCourtDates
        {
            get
            {
                if (_PossibleCourtDates == null)
                {
                    try
                    {
                        var list = GetPossibleCourtDates(CourtForCourtDateDropDrown).ToList();
                        _PossibleCourtDates = list;
                    }
                    catch
                    {
                        // Any load failure is replaced by this exception, and the original
                        // exception is not kept.
                        throw new InvalidOperationException("Error: Could not load Default Court Dates");
                    }
                }
                return _PossibleCourtDates;
            }
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Beat default comes from the previous incident's at-or-near area, or null when there is
        /// none.
        /// </summary>
        private bool HasPreviousIncident => PreviousIncident != null;

        private string PreviousBeat => HasPreviousIncident ? PreviousIncident.AtOrNear.Area : null;

        /// <summary>
        /// Year prefix for the incident number, sized by the input's maximum length: 2 gives a
        /// two-digit year, 4 a four-digit year and 6 the year followed by a two-digit month. Any
        /// other or missing length gives an empty string.
        /// </summary>
        protected virtual string GetDefaultIncidentNumberYear()
        {
            var result = string.Empty;

            var maxLength = IncidentInputs.IncidentNumber.Input.MaxDataLength;
            if (maxLength != null)
            {
                switch (maxLength.Value)
                {
                    case 2:
                        result = DateTime.Now.ToString("yy");
                        break;

                    case 4:
                        result = DateTime.Now.ToString("yyyy");
                        break;

                    case 6:
                        result = DateTime.Now.ToString("yyyyMM");
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Handles the two default-value names this module defines and sends all others to the
        /// base.
        /// </summary>
        protected override string GetDefaultValue(string method)
        {
            switch (method)
            {
                case "IncidentNumberYear":
                    return GetDefaultIncidentNumberYear();

                case "PreviousBeat":
                    return PreviousBeat;
            }

            return base.GetDefaultValue(method);
        }

        /// <summary>
        /// The two incident number parts are joined with no separator, so a year part and a
        /// sequence part are concatenated directly.
        /// </summary>
        public override string IncidentNumberFormat => "{0}{1}";

        /// <summary>
        /// Chooses a converter by input name. Incident number parts use this class's format, case
        /// number parts use the base format, and the court date input converts only while visible,
        /// so a hidden date field does not overwrite the ticket.
        /// </summary>
        protected override TypeConverter GetTypeConverter(IInputElement element, Type targetType)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            if (targetType == null)
                throw new ArgumentNullException("targetType");

            switch (element.Name)
            {
                case IncidentInputCollectionTorriRen.INCIDENT_NUMBER1_INPUT_NAME:
                    return new TwoPartIncidentNumberConverter(element, 0, IncidentNumberFormat, true);
                case IncidentInputCollectionTorriRen.INCIDENT_NUMBER2_INPUT_NAME:
                    return new TwoPartIncidentNumberConverter(element, 1, IncidentNumberFormat, true);

                case IncidentInputCollectionTorriRen.CASE_NUMBER1_INPUT_NAME:
                    return new TwoPartIncidentNumberConverter(element, 0, base.IncidentNumberFormat, true);
                case IncidentInputCollectionTorriRen.CASE_NUMBER2_INPUT_NAME:
                    return new TwoPartIncidentNumberConverter(element, 1, base.IncidentNumberFormat, true);

                case IncidentInputCollectionTorriRen.SUBJECT_IN_CUSTODY_INPUT_NAME:
                    return new DefendantInCustodyConverter();

                case ViolationInputCollection.COURT_DATE_INPUT_NAME:
                    return new DateTimePartsConverter(element, DateTimePart.Date) { OnlyConvertWhenVisible = true };

                default:
                    return base.GetTypeConverter(element, targetType);
            }
        }

        /// <summary>
        /// Marks the scan window around the base call so OnSelectedPageChanged skips the violation
        /// refresh during a scan.
        /// </summary>
        public override bool TryProcessScan(IEnumerable<IDecodedObject> decodedObjects)
        {
            _CurrentlyInScan = true;
            bool value = base.TryProcessScan(decodedObjects);
            _CurrentlyInScan = false;
            return value;
        }

        #endregion Properties

        #region Court

        /// <summary>
        /// Court used to fill the dropdown dates; by default it is the same court as DefaultCourt.
        /// </summary>
        protected virtual ICourt CourtForCourtDateDropDrown => DefaultCourt;

        /// <summary>
        /// Prefers the first municipal court and otherwise uses the first court in the cache, which
        /// is null when the cache is empty.
        /// </summary>
        protected override ICourt DefaultCourt
        {
            get
            {
                ICourt result;
                if (!TryGetMunicipalCourt(out result))
                    result = CourtCache.Default.FirstOrDefault();
                return result;
            }
        }

        protected virtual IParameter MunicipalCourtTypeParameter => ParameterCache.Default.Lookup(COURT_TYPE_PARAMETER_CATEGORY, MUNICIPAL_COURT_TYPE_KEY);
        protected virtual IParameter DistrictCourtTypeParameter => ParameterCache.Default.Lookup(COURT_TYPE_PARAMETER_CATEGORY, DISTRICT_COURT_TYPE_KEY);
        protected virtual int MaxDisplayedCourtDates => COURT_DATE_DEFAULT_COURT_DATE_COUNT;

        /// <summary>
        /// Formatted dropdown strings; while null, TriggerUpdatePossibleCourtDates rebuilds them.
        /// </summary>
        protected List<string> CourtDates
        {
            get { return _CourtDates; }
            set { _CourtDates = value; }
        }

        /// <summary>
        /// Finds a court date for a non-warning violation with a court, using the first source that
        /// is visible. From the dropdown it uses the chosen day plus an hour offset; from the plain
        /// court date input it uses its value; otherwise it uses the court's next available date
        /// after the incident time. It returns false when no source yields a date.
        /// </summary>
        protected override bool TryGetCourtDate(Violation value, ICourt court, out DateTime result)
        {
            var resultIsSet = false;
            result = default(DateTime);

            if (value != null)
            {
                if (value != null && court != null && value.IsWarning != true)
                {
                    var ticket = value.Ticket;

                    // IsActuallyVisible decides the source, so hiding the dropdown for all-warning
                    // incidents moves the lookup to the other inputs.
                    if (IncidentInputs.Violation.CourtDateDropDown.IsActuallyVisible())
                    {
                        // get Hours and Mins offset for ticket... 
                        DateTime? incidentDate = null;
                        TimeSpan? timeOffset = null;
                        if (!string.IsNullOrEmpty(IncidentInputs.Violation.CourtDateDropDown.Input.Value))
                        {
                            // The dropdown string has no time, so it parses to midnight of that
                            // day and the offset supplies the hour.
                            incidentDate = DateTime.Parse(IncidentInputs.Violation.CourtDateDropDown.Input.Value);
                            bool isMandatoryCourt = DataObject.Category2 != null && DataObject.Category2.Equals(MandatoryCourtType);
                            bool isOrdinanceTraffic = value.Ordinance.Category5 != null && value.Ordinance.Category5.Equals(OrdinanceIsTraffic);

                            var isDwiBac = DataObject.IsDwiBac ?? false;

                            // The afternoon offset applies to a mandatory-court non-warning
                            // violation, to a traffic ordinance on a mandatory-court incident, or
                            // to a DWI/BAC incident; everything else uses the morning offset. For
                            // example, a PM parameter text of 13 gives 1 PM on the chosen day.
                            timeOffset = IsMandatoryCourtOrWarning(value) || (isMandatoryCourt && isOrdinanceTraffic) || isDwiBac
                                ? GetOffsetTimeSpan(CourtTimePmOffsetParameter)
                                : GetOffsetTimeSpan(CourtTimeAmOffsetParameter);
                        }

                        if (incidentDate != null && timeOffset != null)
                        {
                            result = (DateTime)incidentDate + (TimeSpan)timeOffset;
                            resultIsSet = true;
                        }
                        else
                        {
                            result = default(DateTime);
                            resultIsSet = false;
                        }
                    }
                    else if (IncidentInputs.CourtDate.IsActuallyVisible())
                    {
                        // The result is exactly what the court date input holds, with no offset
                        // applied.
                        resultIsSet = IncidentInputs.CourtDate.TryGetValue(null, out result);
                    }
                    else
                    {
                        // grab from incident
                        if (IncidentInputs.IncidentDateTime.TryGetValue(null, out result))
                        {
                            // The incident time is only a starting point; with no next available
                            // date from the court, the method returns false.
                            var nextAvailable = court.GetNextAvailableCourtDate(result);
                            if (nextAvailable.HasValue)
                            {
                                result = nextAvailable.Value;
                                resultIsSet = true;
                            }
                        }
                    }
                }
            }
            return resultIsSet;
        }

        /// <summary>
        /// Parameter text is read as a whole number of hours with zero minutes; int.Parse throws on
        /// non-integer text.
        /// </summary>
        protected virtual TimeSpan GetOffsetTimeSpan([NotNull] IParameter value)
        {
            if (value == null) throw new ArgumentNullException("value");
            return new TimeSpan(int.Parse(value.Text), 0, 0);
        }

        /// <summary>
        /// True when the ordinance's Category3 is the "NO" mandatory-court parameter and the
        /// violation is explicitly not a warning. A null IsWarning counts as a warning here, so it
        /// gives false.
        /// </summary>
        protected virtual bool IsNotMandatoryCourtOrWarning([NotNull] Violation value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return
                value.Ordinance.Category3 != null && value.Ordinance.Category3.Equals(OrdinanceNotMandatoryCourt) &&
                !(value.IsWarning ?? true);
        }

        /// <summary>
        /// Same test against the "YES" parameter; TryGetCourtDate uses it to choose the afternoon
        /// offset.
        /// </summary>
        protected virtual bool IsMandatoryCourtOrWarning([NotNull] Violation value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return
                value.Ordinance.Category3 != null && value.Ordinance.Category3.Equals(OrdinanceMandatoryCourt) &&
                !(value.IsWarning ?? true);
        }

        protected virtual bool IsCourtDistrict([NotNull] ICourt value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return value.CourtType != null && value.CourtType.Equals(DistrictCourtTypeParameter);
        }

        protected virtual bool IsCourtMunicipal([NotNull] ICourt value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return value.CourtType != null && value.CourtType.Equals(MunicipalCourtTypeParameter);
        }

        /// <summary>
        /// Courts with no court type also count as non-district.
        /// </summary>
        protected virtual bool IsCourtNonDistrict(ICourt value)
        {
            return !IsCourtDistrict(value);
        }

        /// <summary>
        /// Looks up courts by type key and takes the first. Exceptions are logged, not thrown, so
        /// callers only see false.
        /// </summary>
        private bool TryGetCourt(string key, out ICourt result)
        {
            result = null;
            try
            {
                result = CourtCache.Default.Lookup(key).FirstOrDefault();
            }
            catch (Exception e)
            {
                Log.AddNormal(COURT_NOT_FOUND_EXCEPTION_MESSAGE, key, e.Message);
            }
            return result != null;
        }

        protected bool TryGetDistrictCourt(out ICourt result)
        {
            return TryGetCourt(DISTRICT_COURT_TYPE_KEY, out result);
        }

        protected bool TryGetMunicipalCourt(out ICourt result)
        {
            return TryGetCourt(MUNICIPAL_COURT_TYPE_KEY, out result);
        }

        #endregion Court

        #region Signature

        /// <summary>
        /// The signature block has no bold text, only the promise statement.
        /// </summary>
        protected override ILocalized<string> SignatureTextBold => new Localized<string>(string.Empty);

        protected override ILocalized<string> SignatureTextNormal => new Localized<string>("I PROMISE TO DISPOSE OF THE CHARGES OF WHICH I AM ACCUSED THROUGH COURT APPEARANCE OR PREPAYMENT OF FINE AND COURT COSTS.");

        #endregion Signature

        #region State

        /// <summary>
        /// Kept as a forwarding alias; new code calls ModuleStateContainsFlag.
        /// </summary>
        [Obsolete("CheckModuleStateForFlag is deprecated, please use ModuleStateContainsFlag instead.")]
        protected bool CheckModuleStateForFlag(ModuleStates moduleStateFlags)
        {
            return ModuleStateContainsFlag(moduleStateFlags);
        }

        /// <summary>
        /// True if any of the given flags is set. With combined flags such as Finalizing |
        /// Finalized, either one is enough.
        /// </summary>
        protected bool ModuleStateContainsFlag(ModuleStates moduleStateFlags)
        {
            return (ModuleState & moduleStateFlags) != 0;
        }

        /// <summary>
        /// Lists the elements to lock for the given states. For each state that applies, every
        /// lockable element not on that state's keep-open list is locked, and the HashSet merges
        /// the results when several states apply. Scanning adds nothing.
        /// </summary>
        protected override IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
        {
            var result = new HashSet<IInputElement>();

            if (moduleStates.HasFlag(ModuleStates.Scanning))
            { }

            // While finalizing, the pages from FinalizingPage on stay open, along with the
            // signature and photo button.
            if (moduleStates.HasFlag(ModuleStates.Finalizing))
            {
                var locked =
                    new List<IInputElement>(
                        lockableElements.Where(x => x.Page >= FinalizingPage))
                    {
                        IncidentInputs.Signature.Input,
                        IncidentInputs.PhotoButton.Input
                    };

                result.AddRange(lockableElements.Except(locked));
            }

            // After finalizing, only comments, voice notes, finish, print, the defendant phone,
            // the employer and the parent contact fields stay open.
            if (moduleStates.HasFlag(ModuleStates.Finalized))
            {
                var locked =
                    new List<IInputElement>
                    {
                        IncidentInputs.Comments.Input,
                        IncidentInputs.VoiceNotesButton.Input,
                        IncidentInputs.FinishButton.Input,
                        IncidentInputs.Printing.PrintButton.Input,
                        IncidentInputs.Defendant.Phone.Input,
                        IncidentInputs.Employer.Input,
                        IncidentInputs.Defendant.Parent.Name.First.Input,
                        IncidentInputs.Defendant.Parent.Name.Middle.Input,
                        IncidentInputs.Defendant.Parent.Name.Last.Input,
                        IncidentInputs.Defendant.Parent.Address.Line1.Input,
                        IncidentInputs.Defendant.Parent.Address.City.Input,
                        IncidentInputs.Defendant.Parent.Address.State.Input,
                        IncidentInputs.Defendant.Parent.Address.Zip.Input,
                        IncidentInputs.Defendant.Parent.Address.IsSame.Input,
                        IncidentInputs.Defendant.Parent.Phone.Input
                    };

                result.AddRange(lockableElements.Except(locked));
            }

            return result.AsReadOnlyCollection();
        }

        /// <summary>
        /// A pending violation refresh runs only on a page change outside a scan. The juvenile
        /// snapshot is taken first so the refreshed list is filtered with the current age.
        /// </summary>
        protected override void OnSelectedPageChanged(Page oldValue, Page newValue)
        {
            base.OnSelectedPageChanged(oldValue, newValue);

            if (IsOrdinanceDirty && !_CurrentlyInScan)
            {
                _IsCurrentJuvenile = IsJuvenile;
                // "UpdateViolationList" is not one of this class's cases, so it goes to the base
                // trigger handler.
                TriggerFired("UpdateViolationList", null, null);
                IsOrdinanceDirty = false;
            }
        }

        #endregion State

        #region Validation

        /// <summary>
        /// Optional extra pattern that is accepted as a whole alternative to a normal address;
        /// empty means only the standard pattern applies.
        /// </summary>
        protected virtual string EmailAddressAdditionalValidationRegEx => string.Empty;

        /// <summary>
        /// Empty input always matches the built pattern. The extra pattern, when set, is anchored
        /// with ^ and $ and joined to the standard pattern by alternation.
        /// </summary>
        private string EmailAddressValidationRegEx
        {
            get
            {
                return string.IsNullOrEmpty(EmailAddressAdditionalValidationRegEx) ?
                    "(^$|^[a-zA-Z0-9._%+-]+\\@[a-zA-Z0-9.-]+\\.[a-zA-Z0-9.-]{2,10}$)" :
                    "(^" + EmailAddressAdditionalValidationRegEx + "$|^$|^[a-zA-Z0-9._%+-]+\\@[a-zA-Z0-9.-]+\\.[a-zA-Z0-9.-]{2,10}$)";
            }
        }

        protected bool IsChargedSpeedVisible
        {
            get { return IncidentInputs.Violation.Speeding.Speed.Charged.IsActuallyVisible(); }
        }

        protected bool IsActualSpeedVisible
        {
            get { return IncidentInputs.Violation.Speeding.Speed.Actual.IsActuallyVisible(); }
        }

        protected bool IsPostedSpeedVisible
        {
            get { return IncidentInputs.Violation.Speeding.Speed.Allowed.IsActuallyVisible(); }
        }

        /// <summary>
        /// Dispatches the speed and email validations by name; other names go to the base.
        /// </summary>
        protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
        {
            switch (method)
            {
                case "ValidatePostedSpeed":
                    return ValidatePostedSpeed(memberNames);
                case "ValidateActualSpeed":
                    return ValidateActualSpeed(memberNames);
                case "ValidateEmail":
                    return ValidateEmail(checkValue, memberNames);
            }

            return base.Validate(method, checkValue, memberNames);
        }

        /// <summary>
        /// Checks the actual speed only when a speeding violation exists. A missing or zero speed
        /// gives the greater-than-zero error; otherwise, if the posted speed is visible and set, an
        /// actual speed below it gives the comparison error. For example, posted 35 and actual 30
        /// gives the second message, and at most one message is returned.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> ValidateActualSpeed(IEnumerable<string> memberNames)
        {
            if (HasSpeedingViolation)
            {
                var postedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                var actualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
                var postedSpeedText = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;
                var actualSpeedText = IncidentInputs.Violation.Speeding.Speed.Actual.Input.ControlText;

                if (!actualSpeed.HasValue || actualSpeed.Value < 1)
                    yield return new ValidationResult(String.Format(SPEED_GREATER_THAN_ZERO_VALIDATION_TEXT_FORMAT, actualSpeedText), memberNames);

                else if (IsPostedSpeedVisible && postedSpeed.HasValue && actualSpeed.Value < postedSpeed.Value)
                    yield return new ValidationResult(String.Format(SPEED_A_MUST_BE_GREAT_THAN_EQUAL_TO_B_TEXT_FOMRAT, actualSpeedText, postedSpeedText), memberNames);
            }
        }

        /// <summary>
        /// Posted speed must be present and at least 1 when there is a speeding violation.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> ValidatePostedSpeed(IEnumerable<string> memberNames)
        {
            if (HasSpeedingViolation)
            {
                var postedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                var postedSpeedText = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;

                if (!postedSpeed.HasValue || postedSpeed.Value < 1)
                    yield return new ValidationResult(String.Format(SPEED_GREATER_THAN_ZERO_VALIDATION_TEXT_FORMAT, postedSpeedText), memberNames);
            }
        }

        /// <summary>
        /// Validates the defendant email in order: length against MaxDataLength,
        /// required-but-empty, then pattern. Each failing check adds its own result.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> ValidateEmail(string checkValue, IEnumerable<string> memberNames)
        {
            // Get member name failure lookup
            var memberName = memberNames.FirstOrDefault();

            // Without a member name the result could not be tied to an input, so nothing is
            // returned.
            if (String.IsNullOrEmpty(memberName))
                yield break;

            var input = IncidentInputs.Defendant.EmailAddress;

            if (input == null || !input.Exists)
                yield break;

            // Messages quote the input's description, so the user sees the field's own label.
            var message = input.Input.Description;

            // Check Max length for email address
            if (checkValue.Length > input.Input.MaxDataLength && input.Input.MaxDataLength != null)
                yield return new ValidationResult("The \"" + message + "\" field must be less than " + input.Input.MaxDataLength + " characters.", memberNames);

            // Checl if EmailAddress is required
            if (checkValue.Length <= 0 && input.Input.IsRequired)
                yield return new ValidationResult("You must enter a value for the \"" + message + "\" field.", memberNames);

            // Check regex for EmailAddress
            if (!Regex.IsMatch(checkValue, EmailAddressValidationRegEx))
                yield return new ValidationResult("The \"" + message + "\" field is not valid.", memberNames);
        }

        #endregion Validation

        #region At Or Near

        /// <summary>
        /// Whatever type is passed in, only one name-based provider over the at-or-near name input
        /// is added. The type is still checked for null.
        /// </summary>
        protected override void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (collection == null)
                throw new ArgumentNullException("collection");

            var freestanding =
                new AtOrNearItemProvider(
                    AtOrNearItemType.Name, AtOrNearType, IncidentInputs.AtOrNear.Name);

            collection.Add(freestanding);
        }

        #endregion At Or Near

        /// <summary>
        /// Returns the raw DateTime list for "GetPossibleCourtDates" instead of the formatted
        /// dropdown strings; other names go to the base.
        /// </summary>
        protected override IEnumerable GetPossibleValues(string method)
        {
            switch (method)
            {
                case "GetPossibleCourtDates":
                    return PossibleCourtDates;
            }

            return base.GetPossibleValues(method);
        }
    }
}
