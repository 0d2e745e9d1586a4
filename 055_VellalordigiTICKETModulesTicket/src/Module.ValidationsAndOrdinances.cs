/*
 * Validates ticket input, builds cached ordinance and court lookups, adds and deletes violations,
 * and loads a stored incident back into the input controls. Validate picks a check by its string
 * name, and each check reports failure by throwing, usually a ValidationException whose text is
 * shown as-is. The ordinance collections are fetched through ModuleCache.GetValue with a key and a
 * factory method. OrdinanceList and ValidOrdinances share the VALID_ORDINANCES key, and both
 * factories produce a LookupObjectCollection<Ordinance> filtered by OrdinanceSelector.
 * LoadIncident first fills in missing template parts, then calls LoadInputsFromObject, then sets
 * flags derived from the loaded values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Hardware.Printing;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Exceptions;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.Photo;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Drawing.Printing;
using Vellalor.digiTICKET.Drawing.Printing.Templates;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.TypeConverters.ConversionEnvironment;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Modules.Ticket.Controls;
using Vellalor.digiTICKET.Modules.Ticket.Utils;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Parsing;
using Parameter=Vellalor.digiTICKET.Data.DataFramework.Parameter;


namespace Vellalor.digiTICKET.Modules.Ticket
{
    public abstract partial class Module : Module<Incident>, ITicketModule
    {
        #region Validations

        /// <summary>
        /// Dispatches a named validation; checkValue is used only by the month, year and zip
        /// checks. A name that matches no case throws ArgumentOutOfRangeException instead of a
        /// ValidationException.
        /// </summary>
        public override void Validate(string method, string checkValue)
        {
            switch (method)
            {
                case "AtLeastOneItem":
                    ValidateAtLeastOneItem();
                    break;

                case "ValidateMonth":
                    DateTimeValidation.ValidateMonth(checkValue);
                    break;

                case "ValidateYearFromDate":
                    DateTimeValidation.ValidateYearFromDate(checkValue);
                    break;

                case "ValidateYear":
                    DateTimeValidation.ValidateYear(checkValue);
                    break;

                case "ValidateSpeedingFields":
                    ValidateSpeedingFields();
                    break;

                case "ValidateZip":
                    ValidateZip(checkValue);
                    break;

                case "ValidateRequiredSignature":
                    ValidateRequiredSignature();
                    break;

                case "ValidateIncidentDateInThePast":
                    ValidateIncidentDateInThePast();
                    break;

                default:
                    throw new ArgumentOutOfRangeException(String.Format("Validation \"{0}\" does not exist", method));
            }
        }
        
        /// <summary>
        /// The order of checks matters: a missing Resolution input throws before anything else, and
        /// a changed signature passes no matter which resolution is chosen.
        /// </summary>
        private void ValidateRequiredSignature()
        {
            // Resolution doesn't exist at all, so the check cannot be made.
            if (!IncidentInputs.Resolution.Exists)
            {
                throw new ArgumentException("Resolution drop down is null");
            }

            // A signature has been given, so all is OK.
            if (IncidentInputs.Signature.Control.As<Signature>().IsChanged)
            {
                return;
            }

            // Otherwise, fail if it's a resolution which uses the signature.
            string resolutionDescription = (string)IncidentInputs.Resolution.Control.As<System.Windows.Forms.ComboBox>().SelectedValue;

            // A null or empty ResolutionKeysRequiringSignature means every resolution needs a
            // signature. Otherwise only the listed keys do, matched against the combo box's
            // SelectedValue.
            if (ResolutionKeysRequiringSignature == null || ResolutionKeysRequiringSignature.Length == 0 || ResolutionKeysRequiringSignature.Contains(resolutionDescription))
            {
                throw new ValidationException("A Defendant signature is Required.");
            }
        }

        /// <summary>
        /// Before counting violations, this catches an ordinance chosen in the common list but
        /// never added. The user is asked once whether to add it.
        /// </summary>
        private void ValidateAtLeastOneItem()
        {
            // If there's something typed in Common Ticket list, offer to add it to the main list.
            string commonOrdinanceIdText = IncidentInputs.Violation.CommonList.Value;
            if (!string.IsNullOrEmpty(commonOrdinanceIdText))
            {
                // The common list value is parsed as an ordinance id; if Lookup finds nothing, no
                // prompt is shown and only the count check runs.
                Ordinance potentialNewOrdinance = Ordinance.Lookup(int.Parse(commonOrdinanceIdText));

                if (potentialNewOrdinance != null)
                {
                    ViolationList violationList = GetViolationList();
                    // The prompt appears only when the chosen ordinance is not already in the
                    // violation list.
                    if (!violationList.ContainsOrdinance(potentialNewOrdinance))
                    {
                        var questionResult = MessageHandler.ShowQuestion("The current ticket information was not added to the list of tickets.  Would you like to add it now?", "Ticket Not Added To List", QuestionType.YesNoCancel);
                        switch (questionResult)
                        {
                            // YES!  ADD IT!!!
                            case QuestionResult.Yes:
                                AddViolation();
                                break;
                            case QuestionResult.No:
                                // Answering No leaves the pending entry unadded; if earlier
                                // violations exist, the last one is selected in the list.
                                if (Violations.Count > 0)
                                {
                                    violationList.SelectLastItem();
                                }
                                break;
                            case QuestionResult.Cancel:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }

            // Runs after the prompt whatever the answer: Cancel, No with an empty list, or a Yes
            // whose add failed still leaves zero violations and fails here.
            if (Violations.Count == 0)
            {
                throw new ValidationException("You must add at least one violation to the list");
            }
        }

        /// <summary>
        /// If a speeding violation was added but the speeding box is unchecked, the box is checked
        /// before throwing. A second validation then passes this check, so the user gets one prompt
        /// to fill the speeding fields.
        /// </summary>
        private void ValidateSpeedingFields()
        {
            if (!IncidentInputs.Speeding.IsSpeeding.Value && AnyViolationIsSpeeding())
            {
                IncidentInputs.Speeding.IsSpeeding.Value = true;
                throw new ValidationException("Please ensure that all speeding fields are populated.");
            }
        }

        /// <summary>
        /// Three checks in order: a missing date, a date later than the device clock, and a date
        /// earlier than DateTimeValidation.MinDate.
        /// </summary>
        private void ValidateIncidentDateInThePast()
        {
            DateTime? incidentDateTime = IncidentInputs.IncidentDateTime.Value;
            if (!incidentDateTime.HasValue)
            {
                throw new ValidationException("Please enter a valid Ticket Date.");
            }

            if (incidentDateTime.Value > DeviceHelper.GetCurrentDateTimeSilent())
            {
                throw new ValidationException("The value entered for Ticket Date is in the future. Please enter a valid value.");
            }

            if (incidentDateTime.Value < DateTimeValidation.MinDate)
            {
                throw new ValidationException("The value entered for Ticket Date is invalid. Please enter a valid value.");
            }
        }

        /// <summary>
        /// Is the check value a valid zip?
        /// </summary>
        private static void ValidateZip(string checkValue)
        {
            if (!IsValidZipCodeOrEmpty(checkValue))
            {
                throw new ValidationException("ZIP Code must be 5 or 9 digits.");
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as empty OR (length 5 or 9 AND parses as
        /// a number). "12345" passes, "1234" fails on length, and "12345-6789" is 10 characters and
        /// fails; null or "" passes.
        /// </summary>
        private static bool IsValidZipCodeOrEmpty(string value)
        {
            int parseTestValue;
            return (string.IsNullOrEmpty(value) || (value.Length == 5 || value.Length == 9) && Parse.TryParse(value, out parseTestValue)); 
        }

        #endregion

        /// <summary>
        /// The predicate that decides which ordinances belong to this module. Both the common list
        /// and the valid ordinance list apply it.
        /// </summary>
        protected virtual Func<Ordinance, bool> OrdinanceSelector
        {
            get { return ModuleCache.GetValue(ORDINANCE_SELECTOR, GetOrdinanceSelector); }
        }

        protected virtual IEnumerable<Ordinance> DistrictOrdinanceList
        {
            get { return ModuleCache.GetValue(DISTRICT_ORDINANCES, GetDistrictOrdinances); }
        }

        protected virtual IEnumerable<Ordinance> NonDistrictOrdinanceList
        {
            get { return ModuleCache.GetValue(NON_DISTRICT_ORDINANCES, GetNonDistrictOrdinances); }
        }

        /// <summary>
        /// Cached under a literal key rather than a constant. Entries are ordinance ids paired with
        /// display descriptions.
        /// </summary>
        protected virtual LookupObjectCollection<Ordinance, KeyValuePair<string, string>> CommonOrdinances
        {
            get { return ModuleCache.GetValue("CommonOrdinances", GetCommonOrdinances); }
        }

        /// <summary>
        /// Shares the VALID_ORDINANCES cache key with OrdinanceList; whichever property is read
        /// first supplies the factory for the stored value.
        /// </summary>
        protected virtual LookupObjectCollection<Ordinance> ValidOrdinances
        {
            get { return ModuleCache.GetValue(VALID_ORDINANCES, GetValidOrdinancesLookupObjectCollection); }
        }

        /// <summary>
        /// The court type keys are overridable so subclasses can map court types to different keys.
        /// FirstDistrictCourt reads DistrictCourtTypeKey through this property.
        /// </summary>
        protected virtual string DistrictCourtTypeKey 
        {
            get { return DISTRICT_COURT_TYPE_KEY; }
        }

        protected virtual string MunicipalCourtTypeKey
        {
            get { return MUNICIPAL_COURT_TYPE_KEY; }
        }

        protected virtual string JuvenileCourtTypeKey
        {
            get { return JUVENILE_COURT_TYPE_KEY; }
        }

        /// <summary>
        /// Returns null when Court.Lookup yields no courts of the district type.
        /// </summary>
        protected virtual Court FirstDistrictCourt
        {
            get
            {
                var districtCourts = Court.Lookup(DistrictCourtTypeKey);
                return districtCourts.FirstOrDefault();
            }
        }

        protected virtual Court FirstMunicipalCourt
        {
            get
            {
                // Reads the MUNICIPAL_COURT_TYPE_KEY constant directly rather than the
                // MunicipalCourtTypeKey property.
                var courts = Court.Lookup(MUNICIPAL_COURT_TYPE_KEY);
                return courts.FirstOrDefault();
            }
        }

        protected virtual Court FirstJuvenileCourt
        {
            get
            {
                // Reads the JUVENILE_COURT_TYPE_KEY constant directly rather than the
                // JuvenileCourtTypeKey property.
                var courts = Court.Lookup(JUVENILE_COURT_TYPE_KEY);
                return courts.FirstOrDefault();
            }
        }

        /// <summary>
        /// Age limit used by IsJuvenile; a subclass may override it.
        /// </summary>
        protected virtual int JuvenileYears
        {
            get { return 18; }
        }

        /// <summary>
        /// True only when the all-district checkbox both exists and is visible; the result is
        /// cached.
        /// </summary>
        protected bool HasDistrictCheckBox
        {
            get { return ModuleCache.GetValue(HAS_DISTRICT_CHECK_BOX, GetHasDistrictCheckBox); }
        }

        private bool CanScanUpdateTicket
        {
            // Scanned data may update the ticket only while the defendant's last name is unlocked
            // and nothing has been printed.
            get
            {
                return !IncidentInputs.Defendant.Name.Last.IsLocked && !HasPrinted;
            }
        }

        protected virtual IEnumerable<IInputInfo> SpeedingInputs
        {
            // Filters the speeding input group to the inputs that exist in the current layout.
            get { return IncidentInputs.Speeding.Where(x => x.Exists); }
        }

        protected virtual IComparer<IDecodedObject> DecodedObjectPrioritizer
        {
            get { return _DecodedObjectPrioritizer; }
        }

        protected bool HasSpeedingViolation
        {
            // A null IsSpeeding counts as not speeding; AnyViolationIsSpeeding uses the same test.
            get { return Violations.Any(x => x.Ordinance.IsSpeeding ?? false); }
        }

        protected bool HasParkingViolation
        {
            get { return Violations.Any(x => x.Ordinance.IsParking ?? false); }
        }

        protected bool HasDistrictViolation
        {
            // Unlike IsOrdinanceDistrict, this compares keys case-sensitively and reads CourtType
            // without a null check.
            get { return Violations.Any(x => x.Ordinance.CourtType.Key.Equals(DistrictCourtTypeKey)); }
        }

        protected bool HasMunicipalViolation
        {
            get { return Violations.Any(x => x.Ordinance.CourtType.Key.Equals(MunicipalCourtTypeKey)); }
        }

        public new TicketConfigSettings ConfigSettings
        {
            // The cast expects base.ConfigSettings to hold the TicketConfigSettings made by
            // GetConfigSettings.
            get { return (TicketConfigSettings) base.ConfigSettings; }
        }

        public virtual IEnumerable<Ordinance> OrdinanceList
        {
            get { return ModuleCache.GetValue(VALID_ORDINANCES, GetValidOrdinances); }
        }

        /// <summary>
        /// Loads all of the input info's in the module based upon the specified violation data snapshot.
        /// </summary>
        /// <param name="violationDataSnapshot">The violation data snapshot to copy the input info values from.</param>
        public void LoadViolationDataSnapshot(ViolationDataSnapshot violationDataSnapshot)
        {
            // If we just allowed the normal input -> to type mappings to happen, we would
            // end up messing up the user's entry into the database.  We would cause it to
            // change the inputs to be those of the ordinance that is currently selected.
            // This means that if the user changes more than the Ordinance said we would get
            // even worse in the local database as well as causing confusion and unhappy
            // customers.
            IEnumerable<ExternalDataTemplateItem> createTicketLookupDataTemplate = CreateTicketLookupDataTemplate();
            // Each input is unlocked only long enough to write the snapshot value, looked up by
            // the template item's Name, and is then set back to its own lock state. Inputs locked
            // before the load stay locked afterwards.
            foreach (ExternalDataTemplateItem createTicketLookupDataTemplateItem in createTicketLookupDataTemplate)
            {
                IInputInfo inputObject = createTicketLookupDataTemplateItem.GetInputInfo();
                bool originalLockState = inputObject.IsLocked;
                inputObject.IsLocked = false;
                createTicketLookupDataTemplateItem.Value = violationDataSnapshot[createTicketLookupDataTemplateItem.Name];
                inputObject.IsLocked = originalLockState;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether or not the inputs represent a district ticket.
        /// </summary>
        public virtual bool IsDistrict
        {
            // Reflects the all-district checkbox value, not the court types of the added
            // violations.
            get { return IncidentInputs.Violation.IsAllDistrict.Value; }
        }


        /// <summary>
        /// Gets a value that indicates whether or not the ordinance belongs to a district court.
        /// </summary>
        public bool IsOrdinanceDistrict(Ordinance ordinance)
        {
            // A null CourtType gives false; the key comparison ignores case.
            return (ordinance.CourtType != null && ordinance.CourtType.Key.Equals(DistrictCourtTypeKey, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Add the <see cref="ViolationDataSnapshot"/> to the list.
        /// </summary>
        public bool AddViolation()
        {
            bool returnValue;
            try
            {
                // The inputs that are mapped to the Ordinance need to be created prior to them being used
                // The framework is not able to resolve a violation id list for create ticket, so a local
                // ordinance variable is created

                int ordinanceId = ViolationList.GetOrdinanceIdFromCommonList();                

                // The violation is built from the current inputs and the ordinance id taken from
                // the common list. A rejected add clears the common list selection so the same
                // entry is not offered again.
                returnValue = AddViolation(CreateViolationFromInputs(ordinanceId, CreateTicketLookupDataTemplate()));

                if (!returnValue)
                {
                    IncidentInputs.Violation.CommonList.Reset();
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
                // Any exception is passed to ExceptionHandler and the add counts as failed, so
                // callers only see the false return.
                ExceptionHandler.Handle(ex);
            }
            return returnValue;
        }

        public void DeleteViolation()
        {
            try
            {
                ViolationList listToDeleteFrom;
                // if we're printing something, the list is often different.
                if (CurrentPage != PrintPage)
                {
                    listToDeleteFrom = ViolationList;
                }
                else
                {
                    listToDeleteFrom = PrintList ?? ViolationList;
                }

                DeleteSelectedIfAny(listToDeleteFrom);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private bool GetHasDistrictCheckBox()
        {
            return IncidentInputs.Violation.IsAllDistrict.Exists && IncidentInputs.Violation.IsAllDistrict.IsVisible;
        }

        private LookupObjectCollection<Ordinance, KeyValuePair<string, string>> GetCommonOrdinances()
        {
            // A null CommonListValue becomes 0 and is excluded. A value of 3, for example, is
            // included if OrdinanceSelector also accepts the ordinance.
            Func<Ordinance, bool> commonOrdinancesPartInColumnCriteria = (Ordinance x) => x.CommonListValue.GetValueOrDefault() > 0;
            // The criteria are combined with OrdinanceSelector, sorted with
            // CommonOrdinancesComparer, and projected to (id as string, description) pairs for the
            // common list.
            return new LookupObjectCollection<Ordinance, KeyValuePair<string, string>>(commonOrdinancesPartInColumnCriteria.And(OrdinanceSelector), CommonOrdinancesComparer.Default, (Ordinance x) => new KeyValuePair<string, string>(x.OrdinanceId.ToString(), GetCommonOrdinanceDescription(x)));
        }

        private LookupObjectCollection<Ordinance> GetValidOrdinancesLookupObjectCollection()
        {
            // The as cast cannot yield null here, because GetValidOrdinances always constructs a
            // LookupObjectCollection<Ordinance>.
            return GetValidOrdinances() as LookupObjectCollection<Ordinance>;
        }

        /// <summary>
        /// Gets the ordinances that are valid for this module.
        /// </summary>
        private IEnumerable<Ordinance> GetValidOrdinances()
        {
            // The lambda reads OrdinanceSelector on every evaluation rather than capturing the
            // predicate once at construction.
            return new LookupObjectCollection<Ordinance>(x => OrdinanceSelector(x));
        }

        private IEnumerable<Ordinance> GetDistrictOrdinances()
        {
            // Only active ordinances whose court type key matches the district key, ignoring case.
            // OrdinanceSelector is not applied here.
            return new LookupObjectCollection<Ordinance>(x => x.Active == true && x.CourtType.Key.Equals(DistrictCourtTypeKey, StringComparison.CurrentCultureIgnoreCase), CommonOrdinancesComparer.Default);
        }

        private IEnumerable<Ordinance> GetNonDistrictOrdinances()
        {
            // The complement of the district list among active ordinances, with the same ordering
            // and without OrdinanceSelector.
            return new LookupObjectCollection<Ordinance>(x => x.Active == true && !x.CourtType.Key.Equals(DistrictCourtTypeKey, StringComparison.CurrentCultureIgnoreCase), CommonOrdinancesComparer.Default);
        }

        protected override ConfigSettings GetConfigSettings()
        {
            return new TicketConfigSettings();
        }

        /// <summary>
        /// Overridable text shown for an ordinance in the common list.
        /// </summary>
        protected virtual string GetCommonOrdinanceDescription(Ordinance ordinance)
        {
            return ordinance.Description;
        }

        protected override System.Windows.Forms.Control GetComplexControl(InputElement inputElement)
        {
            // Both "ViolationList" and "PrintViolations" produce a ViolationList control; any
            // other control text throws NotSupportedException.
            switch (inputElement.ControlText)
            {
                case "ViolationList":
                    return new ViolationList(this, inputElement);

                case "PrintViolations":
                    return new ViolationList(this, inputElement);

                case "Signature":
                    return new Signature(inputElement);
                    
                default:
                    throw new NotSupportedException();
            }
        }

        protected DateTime GetIncidentDate()
        {
            // With no incident date entered, the current device time stands in, so age checks
            // still have a reference date.
            return IncidentInputs.IncidentDateTime.Value ?? DeviceHelper.GetCurrentDateTimeSilent();
        }

        protected virtual bool IsJuvenile()
        {
            DateTime? dateOfBirth = IncidentInputs.Defendant.DateOfBirth.Value;
            // The defendant is juvenile when the 18th birthday falls after the incident date. Born
            // 17 years before the incident, the birthday is a year later, so true; on the exact
            // birthday CompareTo returns 0, so false. A null birth date gives false.
            return dateOfBirth != null && dateOfBirth.Value.AddYears(JuvenileYears).CompareTo(GetIncidentDate()) > 0;
        }

        private bool AnyViolationIsSpeeding()
        {
            return Violations.Any(x => x.Ordinance.IsSpeeding ?? false);
        }


        protected override void OnLocationAcquired(ICoordinates coordinates)
        {
            // Stores the acquired position on the module.
            Latitude = coordinates.Latitude;
            Longitude = coordinates.Longitude;
        }

        protected void LoadIncident(Incident incident)
        {
            try
            {
                // Make sure the vehicle template exists before the inputs are loaded.
                if (incident.Vehicle == null)
                {
                    // The vehicle template must exist before LoadInputsFromObject runs, so vehicle
                    // inputs have an object to read from.
                    incident.Vehicle = Vehicle.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                }

                // Racial profile and its search entries are prepared only when the customer
                // configuration includes that template part.
                if (Configuration.Current.Customer.Ticket.Objects.TemplateParts.IncidentRacialProfile)
                {
                    if (incident.RacialProfile == null)
                    {
                        incident.RacialProfile = RacialProfile.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                    }

                    MakeSearchesReadyForLoad(incident);
                }
                
                LoadInputsFromObject(incident);
                // A recorded charged or legal weight marks the vehicle as overweight.
                if (incident.Vehicle != null && (incident.Vehicle.ChargedWeight.HasValue || incident.Vehicle.LegalWeight.HasValue))
                {
                    IncidentInputs.Vehicle.IsOverweight.Value = true;
                }

                // Load the speeding stuff.
                Ticket speedingTicket = incident.Tickets.FirstOrDefault(x => x.Ordinance.IsSpeeding == true);
                // Only the first speeding ticket is used. It is wrapped in an empty incident
                // template so the speeding inputs load from that ticket alone.
                if (speedingTicket != null)
                {
                    IncidentInputs.Speeding.IsSpeeding.Value = true;
                    var incidentTemplate = Incident.GetTemplate(TemplateParts.None);
                    incidentTemplate.Tickets.Add(speedingTicket);
                    IncidentInputs.Speeding.LoadFrom(incidentTemplate);
                    incident.Adopt(speedingTicket);
                }

                // For a juvenile, differing defendant and parent addresses force the same-address
                // box off.
                if (IsJuvenile())
                {
                    if (IncidentInputs.Defendant.Address.Value != IncidentInputs.Defendant.Parent.Address.Value)
                    {
                        // Uncheck the box indicating the parent's address is the same as the defendant's, regardless of previous control state.
                        IncidentInputs.Defendant.Parent.Address.IsSame.Value = false;
                    }
                }

                //// Location.
                IncidentInputs.AtOrNear.LoadFrom(incident);

                // Auto-disable vehicle involved if no vehicle.
                if (string.IsNullOrEmpty(IncidentInputs.Vehicle.Make.Value))
                {
                    // An empty vehicle make is treated as no vehicle involved.
                    IncidentInputs.Vehicle.IsInvolved.Value = false;
                }

                // If the owner's name differs from the defendant's, the owner is not the defendant.
                if (IncidentInputs.Vehicle.Owner.Name.FullName != IncidentInputs.Defendant.Name.FullName)
                {
                    IncidentInputs.Vehicle.Owner.IsDefendant.Value = false;
                }

                // if we have a photo button, we need to disable the button.
                if (IncidentInputs.PhotoButton.Exists)
                {
                    // Once an incident is loaded, the photo button is made read-only.
                    IncidentInputs.PhotoButton.IsEditable = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        
        protected void MakeSearchesReadyForLoad(Incident incident)
        {
            // For each configured search type not already in SearchesDictionary, a blank
            // RacialProfileSearch with that type is added. When SearchesDictionary is null, no
            // searches are added.
            foreach (var searchType in Parameter.Lookup("SearchTypes"))
            {
                // Make sure the racial profile doesn't already have an instance of it.
                if (incident.RacialProfile.SearchesDictionary != null && !incident.RacialProfile.SearchesDictionary.ContainsKey(searchType))
                {
                    // Add a new blank one.
                    incident.RacialProfile.Searches.Add(new RacialProfileSearch());

                    // Set the search type.
                    incident.RacialProfile.Searches.Last().SearchType = searchType;
                }
            }
        }

        protected virtual bool AnyViolationIsInsurance()
        {
            // The base module reports no insurance violation; subclasses may override this.
            return false;
        }
    }
}
