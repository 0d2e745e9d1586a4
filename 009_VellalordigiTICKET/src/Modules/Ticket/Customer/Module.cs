/*
 * Adds the customer-specific behaviour to the ticket module. UI triggers, possible-value lists and
 * default values arrive as method-name strings and are dispatched to private handlers, with
 * anything unrecognised passed to the base module. The selected ordinance category (infraction,
 * misdemeanor or parking) in ddlOrdinanceCategory1 is the shared state behind most decisions: it
 * sets the ticket limit per incident, filters the ordinance list and selector, and picks the court
 * whose dates fill the court-date dropdown. Court-date lists are capped by a configurable count,
 * and an in-custody resolution switches to a list that ignores lead days and docket. GetCourtDate
 * later reads the dropdown choice back for each new violation.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting;
    using Vellalor.digiTICKET.Modules.DataTemplates;
    using Vellalor.digiTICKET.Modules.Exceptions;
    using Vellalor.digiTICKET.Modules.InputInfos;
    using Vellalor.digiTICKET.Modules.Printing;
    using Vellalor.digiTICKET.Modules.Printing.Components;
    using Vellalor.digiTICKET.Printing;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Modules.Ticket.Controls;
    using Vellalor.digiTICKET.Modules.Ticket.Printing;
    using Vellalor.digiTICKET.Modules.Ticket.Utils;
    using Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations;

    using Court = Vellalor.digiTICKET.Data.DataFramework.Court;
    using Page = Vellalor.digiTICKET.Modules.InputElements.Page;

    using Vellalor.digiTICKET.Modules.Ticket.BusObjects;

    using Customer = Vellalor.digiTICKET.Data.DataFramework.Person;

    /// <summary>
    /// The private dispatch helpers and overrides below all read live input values through
    /// IncidentInputs and the InputInfo properties, so their answers follow whatever the user has
    /// entered at the moment of the call.
    /// </summary>
    public class Module : Ticket.Module
    {
        // Constants
        private const int COURT_DATE_DEFAULT_AVAILABLE_COURT_DATE_COUNT = 3;
        /// <summary>
        /// Key under which ModuleCache stores the delegate built by GetOrdinanceSelector, so the
        /// delegate is built by that factory and then reused from the cache.
        /// </summary>
        private const string ORDINANCE_SELECTOR = "OrdinanceSelector";

        /// <summary>
        /// Court type key passed to Court.Lookup by ParkingCourt.
        /// </summary>
        private const string PARKING_COURT_TYPE_KEY = "PARKING";

        // Parameters
        private static readonly Parameter CourtDateLogicAvailableCourtDateCount = Parameter.Lookup("CourtDateLogic", "AVAILABLECOURTDATECOUNT");
        /// <summary>
        /// The resolution input is compared case-insensitively against this parameter's Key to
        /// decide whether the in-custody court-date list is used.
        /// </summary>
        private static readonly Parameter TicketResolutionsInCustody = Parameter.Lookup("TicketResolutions", "IN CUSTODY");
        /// <summary>
        /// The three category parameters are matched by Key against the dropdown value and each
        /// ordinance's Category1.Key, and are also compared with == against the same static
        /// instances that GetDefaultOrdinanceCategory1 returns.
        /// </summary>
        private static readonly Parameter OrdinanceCategory1Infraction = Parameter.Lookup("OrdinanceCategories1", "INFRACTION");
        private static readonly Parameter OrdinanceCategory1Misdemeanor = Parameter.Lookup("OrdinanceCategories1", "MISDEMEANOR");
        private static readonly Parameter OrdinanceCategory1Parking = Parameter.Lookup("OrdinanceCategories1", "PARKING");

        // ===========================================================================
        #region Vehicle Trigger Methods

        public override string TriggerFired(string method, string checkValue)
        {
            // Stays null for the trigger names handled here; only the base fallback supplies a
            // return value.
            string retVal = null;
            try
            {
                // Trigger names are matched exactly, including case; any other name goes to the
                // base module.
                switch (method)
                {
                    case "ParkingCitation":
                        this.TriggerParkingCitation();
                        break;

                    case "EnableDisableViolationTypeSelection":
                        this.TriggerEnableDisableViolationTypeSelection();
                        break;

                    case "UpdateMaxTicketsPerIncident":
                        this.TriggerUpdateMaxTicketsPerIncident();
                        break;

                    case "UpdateAvailableCourtDates":
                        this.TriggerUpdateAvilableCourtDates();
                        break;

                    default:
                        retVal = base.TriggerFired(method, checkValue);
                        break;
                }
            }
            catch (Exception exception)
            {
                // The exception is handed to ExceptionHandler and not rethrown, so a failing
                // trigger returns null to the caller.
                ExceptionHandler.Handle(exception);
            }

            return retVal;
        }

        protected override void TriggerParkingCitation()
        {
            // The same input object is read and written below, so clearing or defaulting the
            // number takes effect on the visible driver licence field.
            IInputInfo<string> numberInputInfo = this.IncidentInputs.DriverLicense.Number;
            var checkValue = numberInputInfo.Value;

            // if parking violation, set the DL number if it's empty
            if (this.IsParkingChecked() && string.IsNullOrEmpty(checkValue))
            {
                // A parking citation with no licence number gets the placeholder text, so the
                // number field is not left empty.
                numberInputInfo.Value = "NO DL";
            }
            else if (NoDLNumberCheckValue.Contains(checkValue))
            {
                // A value found in NoDLNumberCheckValue is cleared here; this branch is reached
                // when parking is off, or when parking is on but the value is not empty.
                numberInputInfo.Value = string.Empty;
            }
            else
            {
                // Any other value goes through the DL-number defaulting, which sets or restores
                // the dependent licence fields.
                this.TriggerDLNumberCheck(checkValue);
            }

            //// Customer states are generally set elsewhere, but the address logic looks at changing the state default value
            //// which has the effect of dynamically changing the customer state no matter if it has been changed
            //// without this logic, the customer state is always "NA" which is the default state value for the parking
            //// citation
            if (this.IsParkingChecked())
            {
                // For parking, a state that still equals the input's default is blanked, so the
                // default is not forced onto the defendant's address.
                if (this.IncidentInputs.Defendant.Address.State.Input.DefaultValue == this.IncidentInputs.Defendant.Address.State.Value)
                {
                    this.IncidentInputs.Defendant.Address.State.Value = string.Empty;
                }
            }
            else
            {
                // Outside parking, an empty state or the literal "NA" is put back to the input's
                // default value, undoing what the parking branch cleared.
                if (string.IsNullOrEmpty(this.IncidentInputs.Defendant.Address.State.Value) || "NA" == this.IncidentInputs.Defendant.Address.State.Value)
                {
                    this.IncidentInputs.Defendant.Address.State.Value = this.IncidentInputs.Defendant.Address.State.Input.DefaultValue;
                }
            }
        }

        private void TriggerEnableDisableViolationTypeSelection()
        {
            if (this.ddlOrdinanceCategory1 != null)
            {
                // The category becomes read-only as soon as any violation exists, and editable
                // again once the violation list is empty.
                if (this.Violations.Count > 0)
                {
                    this.ddlOrdinanceCategory1.IsEditable = false;
                }
                else
                {
                    this.ddlOrdinanceCategory1.IsEditable = true;
                }
            }
        }

        private void TriggerUpdateMaxTicketsPerIncident()
        {
            // Infraction and misdemeanor allow 4 tickets and parking allows 2. The value 0 is kept
            // only when the dropdown holds a value that matches none of the three keys, for
            // example a non-null value such as "OTHER".
            int maxTicketsPerIncident = 0;

            if (this.IsSelectedOrdinanceCategory1Infraction())
            {
                maxTicketsPerIncident = 4;
            }
            else if (this.IsSelectedOrdinanceCategory1Misdemeanor())
            {
                maxTicketsPerIncident = 4;
            }
            else if (this.IsSelectedOrdinanceCategory1Parking())
            {
                maxTicketsPerIncident = 2;
            }

            this.ViolationList.CustomMaxTicketsPerIncident = maxTicketsPerIncident;
        }

        // overriden so we can set the default if the key is "???" (indicates dl not present - eh)
        protected override void TriggerDLNumberCheck(string checkValue)
        {
            // When the check value is in NoDLNumberCheckValue, every field in
            // DLNumberFieldDefaults gets its second tuple value. Otherwise, outside parking, a
            // field is set to its third tuple value when the check value is empty or the field
            // still holds the second value. Fields holding anything else are left untouched, and
            // parking leaves them all as they are.
            var noDL = NoDLNumberCheckValue.Contains(checkValue);

            foreach (var field in DLNumberFieldDefaults)
            {
                if (noDL)
                {
                    field.Item1.Input.Value = field.Item2;
                }
                else if ((string.IsNullOrEmpty(checkValue) || field.Item1.Input.Value.Equals(field.Item2)) && !this.IsParkingChecked())
                {
                    field.Item1.Input.Value = field.Item3;
                }
            }
        }

        // overriden so we can set the default if the key is "???" (indicates dl not present - eh)
        protected override void TriggerDLStateCheck(string checkValue)
        {
            // Same rule as the DL-number check, applied to DLStateFieldDefaults using
            // NoDLStateCheckValue for the licence state.
            var noDL = NoDLStateCheckValue.Contains(checkValue);

            foreach (var field in DLStateFieldDefaults)
            {
                if (noDL)
                {
                    field.Item1.Input.Value = field.Item2;
                }
                else if ((string.IsNullOrEmpty(checkValue) || field.Item1.Input.Value.Equals(field.Item2)) && !this.IsParkingChecked())
                {
                    field.Item1.Input.Value = field.Item3;
                }
            }
        }

        private void TriggerUpdateAvilableCourtDates()
        {
            // DefaultCourt throws when the court cache is empty, so this line fails before the
            // parking check if no court is loaded.
            var localCourt = DefaultCourt;

            // get the local selected court object using the ordinance
            if (IsSelectedOrdinanceCategory1Parking())
            {
                localCourt = ParkingCourt;
            }

            // The dropdown's items are replaced each time this trigger fires, using the court
            // chosen above.
            this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource = this.GetPossibleCourtDates(localCourt);

            // A court date is only required when at least one date is offered.
            if (this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource.ToArray().Count() > 0)
            {
                this.IncidentInputs.CurrentTicket.CourtDateDropDown.IsRequired = true;
            }
            else
            {
                this.IncidentInputs.CurrentTicket.CourtDateDropDown.IsRequired = false;
            }

            // AreAllViolationsWarnings is false for an empty list, so the dropdown stays visible
            // until violations exist and all of them are warnings.
            var allWarningViolations = AreAllViolationsWarnings();

            if (allWarningViolations)
            {
                this.IncidentInputs.CurrentTicket.CourtDateDropDown.IsVisible = false;
            }
            else
            {
                this.IncidentInputs.CurrentTicket.CourtDateDropDown.IsVisible = true;
            }

            // Preselects the first offered date. When the list is empty, the dropdown's current
            // value is left unchanged.
            var defaultCourtDate = GetDefaultCourtDateFromCourtDateDropDown();

            if (!string.IsNullOrEmpty(defaultCourtDate))
            {
                this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.Value = defaultCourtDate;
            }
        }
  
        /// <summary>
        /// Returns the key of the first dropdown item, or an empty string when there are no items.
        /// </summary>
        private string GetDefaultCourtDateFromCourtDateDropDown()
        {
            string retVal = string.Empty;

            if (this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource.ToArray().Count() > 0)
            {
                retVal = this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource.ToArray()[0].Key;
            }

            return retVal;
        }

        /// <summary>
        /// Only "TagYears" is handled here; any failure is handed to ExceptionHandler and null is
        /// returned.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, string>> GetPossibleValues(string method)
        {
            IEnumerable<KeyValuePair<string, string>> possibleValues = null;

            try
            {
                switch (method)
                {
                    case "TagYears":
                        possibleValues = GetPossibleValuesTagYears();
                        break;

                    default:
                        possibleValues = base.GetPossibleValues(method);
                        break;
                }
            }
            catch (Exception exception)
            {
                possibleValues = null;

                ExceptionHandler.Handle(exception);
            }

            return possibleValues;
        }

        /// <summary>
        /// The list starts with the "0000" entry, followed by the range DataSourceFromRange builds
        /// from the year two years before the current device year to the year two years after it.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> GetPossibleValuesTagYears()
        {
            var retVal = new List<KeyValuePair<string, string>>();
            retVal.Add(new KeyValuePair<string, string>("0000", "0000"));
            retVal.AddRange(DataSourceFromRange(DeviceHelper.GetCurrentDateTimeSilent().AddYears(-2).Year, DeviceHelper.GetCurrentDateTimeSilent().AddYears(2).Year));

            return retVal;
        }

        /// <summary>
        /// Both paths keep at most GetAvailableCourtDateCount dates and materialise them with
        /// ToArray. For example, with a count of 3 and five candidate dates, only the first three
        /// are offered.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDates(Court selectedCourt, int maxLeadDays, TimeSpan calculatedDateOffset)
        {
            var isResolutionInCustody = this.IsResolutionInCustody();
            var availableCourtDateCount = GetAvailableCourtDateCount();

            if (isResolutionInCustody)
            {
                // In custody, lead days and docket are ignored; only dates after the incident day
                // count.
                return GetPossibleCourtDatesIgnoreLeadDaysAndDocket(selectedCourt, calculatedDateOffset).Take(availableCourtDateCount).ToArray();
            }
            else
            {
                return base.GetPossibleCourtDates(selectedCourt, maxLeadDays, calculatedDateOffset).Take(availableCourtDateCount).ToArray();
            }
        }

        /// <summary>
        /// Because this is an iterator, the null check and all other work run on first enumeration;
        /// the caller above enumerates at once through ToArray.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> GetPossibleCourtDatesIgnoreLeadDaysAndDocket(Court selectedCourt, TimeSpan calculatedDateOffset)
        {
            // used by resolution in custody case
            // not concerned about min lead days or docket

            if (selectedCourt == null)
            {
                throw new ArgumentNullException("selectedCourt");
            }

            var incidentDate = this.GetIncidentDate();
            // The first allowed date is midnight of the day after the incident, so an incident at
            // 14:30 excludes every court date on the same calendar day.
            DateTime firstAvailableDate = incidentDate.AddDays(1).Date;

            bool anyAdded = false;

            // create list of available court dates
            foreach (var availableCourtDate in selectedCourt.ActualCourtDates.Where(x => x >= firstAvailableDate))
            {
                // The offset is added after filtering, so the comparison with firstAvailableDate
                // uses the court's unshifted dates.
                var tempCourtDate = availableCourtDate.Add(calculatedDateOffset);

                // Key and display text are the same "MM/dd/yyyy HH:mm" string, which GetCourtDate
                // later turns back into a date with DateTime.Parse.
                var pair = new KeyValuePair<string, string>(tempCourtDate.ToString("MM/dd/yyyy HH:mm"), tempCourtDate.ToString("MM/dd/yyyy HH:mm"));
                yield return pair;

                anyAdded = true;
            }

            // see if we need to add a default court date
            if (anyAdded == false)
            {
                DateTime foundDate;
                if (selectedCourt.ActualCourtDates.TryGetFirst(x => x >= firstAvailableDate, out foundDate))
                {
                    var tempCourtDate = foundDate.Add(calculatedDateOffset);
                    var pair = new KeyValuePair<string, string>(tempCourtDate.ToString("MM/dd/yyyy HH:mm"), tempCourtDate.ToString("MM/dd/yyyy HH:mm"));
                    yield return pair;
                }
            }
        }

        #endregion

        // ===========================================================================
        #region Properties

        public override string IncidentNumberFormat
        {
            get { return "{0}{1}"; }
        }

        protected override Page ValidationBeginPage
        {
            get
            {
                // The conditional operator binds more loosely than ??, so handheld always
                // validates from FinishedPage, and other platforms use PrintPage, falling back to
                // FinishedPage when PrintPage is null.
                return AppConfig.CurrentPlatform == Platform.Handheld ? this.FinishedPage : this.PrintPage ?? this.FinishedPage;
            }
        }

        protected override IEnumerable<string> RequiredCustomLookupTypeKeys
        {
            get
            {
                // "ADD" is the at-or-near type that OnNew sets and the only one
                // AddAtOrNearEvaluations accepts.
                return new List<string>() { "ADD" };
            }
        }

        #endregion

        // ===========================================================================
        #region AreaSpecificMethods

        private IInputInfo<string> ddlOrdinanceCategory1
        {
            // A new InputInfo bound to the named control is built on every access, so each read
            // reflects the control's current value.
            get { return new InputInfo<string>("ddlOrdinanceCategory1", this); }
        }

        private IInputInfo<bool> chkWitnessInvolved
        {
            get { return new InputInfo<bool>("chkWitnessInvolved", this); }
        }

        protected override TicketLookupPanel GetTicketLookupPanel(ExternalDataTemplate dataTemplate)
        {
            return new Controls.TicketLookupPanel(this, dataTemplate);
        }

        public override ExternalDataTemplate CreateTicketLookupDataTemplate()
        {
            var retVal = new ExternalDataTemplate();

            // Ticket lookups carry the current ticket's warning and grant flags.
            retVal.Add(this.IncidentInputs.CurrentTicket.IsWarning);
            retVal.Add(this.IncidentInputs.CurrentTicket.IsGrant);

            return retVal;
        }

        protected override void OnNew()
        {
            // The "ADD" at-or-near type is set before base.OnNew runs, and only when no
            // evaluations have been set up yet.
            if (this.CurrentAtOrNearEvaluations == null)
            {
                this.SetAtOrNearType("ADD");
            }

            base.OnNew();
        }

        protected override void OnEdit(Incident incident)
        {
            if (!(null == incident))
            {

                // If we have a sealed ticket that may have a witness in another incident
                if (incident.Witnesses.Count > 0 && !String.IsNullOrEmpty(incident.Witnesses[0].FullName))
                {
                    // The witness checkbox is ticked when the incident's first witness has a name,
                    // before the base edit logic loads the incident.
                    if (!(null == this.chkWitnessInvolved))
                    {
                        this.chkWitnessInvolved.Value = true;
                    }
                }

            }

            base.OnEdit(incident);
        }

        #endregion

        // ===========================================================================
        #region Helper Methods

        /// <summary>
        /// Pull from the database the number of available court dates max count 
        /// that the reader should present.
        /// </summary>
        /// <returns>int</returns>
        private int GetAvailableCourtDateCount()
        {
            // Starts at the default of 3 and is replaced only when the parameter has a Key and its
            // Text parses as an integer. A parsed value of 0 or less makes Take return no dates at
            // all.
            int courtDates = COURT_DATE_DEFAULT_AVAILABLE_COURT_DATE_COUNT;

            // grab the parameter value
            if (CourtDateLogicAvailableCourtDateCount != null && CourtDateLogicAvailableCourtDateCount.Key != null)
            {
                // try and parse the value
                try
                {
                    // Any parse failure, including null or non-numeric text, falls back to the
                    // default in the catch below.
                    courtDates = int.Parse(CourtDateLogicAvailableCourtDateCount.Text);
                }
                catch
                {
                    // Let the app run without crashing, but set the courts dates back 
                    // to the deafult.
                    courtDates = COURT_DATE_DEFAULT_AVAILABLE_COURT_DATE_COUNT;
                }
            } 

            // return the number
            return courtDates;
        }

        private bool AreAllViolationsWarnings()
        {
            bool retVal = false;

            if (this.Violations != null && this.Violations.Count > 0)
            {
                // A null IsWarning counts as not a warning, so a single unset flag makes the
                // result false.
                retVal = this.Violations.All(x => x.IsWarning ?? false);
            }

            return retVal;
        }

        private bool AreAnyViolationsNotTraffic()
        {
            // A null or empty violation list gives false.
            bool retVal = false;

            if (this.Violations != null && this.Violations.Count > 0)
            {
                // any violation must meet the criteria
                retVal = this.Violations.Any(x => (x.Ordinance.IsTraffic == false));
            }

            return retVal;
        }

        private bool IsResolutionInCustody()
        {
            bool retVal = false;

            // A missing resolution input or a null value means not in custody; the comparison
            // ignores case.
            if (this.IncidentInputs.Resolution != null && this.IncidentInputs.Resolution.Value != null && this.IncidentInputs.Resolution.Value.Equals(TicketResolutionsInCustody.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                retVal = true;
            }

            return retVal;
        }

        private bool IsSelectedOrdinanceCategory1Infraction()
        {
            // With no selected value, the check falls back to the dropdown's default text.
            // GetDefaultOrdinanceCategory1 throws NotSupportedException when that text matches no
            // category key, so the call fails rather than returning false.
            if (this.ddlOrdinanceCategory1 == null || this.ddlOrdinanceCategory1.Value == null)
            {
                if (GetDefaultOrdinanceCategory1(this.ddlOrdinanceCategory1.Input.DefaultValue) == OrdinanceCategory1Infraction)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // A selected value is compared with the category key, ignoring case.
            return this.ddlOrdinanceCategory1.Value.Equals(OrdinanceCategory1Infraction.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        private bool IsSelectedOrdinanceCategory1Misdemeanor()
        {
            if (this.ddlOrdinanceCategory1 == null || this.ddlOrdinanceCategory1.Value == null)
            {
                if (GetDefaultOrdinanceCategory1(this.ddlOrdinanceCategory1.Input.DefaultValue) == OrdinanceCategory1Misdemeanor)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return this.ddlOrdinanceCategory1.Value.Equals(OrdinanceCategory1Misdemeanor.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        private bool IsSelectedOrdinanceCategory1Parking()
        {
            if (this.ddlOrdinanceCategory1 == null || this.ddlOrdinanceCategory1.Value == null)
            {
                if (GetDefaultOrdinanceCategory1(this.ddlOrdinanceCategory1.Input.DefaultValue) == OrdinanceCategory1Parking)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return this.ddlOrdinanceCategory1.Value.Equals(OrdinanceCategory1Parking.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsOrdinanceInfraction(Ordinance ordinance)
        {
            // Matches the ordinance's Category1 key against the category parameter, ignoring case;
            // each ordinance must have a Category1 for this comparison.
            return ordinance.Category1.Key.Equals(OrdinanceCategory1Infraction.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsOrdinanceMisdemeanor(Ordinance ordinance)
        {
            return ordinance.Category1.Key.Equals(OrdinanceCategory1Misdemeanor.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsOrdinanceParking(Ordinance ordinance)
        {
            return ordinance.Category1.Key.Equals(OrdinanceCategory1Parking.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion

        protected override Court DefaultCourt
        {
            get
            {
                // The first court in the cache acts as the default; an empty cache throws instead
                // of returning null.
                var court = Court.CourtCache.FirstOrDefault();

                if (court == null)
                {
                    throw new InvalidOperationException("Unable to determine default court");
                }

                return court;
            }
        }
 
        protected override decimal? GetFine(ViolationDataSnapshot violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException("Violation Cannot be null");
            }

            // A fine is assigned only once, to a violation still marked as new.
            if (!violation.IsNew)
            {
                throw new InvalidOperationException("Violation has already assigned fine");
            }

            decimal? fine = 0.0M;

            try
            {
                // If reading the ordinance fine throws, for example when the ordinance is null,
                // the error is handled and the fine stays 0.0.
                fine = violation.Ordinance.Fine1;
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            return fine;
        }
 
        protected override DateTime? GetCourtDate(ViolationDataSnapshot violation)
        {
            // A court date is assigned only once, to a violation still marked as new.
            if (!violation.IsNew)
            {
                throw new InvalidOperationException("Violation has already assigned court date");
            }

            DateTime? courtDate = null;

            var incidentDate = this.IncidentInputs.IncidentDateTime.Value;
           
            // An incident date is required, because the fallback below counts from it.
            if (incidentDate == null)
            {
                throw new InvalidOperationException("Cannot determine court date until incident date has been set");
            }

            // The dropdown is used only when it is visible and has items. It is hidden when every
            // violation is a warning, so those tickets go straight to the court's next available
            // date.
            if (this.IncidentInputs.CurrentTicket.CourtDateDropDown.IsVisible && this.IncidentInputs.CurrentTicket.CourtDateDropDown.Input.ItemsSource.ToArray().Count()> 0)
            {
                var ticketInputName = this.IncidentInputs.CurrentTicket.CourtDateDropDown.Name;
                object ticketInputValue;
                // A value stored on the violation under the dropdown's input name takes priority
                // over the dropdown's current value; either string is parsed with the current
                // culture.
                if (violation.TryGetValue(ticketInputName, out ticketInputValue))
                {
                    courtDate = DateTime.Parse((string)ticketInputValue);
                }
                else
                {
                    courtDate = DateTime.Parse(this.IncidentInputs.CurrentTicket.CourtDateDropDown.Value);
                }
            }

            if (courtDate == null)
            {
                // Reached when the dropdown is hidden or empty: the violation's own court gives
                // the next available date after the incident date.
                courtDate = violation.Court.GetNextAvailableCourtDate(incidentDate.Value);
            }
            
            return courtDate;
        }

        protected override void AddAtOrNearEvaluations(AtOrNearEvaluationCollection collection)
        {
            // Only the "ADD" type, compared ignoring case, is supported; it adds the at-or-near
            // Area input to the evaluations, and any other type throws.
            var atOrNear = collection.AtOrNearType.Key;

            if (string.Equals(atOrNear, "ADD", StringComparison.CurrentCultureIgnoreCase))
            {
                collection.Add(this.IncidentInputs.AtOrNear.Area);
            }
            else
            {
                throw new NotSupportedException(string.Format("At or near type \"{0}\" not supported", atOrNear));
            }
        }

        /// <summary>
        /// This might want to adjusted to expect more cases and/or to function differently.
        /// </summary>
        /// <value>Court</value>
        private Court ParkingCourt
        {
            get
            {
                // Returns the first court found for the parking key, or null when none exists.
                return Court.Lookup(PARKING_COURT_TYPE_KEY).FirstOrDefault();
            }
        }

        protected override Func<Ordinance, bool> OrdinanceSelector
        {
            // The cached delegate checks the selected category on every call, so it follows later
            // category changes even though the delegate itself is reused.
            get { return this.ModuleCache.GetValue(ORDINANCE_SELECTOR, this.GetOrdinanceSelector); }
        }

        public override IEnumerable<Ordinance> OrdinanceList
        {
            get
            {
                // Each access builds a new collection filtered to active ordinances of the
                // selected category; an unrecognised category throws.
                IEnumerable<Ordinance> ordinances = null;

                if (this.IsSelectedOrdinanceCategory1Infraction())
                {
                    ordinances = this.GetOrdinanceListInfraction();
                }
                else if (this.IsSelectedOrdinanceCategory1Misdemeanor())
                {
                    ordinances = this.GetOrdinanceListMisdemeanor();
                }
                else if (this.IsSelectedOrdinanceCategory1Parking())
                {
                    ordinances = this.GetOrdinanceListParking();
                }
                else
                {
                    throw new NotSupportedException("Violation type is not valid");
                }
                    
                return ordinances;
            }
        }

        private Func<Ordinance, bool> GetOrdinanceSelector()
        {
            return x =>
            {
                bool retVal;
                if (IsSelectedOrdinanceCategory1Infraction())
                {
                    // An ordinance with Active unset is treated as inactive.
                    retVal = (x.Active ?? false) && IsOrdinanceInfraction(x);
                }
                else if (IsSelectedOrdinanceCategory1Misdemeanor())
                {
                    retVal = (x.Active ?? false) && IsOrdinanceMisdemeanor(x);
                }
                else if (IsSelectedOrdinanceCategory1Parking())
                {
                    retVal = (x.Active ?? false) && IsOrdinanceParking(x);
                }
                else
                {
                    throw new NotSupportedException("Violation type is not valid");
                }
                return retVal;
            };
        }

        private IEnumerable<Ordinance> GetOrdinanceListInfraction()
        {
            // Active null counts as inactive; CommonOrdinancesComparer.Default is passed to the
            // collection together with the filter.
            Func<Ordinance, bool> selector = x => (x.Active ?? false) && IsOrdinanceInfraction(x);

            return new LookupObjectCollection<Ordinance>(selector, CommonOrdinancesComparer.Default);
        }

        private IEnumerable<Ordinance> GetOrdinanceListMisdemeanor()
        {
            Func<Ordinance, bool> selector = x => (x.Active ?? false) && IsOrdinanceMisdemeanor(x);

            return new LookupObjectCollection<Ordinance>(selector, CommonOrdinancesComparer.Default);
        }

        private IEnumerable<Ordinance> GetOrdinanceListParking()
        {
            Func<Ordinance, bool> selector = x => (x.Active ?? false) && IsOrdinanceParking(x);

            return new LookupObjectCollection<Ordinance>(selector, CommonOrdinancesComparer.Default);
        }

        private Parameter GetDefaultOrdinanceCategory1(string sDefaultValueText)
        {
            Parameter retVal;

            // Maps the default text to one of the three category parameters by key, ignoring case.
            // Text matching none of them throws, and null text fails on the Equals call.
            if (sDefaultValueText.Equals(OrdinanceCategory1Infraction.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                retVal = OrdinanceCategory1Infraction;
            }
            else if (sDefaultValueText.Equals(OrdinanceCategory1Misdemeanor.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                retVal = OrdinanceCategory1Misdemeanor;
            }
            else if (sDefaultValueText.Equals(OrdinanceCategory1Parking.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                retVal = OrdinanceCategory1Parking;
            }
            else
            {
                throw new NotSupportedException("Violation type is not valid");
            }

            return retVal;
        }

        public override string GetDefaultValue(string method)
        {
            string retVal = null;
            try
            {
                // Names are matched exactly; any failure is handled and null is returned.
                switch (method)
                {
                    case "IncidentNumberPrefix":
                        retVal = GetDefaultValueIncidentNumberPrefix();
                        break;

                    case "GetDefaultCourtDateDropDown":
                        retVal = GetDefaultValueCourtDateDropDown();
                        break;

                    default:
                        retVal = base.GetDefaultValue(method);
                        break;
                }
            }
            catch (Exception exception)
            {
                retVal = null;

                ExceptionHandler.Handle(exception);
            }

            return retVal;
        }

        private string GetDefaultValueIncidentNumberPrefix()
        {
            // A four-character prefix made of a two-digit year and a two-digit month, taken from
            // DateTime.Now rather than the device helper used for tag years.
            return DateTime.Now.ToString("yyMM");
        }

        private string GetDefaultValueCourtDateDropDown()
        {
            // Returns the same first-item key that the court-date trigger preselects, or an empty
            // string when the dropdown has no items.
            return GetDefaultCourtDateFromCourtDateDropDown();
        }
    }
}
