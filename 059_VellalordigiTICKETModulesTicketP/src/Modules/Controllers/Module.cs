/*
 * Abstract controller for the incident entry screen that sits on top of the shared ticket module.
 * It reads its configuration from ParameterCache by category and key, and its courts from
 * CourtCache. It works out fines from speeding or overweight lookup charts, a bond schedule or the
 * base rules, and then applies a seat-belt deduction. It also decides each ticket's must-appear
 * category and reacts to UI triggers, validators, default values and possible values that arrive
 * as method-name strings. Two dirty flags carry state between calls: triggers set them,
 * UpdateDataObject clears them, and TryGetCourt and TryGetCourtDate reuse a ticket's stored court
 * and date only while they are clear. Subclasses supply the moving-violation test, the chart
 * column value and the chart keys they require.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.CustomLookups;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Modules;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Ticket.Pellavel.Modules.Controllers
{
    using Incident = Vellalor.digiTICKET.Data.DataFramework.Incident;
    using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

    /// <summary>
    ///   The <see cref="Module" /> class is used as the controller for an incident's UI. The tasks that are commonly
    ///   completed in a UI such as adding a violation or printing tickets.
    /// </summary>
    public abstract class Module
        : TicketModule
    {
        /// <summary>
        /// Message formats for the three speed validators. The placeholder receives the ControlText
        /// of the speed input that failed.
        /// </summary>
        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE
            = "Please enter a valid value in the '{0}' Speed field.";

        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO
            = "Please enter a valid value greater than 0 in the '{0}' Speed field.";

        private const string VALIDATE_EMAIL_ADDRESS_REG_EX_STRING
            = @"^$|^[a-zA-Z0-9._%+-]+\@[a-zA-Z0-9.-]+\.[a-zA-Z0-9.-]{2,10}$";

        /// <summary>
        /// GetTableCellValue fills the first placeholder with the speed difference and the second
        /// with the column value it was given.
        /// </summary>
        private const string SPEEDING_CHART_NO_VALUE_MESSAGE
            = "The fine for a speeding difference of {0} can not be found. Please update speeding chart {1}.";

        /// <summary>
        /// Category and key pairs passed to ParameterCache.Default.Lookup. An ordinance's
        /// Category2, Category3, Category4 and Category8 values are compared against parameters
        /// from the OrdinanceCategories2, 3, 4 and 8 categories, and a ticket's Category2 against
        /// TicketCategories2.
        /// </summary>
        public const string ORDINANCE_MOVING_VIOLATION_CATEGORY       = "OrdinanceCategories1";
        public const string ORDINANCE_IS_MOVING_VIOLATION_KEY         = "ISMOVING";
        public const string ORDINANCE_IS_NOT_MOVING_VIOLATION_KEY     = "ISNOTMOVING";
        public const string ORDINANCE_MUST_APPEAR_CATEGORY            = "OrdinanceCategories2";
        public const string ORDINANCE_MUST_APPEAR_KEY                 = "MUSTAPPEAR";
        public const string ORDINANCE_NOT_MUST_APPEAR_KEY             = "NOTMUSTAPPEAR";
        public const string ORDINANCE_OVERWEIGHT_CATEGORY             = "OrdinanceCategories3";
        public const string ORDINANCE_IS_OVERWEIGHT_KEY               = "ISOVERWEIGHT";
        public const string ORDINANCE_IS_NOT_OVERWEIGHT_KEY           = "ISNOTOVERWEIGHT";
        public const string ORDINANCE_CUSTOM_LOOKUP_CHART_CATEGORY    = "OrdinanceCategories4";
        /// <summary>
        /// The "NA" key marks the no-chart entry. It is looked up in both the custom lookup chart
        /// category and the bond schedule category.
        /// </summary>
        public const string ORDINANCE_CUSTOM_LOOKUP_NO_CHART_KEY      = "NA";
        public const string ORDINANCE_BOND_SCHEDULE_CATEGORY          = "OrdinanceCategories8";
        public const string TICKET_SPEED_ZONE_CATEGORY                = "TicketCategories1";
        public const string TICKET_SPEED_ZONE_OTHER_KEY               = "OTHERZONE";
        public const string TICKET_MUST_APPEAR_CATEGORY               = "TicketCategories2";
        public const string TICKET_MUST_APPEAR_KEY                    = "MUSTAPPEAR";
        public const string TICKET_NOT_MUST_APPEAR_KEY                = "NOTMUSTAPPEAR";
        /// <summary>
        /// Incident-level must-appear keys, used only by the IncidentMustAppearParameter and
        /// IncidentNotMustAppearParameter properties.
        /// </summary>
        private const string INCIDENT_MUST_APPEAR_CATEGORY = "IncidentCategories2";
        private const string INCIDENT_MUST_APPEAR_PARAMETER_KEY = "MUSTAPPEAR";
        private const string INCIDENT_NOT_MUST_APPEAR_PARAMETER_KEY = "NOTMUSTAPPEAR";
        public const string FINE_ADJUSTMENT_CATEGORY                  = "FineAdjustment";
        public const string FINE_ADJUSTMENT_SEAT_BELT_KEY             = "SEATBELT";
        public const string SPEED_FINE_INCREMENT_AMOUNT_CATEGORY      = "SpeedFineIncrementAmount";
        public const string SPEED_MAX_OVER_CATEGORY                   = "SpeedMaxOver";
        public const string OVERWEIGHT_MAX_OVER_CATEGORY              = "OverWeightMaxOver";
        public const string OVERWEIGHT_MIN_OVER_CATEGORY              = "OverweightMinOver";
        public const string OVERWEIGHT_MIN_MAX_KEY                    = "OVERWEIGHT";
        public const string CUSTOM_LOOKUP_CATEGORY                    = "CustomLookupTypes";
        /// <summary>
        /// Entries in this category are keyed by a court's ExternalId, and their Text holds how
        /// many court dates the dropdown lists for that court.
        /// </summary>
        public const string COURT_DATE_DROP_DOWN_DISPLAY_COUNT_CATEGORY = "CourtDateDropDownLogic";

        /// <summary>
        /// Captured from the module manager in OnApplyDefaultValues so that DefaultAtOrNearType can
        /// return the reissue type. Nothing in this class clears the field afterwards, so it stays
        /// in effect for later default lookups on this instance.
        /// </summary>
        private IParameter _ReissueAtOrNearType;
        /// <summary>
        /// Read by PreviousSpeedDetermination and PreviousSpeedZone, which expose only the Key and
        /// only when the previous incident has tickets.
        /// </summary>
        private IParameter _PreviousSpeedDetermination;
        private IParameter _PreviousSpeedZone;
        /// <summary>
        /// Last must-appear decision made by TriggerUpdateOrdinanceMustAppear, which mirrors it
        /// into the IsMustAppear input as "True" or "False".
        /// </summary>
        protected bool _IsMustAppear;
        /// <summary>
        /// Holds the list most recently built by PossibleCourtDates.
        /// </summary>
        private List<DateTime> _PossibleCourtDates;
        /// <summary>
        /// Once set to false, later chart clamping in GetTableCellValue stays silent for the
        /// lifetime of this instance, so the warning appears at most once.
        /// </summary>
        private bool _ShouldMessageDisplay = true;
        /// <summary>
        /// Both flags start true, so a new incident resolves its court and court date from its
        /// inputs. Triggers set them back to true, and UpdateDataObject clears them after a save.
        /// </summary>
        protected bool _CourtDateIsDirty = true;
        private   bool _CourtIsDirty     = true;


        protected Module(PellavelTicketModuleManager module)
            : base(module)
        {
        }

        #region Properties

        #region Child Collections

        /// <summary>
        /// The IncidentInputs property casts the base collection to this concrete type, so this
        /// override must keep returning that type or every IncidentInputs access throws
        /// InvalidCastException.
        /// </summary>
        protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            return new IncidentInputCollectionWy(controller);
        }

        /// <summary>
        /// Gives the violations controller a reference to this module together with the input
        /// element and the ordering comparer.
        /// </summary>
        public override IViolationsController CreateViolationsController(
            IInputElement inputElement,
            IComparer<Violation> comparer)
        {
            return new PellavelViolationsController(this, inputElement, comparer);
        }

        #endregion

        #region Convenient Accessors

        /// <summary>
        /// Hides the base property with a typed view. The cast holds only because
        /// CreateIncidentInputCollection builds this type.
        /// </summary>
        public new IncidentInputCollectionWy IncidentInputs
        {
            get
            {
                return (IncidentInputCollectionWy) base.IncidentInputs;
            }
        }

        /// <summary>
        /// Typed view of the base module manager, used for the at-or-near type settings and the
        /// reissue type.
        /// </summary>
        public new PellavelTicketModuleManager ModuleManager
        {
            get
            {
                return (PellavelTicketModuleManager) base.ModuleManager;
            }
        }

        #endregion

        #region Ordinances

        #region Ordinance Moving

        /// <summary>
        /// None of these parameter properties caches its result. Each read performs a fresh
        /// ParameterCache lookup, and a subclass can override any of them to point at other keys.
        /// </summary>
        protected virtual IParameter OrdinanceIsMovingParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_MOVING_VIOLATION_CATEGORY, ORDINANCE_IS_MOVING_VIOLATION_KEY);
            }
        }

        protected virtual IParameter OrdinanceIsNotMovingParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_MOVING_VIOLATION_CATEGORY, ORDINANCE_IS_NOT_MOVING_VIOLATION_KEY);
            }
        }

        #endregion

        #region Ordinance Must Appear

        protected virtual IParameter OrdinanceMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_MUST_APPEAR_CATEGORY, ORDINANCE_MUST_APPEAR_KEY);
            }
        }

        protected virtual IParameter OrdinanceNotMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_MUST_APPEAR_CATEGORY, ORDINANCE_NOT_MUST_APPEAR_KEY);
            }
        }

        #endregion

        #region Ordinance Overweight

        protected virtual IParameter OrdinanceIsOverweightParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_OVERWEIGHT_CATEGORY, ORDINANCE_IS_OVERWEIGHT_KEY);
            }
        }

        protected virtual IParameter OrdinanceIsNotOverweightParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_OVERWEIGHT_CATEGORY, ORDINANCE_IS_NOT_OVERWEIGHT_KEY);
            }
        }

        #endregion

        #region Ordinance Custom Lookup Table Chart

        protected virtual IEnumerable<IParameter> OrdinanceCustomLookupChartParameters
        {
            get
            {
                // Removes the "NA" no-chart entry, so GetChartByKey can never resolve to it. A key
                // that matches nothing that remains makes First throw.
                var collection = ParameterCache.Default.Lookup(ORDINANCE_CUSTOM_LOOKUP_CHART_CATEGORY);
                return collection.Where(x => !x.Equals(OrdinanceNoSpeedingChartParameter));
            }
        }

        /// <summary>
        /// Gets the no chart parameter.
        /// </summary>
        /// <value>The no chart parameter.</value>
        protected virtual IParameter OrdinanceNoSpeedingChartParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_CUSTOM_LOOKUP_CHART_CATEGORY, ORDINANCE_CUSTOM_LOOKUP_NO_CHART_KEY);
            }
        }

        #endregion

        #region Ordinance Bond Schedule

        /// <summary>
        /// Unlike the chart list, this list keeps the "NA" entry. GetFine therefore compares
        /// Category8 with OrdinanceBondScheduleNaParameter before it calls GetFineFromBondSchedule.
        /// </summary>
        protected virtual IEnumerable<IParameter> OrdinanceBondScheduleParameters
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_BOND_SCHEDULE_CATEGORY);
            }
        }

        protected virtual IParameter OrdinanceBondScheduleNaParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(ORDINANCE_BOND_SCHEDULE_CATEGORY, ORDINANCE_CUSTOM_LOOKUP_NO_CHART_KEY);
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance has must appear court ticket.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has must appear court ticket; otherwise, <c>false</c>.
        /// </value>
        protected bool HasMustAppearCourtTicket
        {
            get
            {
                // Needs at least one violation in the controller. It then checks the incident's
                // stored Tickets, not the violations, for a ticket whose Category2 equals the
                // ticket must-appear parameter.
                return Violations.Any() && DataObject.Tickets.Any(v => v.Category2 != null && v.Category2.Equals(TicketMustAppearParameter));
            }
        }

        #endregion

        #region IncidentCategories

        protected virtual IParameter IncidentMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(INCIDENT_MUST_APPEAR_CATEGORY, INCIDENT_MUST_APPEAR_PARAMETER_KEY);
            }
        }

        protected virtual IParameter IncidentNotMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(INCIDENT_MUST_APPEAR_CATEGORY,
                    INCIDENT_NOT_MUST_APPEAR_PARAMETER_KEY);
            }
        }

        #endregion

        #region Ticket Speed Zone

        /// <summary>
        /// GetSpeedZoneParameter matches the SpeedZone input value against these keys, and
        /// TriggerSetPostedSpeed copies the matching zone's Description into the posted speed.
        /// </summary>
        protected virtual IEnumerable<IParameter> TicketSpeedZoneParameters
        {
            get
            {
                return ParameterCache.Default.Lookup(TICKET_SPEED_ZONE_CATEGORY);
            }
        }

        /// <summary>
        /// This zone is the only entry in the default GetEditableSpeedZones, so posted speed stays
        /// editable only when it is chosen.
        /// </summary>
        protected virtual IParameter TicketSpeedZoneOtherParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(TICKET_SPEED_ZONE_CATEGORY, TICKET_SPEED_ZONE_OTHER_KEY);
            }
        }

        #endregion

        #region TicketCategories

        protected virtual IParameter TicketMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(TICKET_MUST_APPEAR_CATEGORY, TICKET_MUST_APPEAR_KEY);
            }
        }

        protected virtual IParameter TicketNotMustAppearParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(TICKET_MUST_APPEAR_CATEGORY, TICKET_NOT_MUST_APPEAR_KEY);
            }
        }

        #endregion

        #region FineAdjustment Category

        /// <summary>
        /// FineAdjustmentSeatBeltValue parses this parameter's Text as a decimal.
        /// </summary>
        protected virtual IParameter FineAdjustmentSeatBeltParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(FINE_ADJUSTMENT_CATEGORY, FINE_ADJUSTMENT_SEAT_BELT_KEY);
            }
        }

        #endregion

        #region OverweightMaxOver Category

        /// <summary>
        /// Gets a collection of the <see cref="IParameter" /> objects the Overweight Allowance.
        /// </summary>
        /// <value>The overweight maximum over allowance value.</value>
        protected virtual IParameter MaximumOverweightAllowance
        {
            get
            {
                // MaximumOverweightAllowanceValue parses this parameter's Description as an
                // integer.
                return ParameterCache.Default.Lookup(OVERWEIGHT_MAX_OVER_CATEGORY, OVERWEIGHT_MIN_MAX_KEY);
            }
        }

        #endregion

        #region Minimum Overweight

        /// <summary>
        /// Gets the minimum overweight allowance.
        /// </summary>
        /// <value>The minimum overweight allowance.</value>
        protected virtual IParameter MinimumOverweightAllowance
        {
            get
            {
                return ParameterCache.Default.Lookup(OVERWEIGHT_MIN_OVER_CATEGORY, OVERWEIGHT_MIN_MAX_KEY);
            }
        }

        #endregion

        #region SpeedingMaxOver

        /// <summary>
        ///   Gets a collection containing a collection of the <see cref="IParameter" /> object for Speed diferences.
        /// </summary>
        /// <value>>The max Speeding over.</value>
        protected virtual IEnumerable<IParameter> MaximumSpeedingAllowances
        {
            get
            {
                // Entries are keyed by speeding chart key, and the Description of each holds that
                // chart's maximum allowance as an integer.
                return ParameterCache.Default.Lookup(SPEED_MAX_OVER_CATEGORY);
            }
        }
        #endregion

        #region Courts

        #region Court Date Dropdown

        /// <summary>
        /// Gets the court dates displays count parameters.
        /// </summary>
        /// <value>The court dates displays count parameters.</value>
        protected virtual IEnumerable<IParameter> CourtDatesDisplayCountParameters
        {
            // GetCourtDateDropDownDisplayCountByExternalId searches these entries by court
            // ExternalId.
            get { return ParameterCache.Default.Lookup(COURT_DATE_DROP_DOWN_DISPLAY_COUNT_CATEGORY); }
        }

        #endregion

        #region Court Type

        #region Common

        #region Court Types

        protected virtual IParameter CircuitCourtTypeParameter
        {
            get
            {
                // Both court type parameters use fixed category and key strings. The court
                // properties below match court type ids against these parameters.
                return ParameterCache.Default.Lookup("CourtTypes", "CIRCUIT");
            }
        }

        protected virtual IParameter MunicipalCourtTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup("CourtTypes", "MUNICIPAL");
            }
        }

        #endregion

        #endregion

        #region Circuit

        protected virtual ICourt CircuitCourt
        {
            get
            {
                // Returns the first cached court whose type id equals the circuit type, or null
                // when there is none.
                return CourtCache.Default
                                 .FirstOrDefault(x => x.CourtTypeParameterId == CircuitCourtTypeParameter.ParameterId);
            }
        }

        #endregion

        #region Municipal

        protected virtual ICourt MunicipalCourt
        {
            get
            {
                return CourtCache.Default
                                 .FirstOrDefault(x => x.CourtTypeParameterId == MunicipalCourtTypeParameter.ParameterId);
            }
        }

        #endregion

        protected virtual ICourt SelectedCourt
        {
            get
            {
                // Uses the court for the type chosen in the CourtType input when one is set, and
                // otherwise DefaultCourt, which throws when the court cache is empty.
                return IncidentInputs.CourtType.Value != null
                    ? GetCourtFromType(IncidentInputs.CourtType.Value)
                    : DefaultCourt;
            }
        }

        protected virtual Dictionary<string, ICourt> AssociatedOrdinanceTypesToCourts
        {
            get
            {
                // Returns a new empty dictionary on each read. Unless a subclass overrides it,
                // both GetCourtFromOrdinanceType overloads throw InvalidOperationException from
                // First.
                return new Dictionary<string, ICourt>();
            }
        }

        protected virtual ICourt GetCourtFromType(IParameter courtType)
        {
            // First throws InvalidOperationException when the cache holds no court of the given
            // type.
            return CourtCache.Default.Lookup(courtType)
                                     .First();
        }

        protected virtual ICourt GetCourtFromOrdinanceType(IParameter ordinanceType)
        {
            // Keys are compared without regard to case, so "Circuit" and "CIRCUIT" select the same
            // court.
            return AssociatedOrdinanceTypesToCourts.First(x => x.Key.Equals(ordinanceType.Key, StringComparison.OrdinalIgnoreCase))
                                                   .Value;
        }

        protected virtual ICourt GetCourtFromOrdinanceType(string ordinanceTypeKey)
        {
            return AssociatedOrdinanceTypesToCourts.First(x => x.Key.Equals(ordinanceTypeKey, StringComparison.OrdinalIgnoreCase))
                                                   .Value;
        }

        protected override bool IsOrdinanceValid(IOrdinance value)
        {
            // An ordinance is accepted only when its court type equals the selected court's type.
            // When no court can be selected, every ordinance is rejected.
            if (SelectedCourt != null)
            {
                return value.CourtType.Equals(SelectedCourt.CourtType);
            }
            else
            {
                return false;
            }
        }

        protected virtual int GetCourtDateDropDownDisplayCountByExternalId(string courtExternalId)
        {
           // Matches the court ExternalId exactly and with case, then parses the entry's Text. For
           // example, Text "5" yields 5. A missing entry throws from First, and non-numeric Text
           // throws InvalidOperationException.
           var textParameter = CourtDatesDisplayCountParameters.First(x => x.Key.Equals(courtExternalId))
                                                                   .Text;

            int value;

            if (!int.TryParse(textParameter, out value))
            {
                throw new InvalidOperationException("Error: Could not convert display count text value to integer");
            }

            return value;
        }

        public override bool TryGetCourt([CanBeNull] Violation value, out ICourt result)
        {
            // Returns false for a null violation, and also when the ticket's court cannot be
            // reused and the violation has no ordinance.
            result = null;

            if (value != null)
            {
                var ticket = value.Ticket;

                // A saved ticket with a positive CourtId keeps its stored court until the
                // SetCourtDirty trigger marks the court dirty again.
                if (ticket != null && ticket.CourtId > 0 && !_CourtIsDirty)
                {
                    result = ticket.Court;
                }
                else if (value.Ordinance != null)
                {
                    var courts = CourtCache.Default.Lookup(value.Ordinance.CourtType);

                    // An ordinance whose court type has no cached court is treated as an error,
                    // not as a false result.
                    if (courts.Count == 0)
                    {
                        throw new InvalidOperationException(string.Format("Unable to locate matching court for court type '{0}'", value.Ordinance.CourtType.Key));
                    }

                    // The base class chooses among the candidate courts of the ordinance's court
                    // type.
                    result = GetMatchingCourt(value, courts);
                }
            }

            return result != null;
        }

        protected override bool TryGetCourtDate(Violation value, ICourt court, out DateTime result)
        {
            var found = false;
            // Warnings never receive a court date, and a null IsWarning counts as not a warning.
            // The order of sources is the stored ticket date, then the visible dropdown, then the
            // visible date box, then the court's next available date after the incident date.
            result = default(DateTime);

            if (value != null && court != null && !value.IsWarning.GetValueOrDefault())
            {
                var ticket = value.Ticket;

                // A stored date is reused only while the date is not dirty. After
                // SetCourtDateDirty fires, the date comes from the inputs again.
                if (ticket != null && ticket.CourtDate.HasValue && !_CourtDateIsDirty)
                {
                    result = ticket.CourtDate.Value;
                    found = true;
                }
                else if (IncidentInputs.Violation.CourtDateDropDown.IsActuallyVisible())
                {
                    found = IncidentInputs.Violation.CourtDateDropDown.TryGetValue(null, out result);
                }
                else if (IncidentInputs.CourtDate.IsActuallyVisible())
                {
                    found = IncidentInputs.CourtDate.TryGetValue(null, out result);
                }
                else
                {
                    DateTime incidentDate;
                    if (IncidentInputs.IncidentDateTime.TryGetValue(null, out incidentDate))
                    {
                        // This fallback runs only when neither date input is visible. It needs a
                        // parseable incident date and returns false when the court reports no
                        // upcoming date.
                        var nextCourtDate = court.GetNextAvailableCourtDate(incidentDate);

                        if (nextCourtDate.HasValue)
                        {
                            result = nextCourtDate.Value;
                            found = true;
                        }
                    }
                }
            }

            return found;
        }

        #endregion

        #region Speeding

        #region FineIncrementAmount

        /// <summary>
        /// Gets a collection of <see cref="IParameter"/> objects representing custom amounts to add to the Speeding Fine
        /// per mph over the custom Lookup table Speedings Chart selected.
        /// </summary>
        /// <value>
        ///   The speeding fine increment amount collection.
        /// </value>
        [CanBeNull]
        protected virtual IEnumerable<IParameter> SpeedingFineIncrementAmountCollection
        {
            get
            {
                return ParameterCache.Default.Lookup(SPEED_FINE_INCREMENT_AMOUNT_CATEGORY);
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Data Object

        protected override void Open(Incident value, bool isNew)
        {
            // For an existing incident in single at-or-near type mode, the stored type is copied
            // into the input before base.Open runs. New incidents get their type from
            // NewDataObject instead.
            if (!isNew && !ModuleManager.UseMultipleAtOrNearTypes)
            {
                IncidentInputs.AtOrNear.AtOrNearType = value.AtOrNear.Type;
            }

            base.Open(value, isNew);
        }

        protected override void OnApplyDefaultValues()
        {
            // The reissue type is captured before base.OnApplyDefaultValues, so any call to
            // GetDefaultValue("DefaultAtOrNearType") during that step sees it. The manager's copy
            // is cleared afterwards, so it is consumed only once.
            if (ModuleManager.UseMultipleAtOrNearTypes)
            {
                _ReissueAtOrNearType = ModuleManager.ReissueAtOrNearType;
            }

            base.OnApplyDefaultValues();

            if (ModuleManager.UseMultipleAtOrNearTypes)
            {
                ModuleManager.ClearReissueAtOrNearType();
            }
        }

        protected override Incident NewDataObject
        {
            get
            {
                // An incident cannot be created without a signed-in officer, because the officer
                // supplies the ModifiedBy, Officer and Group values.
                if (CurrentOfficer == null)
                {
                    throw new InvalidOperationException("Officer not set");
                }

                var incident = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                // The "N" format gives 32 hexadecimal digits with no hyphens.
                incident.IncidentKey = Guid.NewGuid().ToString("N");
                incident.Officer = CurrentOfficer;
                incident.ModifiedBy = CurrentOfficer.UserId;
                // DateTime.Now records the device's local time.
                incident.CreateDate = DateTime.Now;
                // Throws InvalidCastException when Application is not an AppBase.
                incident.Device = (IDevice)((AppBase)Application).CurrentDevice;
                incident.Group = CurrentOfficer.PrimaryGroup;

                if (!ModuleManager.UseMultipleAtOrNearTypes)
                {
                    // In single at-or-near type mode, the input and the new incident both start
                    // with the "ADD" at-or-near type parameter.
                    IncidentInputs.AtOrNear.AtOrNearType = DefaultAtOrNearTypeParameter;
                    incident.AtOrNear.Type = DefaultAtOrNearTypeParameter;
                }

                return incident;
            }
        }

        protected override void UpdateDataObject(Incident dataObject)
        {
            // The flags are cleared after the base has written the inputs into the incident. From
            // then on, TryGetCourt and TryGetCourtDate reuse the saved ticket values until a
            // trigger marks them dirty.
            base.UpdateDataObject(dataObject);
            _CourtDateIsDirty = false;
            _CourtIsDirty = false;
        }

        #endregion

        #region Validation

        /// <summary>
        ///   Validates the controller based on the specified criteria.
        /// </summary>
        /// <param name="method">
        ///   The method to use when validating.
        /// </param>
        /// <param name="checkValue">
        ///   The value being validated.
        /// </param>
        /// <param name="memberNames">
        ///   The name(s) of the elements being validated.
        /// </param>
        /// <returns>
        ///   A collection of the <see cref="ValidationResult" /> objects.
        /// </returns>
        protected override IEnumerable<ValidationResult> Validate(
            string method,
            string checkValue,
            IEnumerable<string> memberNames)
        {
            // Validator names arrive as strings from the input configuration. A name not listed
            // here goes to the base module.
            switch (method)
            {
                case "ValidatePostedSpeed":
                    return ValidatePostedSpeed(memberNames);
                case "ValidateChargedSpeed":
                    return ValidateChargedSpeed(memberNames);
                case "ValidateActualSpeed":
                    return ValidateActualSpeed(memberNames);
                case "ValidateEmailAddress":
                    return ValidateEmail(checkValue, memberNames);
                case "ValidateChemTestValue":
                    return ValidateChemTestValue(memberNames);
                default:
                    return base.Validate(method, checkValue, memberNames);
            }
        }

        /// <summary>
        /// Validates the chemical test value.
        /// </summary>
        /// <param name="memberNames">The member names.</param>
        /// <returns>The validation results if not decimal parsable</returns>
        protected virtual IEnumerable<ValidationResult> ValidateChemTestValue(IEnumerable<string> memberNames)
        {
            // An empty value passes. Otherwise the value must parse as a decimal under the current
            // culture, so "0.08" passes and "abc" yields one result.
            if (!string.IsNullOrEmpty(IncidentInputs.ChemTestValue.Value))
            {
                decimal result;
                if (!decimal.TryParse(IncidentInputs.ChemTestValue.Value, out result))
                {
                    yield return new ValidationResult("Please ensure the chemical test value is in a decimal format.",
                        memberNames);
                }
            }
        }

        /// <summary>
        ///   Validates the speed as an actual speed based on the specified criteria.
        /// </summary>
        /// <param name="memberNames">
        ///   The name(s) of the elements being validated.
        /// </param>
        /// <returns>
        ///   A collection of the <see cref="ValidationResult" /> objects.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidateActualSpeed(IEnumerable<string> memberNames)
        {
            // The check runs only when a speeding violation exists and the actual-speed field is
            // really shown. It applies to the first speeding violation. A missing value yields the
            // valid-value message, a negative value yields the greater-than-zero message, and a
            // value of 0 yields no result.
            var hasSpeeding = HasSpeedingViolation;
            var isVisible = IsActuallyVisibleActualSpeed;

            if (hasSpeeding && isVisible)
            {
                var violation = GetFirstSpeedingViolation();
                if (violation != null && violation.Ordinance != null)
                {
                    if (IsSpeeding(violation.Ordinance))
                    {
                        var value = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
                        var name = IncidentInputs.Violation.Speeding.Speed.Actual.Input.ControlText;
                        if (value == null)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, name),
                                                              memberNames);
                        }
                        else
                        {
                            if (value < 0)
                            {
                                yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, name),
                                                                  memberNames);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Validates the speed as a charged speed based on the specified criteria.
        /// </summary>
        /// <param name="memberNames">
        ///   The name(s) of the elements being validated.
        /// </param>
        /// <returns>
        ///   A collection of the <see cref="ValidationResult" /> objects.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidateChargedSpeed(IEnumerable<string> memberNames)
        {
            // Same rules as ValidateActualSpeed, applied to the charged speed input.
            var hasSpeeding = HasSpeedingViolation;
            var isVisible = IsActuallyVisibleChargedSpeed;

            if (hasSpeeding && isVisible)
            {
                var violation = GetFirstSpeedingViolation();
                if (violation != null && violation.Ordinance != null)
                {
                    if (IsSpeeding(violation.Ordinance))
                    {
                        var value = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
                        var name = IncidentInputs.Violation.Speeding.Speed.Charged.Input.ControlText;
                        if (value == null)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, name),
                                                              memberNames);
                        }
                        else
                        {
                            if (value < 0)
                            {
                                yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, name),
                                                                  memberNames);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Validates the speed as a posted speed based on the specified criteria.
        /// </summary>
        /// <param name="memberNames">
        ///   The name(s) of the elements being validated.
        /// </param>
        /// <returns>
        ///   A collection of the <see cref="ValidationResult" /> objects.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidatePostedSpeed(IEnumerable<string> memberNames)
        {
            // Same rules as ValidateActualSpeed, applied to the allowed (posted) speed input.
            var hasSpeeding = HasSpeedingViolation;
            var isVisible = IsActuallyVisiblePostedSpeed;

            if (hasSpeeding && isVisible)
            {
                var violation = GetFirstSpeedingViolation();
                if (violation != null && violation.Ordinance != null)
                {
                    if (IsSpeeding(violation.Ordinance))
                    {
                        var value = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                        var name = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;
                        if (value == null)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, name),
                                                              memberNames);
                        }
                        else
                        {
                            if (value < 0)
                            {
                                yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, name),
                                                                  memberNames);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Validates the person's email address based on the specified criteria.
        /// </summary>
        /// <param name="checkValue">
        ///   The value being validated.
        /// </param>
        /// <param name="memberNames">
        ///   The name(s) of the elements being validated.
        /// </param>
        /// <returns>
        ///   A collection of the <see cref="ValidationResult" /> objects.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidateEmail(string checkValue, IEnumerable<string> memberNames)
        {
            // The check is skipped when no member name is given, or when the email input info, its
            // input or the field is missing.
            var name = memberNames.FirstOrDefault();
            if (!string.IsNullOrEmpty(name))
            {
                var inputInfo = IncidentInputs.Defendant.EmailAddress;
                if (inputInfo != null && inputInfo.Input != null && inputInfo.Exists)
                {
                    var displayName = inputInfo.Input.Description;
                    // The three checks are independent, so one value can yield several results.
                    // For example, with MaxDataLength 50, a 51-character address fails the length
                    // check and is then also checked against the pattern.
                    if (inputInfo.Input.MaxDataLength != null && (checkValue.Length > inputInfo.Input.MaxDataLength))
                    {
                        yield return new ValidationResult("The \"" + displayName + "\" field must be less than " + inputInfo.Input.MaxDataLength + " characters.",
                                                          memberNames);
                    }

                    // The required check is the only rule that rejects an empty address, because
                    // the pattern accepts the empty string.
                    if (checkValue.Length <= 0 && inputInfo.Input.IsRequired)
                    {
                        yield return new ValidationResult("You must enter a value for the \"" + displayName + "\" field.",
                                                          memberNames);
                    }

                    // Matches against the base pattern, combined with any subclass pattern by
                    // EmailAddressValidationRegEx.
                    if (!Regex.IsMatch(checkValue, EmailAddressValidationRegEx))
                    {
                        yield return new ValidationResult("The \"" + displayName + "\" field is not valid.",
                                                          memberNames);
                    }
                }
            }
        }
        #endregion

        #region Print

        protected override void Print()
        {
            // Vehicle weight fields are brought in line with the violations before the base
            // prints, and only when there are violations and a vehicle.
            if (Violations.Any() && DataObject.Vehicle != null)
            {
                // In Add mode without an overweight violation, the weights are cleared. In other
                // modes they are cleared only when a charged or actual weight was entered without
                // an overweight violation. Every other case copies the inputs.
                if (!HasOverweightViolation && ModuleState == ModuleStates.Add)
                {
                    ClearOverweightFields(DataObject);
                }
                else if (!HasOverweightViolation && (IncidentInputs.Vehicle.Weight.Charged.Value.HasValue ||
                                                     IncidentInputs.Vehicle.Weight.Actual.Value.HasValue))
                {
                    ClearOverweightFields(DataObject);
                }
                else
                {
                    PopulateOverweightFields(DataObject);
                }
            }

            base.Print();
        }

        #region Overweight Fields

        protected virtual void PopulateOverweightFields([NotNull] Incident incident)
        {
            // Copies the charged and allowed weight inputs onto the incident's vehicle,
            // overwriting any stored values, including with null.
            incident.Vehicle.ChargedWeight = IncidentInputs.Vehicle.Weight.Charged.Value;
            incident.Vehicle.LegalWeight = IncidentInputs.Vehicle.Weight.Allowed.Value;
        }

        protected virtual void ClearOverweightFields([NotNull] Incident incident)
        {
            incident.Vehicle.ChargedWeight = null;
            incident.Vehicle.LegalWeight = null;
        }

        #endregion

        #endregion

        #region Localization

        protected override ILocalized<string> SignatureTextBold
        {
            get
            {
                // The bold signature text is a fixed English sentence, and the normal text is
                // empty.
                return new Localized<string>("WITHOUT ADMITTING GUILT, I promise to comply with the terms of this Ticket and Release.");
            }
        }

        protected override ILocalized<string> SignatureTextNormal
        {
            get
            {
                return new Localized<string>(string.Empty);
            }
        }

        #endregion

        #region PropertyChange

        /// <summary>
        /// The posted speed stays editable only for zones in this list. A new list is built on each
        /// read.
        /// </summary>
        protected virtual IEnumerable<IParameter> GetEditableSpeedZones
        {
            get
            {
                return new List<IParameter> { TicketSpeedZoneOtherParameter };
            }
        }

        /// <summary>
        /// With the default false, a must-appear ordinance locks the must-appear checkbox in
        /// TriggerUpdateOrdinanceMustAppear.
        /// </summary>
        protected virtual bool IsMustAppearOrdinanceEditable
        {
            get { return false; }
        }

        protected override string TriggerFired(string method, string oldValue, string newValue)
        {
            // Only the base handler can produce a message. Every case handled here returns null.
            string message = null;
            switch (method)
            {
                case "SetCourtDateDirty":
                    TriggerSetCourtDateDirty();
                    break;
                case "SetCourtDirty":
                    TriggerSetCourtDirty();
                    break;
                case "SetPostedSpeed":
                    TriggerSetPostedSpeed();
                    break;
                case "SetCourtTypeEditable":
                    TriggerSetCourtTypeEditable();
                    break;
                case "SetOrdinanceTypeEditable":
                    TriggerSetOrdinanceTypeEditable();
                    break;
                case "UpdateCourtDates":
                    TriggerUpdateCourtDates();
                    break;
                case "UpdateOrdinanceMustAppear":
                    TriggerUpdateOrdinanceMustAppear(oldValue, newValue);
                    break;
                case "SetCourtDateDropDownVisible":
                    TriggerSetCourtDateDropDownVisible();
                    break;
                case "SetChemTestVisible":
                    TriggerSetChemTestVisible();
                    break;
                case "UpdateOverweightFields":
                    UpdateOverweightFields();
                    break;
                case "UpdateCommVehFields":
                    TriggerUpdateCommVehFields();
                    break;
                case "UpdateSeatBelt":
                    TriggerUpdateSeatBeltEnabled();
                    break;
                default:
                    message = base.TriggerFired(method, oldValue, newValue);
                    break;
            }
            return message;
        }

        protected virtual void TriggerUpdateSeatBeltEnabled()
        {
            // The seat-belt box stays editable only until the first violation is added. It feeds
            // the seat-belt deduction in GetFine.
            IncidentInputs.IsSeatbelt.IsEditable = !Violations.Any();
        }

        protected virtual void TriggerUpdateCommVehFields()
        {
            // Without an involved vehicle, all commercial vehicle inputs are cleared. With a
            // vehicle that is not marked commercial (false or null), the two commercial vehicle
            // flags are cleared as well.
            if (!IsVehicleInvolvedChecked)
            {
                InputInfoExtends.ClearValue(IncidentInputs.CommVeh.GetDescendantsAndSelf());
            }
            else if (IncidentInputs.Vehicle.IsCommercial.Value != true)
            {
                InputInfoExtends.ClearValue(IncidentInputs.CommVeh.GetDescendantsAndSelf());
                InputInfoExtends.ClearValue(IncidentInputs.Vehicle.IsSixteenPlusPersons);
                InputInfoExtends.ClearValue(IncidentInputs.Vehicle.IsHazMatPlacard);
            }
        }

        protected virtual void UpdateOverweightFields()
        {
            // A null overweight flag counts as not overweight, so the charged and allowed weights
            // are cleared.
            var isOverWeight = IncidentInputs.Vehicle.IsOverweight.Value ?? false;
            if (!isOverWeight)
            {
                IncidentInputs.Vehicle.Weight.Charged.Input.ClearValue();
                IncidentInputs.Vehicle.Weight.Allowed.Input.ClearValue();
            }
        }

        private bool IsSpeedingWithPreviousValues()
        {
            bool isSpeeding;
            var selected = ViolationsController.SelectedViolation != null;
            // Prefers the ordinance of the violation selected in the list and falls back to the
            // ordinance picked for a new violation.
            var ordinance = selected ? ViolationsController.SelectedViolation.Ordinance : ViolationsController.SelectedOrdinance;
            DebugX.WriteLine("{0}.IsSpeeding({1})", GetType().FriendlyName(), ordinance != null ? ordinance.Name : "null");
            if (selected)
            {
                // The chained assignment sets the speeding group's visibility and isSpeeding to
                // the same result. The speed zone input then gets the same visibility.
                isSpeeding = IncidentInputs.Violation.Speeding.Input.IsVisible = ordinance != null && IsSpeeding(ordinance);
                IncidentInputs.Violation.SpeedZone.IsVisible = ordinance != null && IsSpeeding(ordinance);
            }
            else
            {
                isSpeeding = ordinance != null && IsSpeeding(ordinance);
                if (isSpeeding)
                {
                    // Previous speeding values are prefilled only while a new violation is being
                    // entered, not while an existing violation is selected.
                    SetSpeedingInputInfoValues();
                }
            }
            return isSpeeding;
        }

        protected virtual void SetSpeedingInputInfoValues()
        {
            IParameter previousSpeedDetermination;
            // Fills the speed determination and speed zone only where the input exists and has no
            // value yet, so a user's choice is never overwritten. The previous values are null
            // unless the previous incident has tickets.
            if (IncidentInputs.Violation.Speeding.SpeedDetermination.Exists
                && !IncidentInputs.Violation.Speeding.SpeedDetermination.TryGetValue(null, out previousSpeedDetermination))
            {
                var value = PreviousSpeedDetermination;
                IncidentInputs.Violation.Speeding.SpeedDetermination.TrySetValue(null, value);
            }

            IParameter previousSpeedZone;
            if (IncidentInputs.Violation.SpeedZone.Exists
                && !IncidentInputs.Violation.SpeedZone.TryGetValue(null, out previousSpeedZone))
            {
                var value = PreviousSpeedZone;
                IncidentInputs.Violation.SpeedZone.TrySetValue(null, value);
            }
        }

        protected virtual void TriggerSetChemTestVisible()
        {
            // The chemical test value is shown only once a test type is chosen.
            IncidentInputs.ChemTestValue.IsVisible = IncidentInputs.ChemTestType.Value != null;
        }

        protected virtual void TriggerSetCourtDateDropDownVisible()
        {
            var hasViolationsWithoutWarnings = !AreAllViolationsWarnings;

            // AreAllViolationsWarnings is false for an empty list, so the Any check is what hides
            // the dropdown when there are no violations.
            IncidentInputs.Violation.CourtDateDropDown.IsVisible = Violations.Any()
                                                                   && hasViolationsWithoutWarnings;
        }

        protected virtual void TriggerUpdateOrdinanceMustAppear(string oldValue, string newValue)
        {
            // Whether the ordinance requires an appearance comes from its Category2 value.
            var ordinance = ViolationsController.SelectedOrdinance;
            var containsMustAppearOrdinance = ordinance != null &&
                                              ordinance.Category2.Equals(OrdinanceMustAppearParameter);

            var isMustAppearInputInfo = IncidentInputs.Violation.IsMustAppear;
            var isIdentificationWarning = IncidentInputs.Violation.IsWarning.Value;

            // When the ordinance changes, the checkbox follows the new ordinance and is locked
            // when an appearance is required, unless IsMustAppearOrdinanceEditable allows editing.
            if (!oldValue.Equals(newValue))
            {
                _IsMustAppear = containsMustAppearOrdinance;
                // bool.ToString stores "True" or "False" in the input.
                isMustAppearInputInfo.Input.Value = _IsMustAppear.ToString();
                if (IsMustAppearOrdinanceEditable)
                {
                    isMustAppearInputInfo.IsEditable = true;
                }
                else
                {
                    isMustAppearInputInfo.IsEditable = !_IsMustAppear;
                }
            }
            else if (containsMustAppearOrdinance && !IsMustAppearOrdinanceEditable)
            {
                // With the same ordinance, a must-appear ordinance is reset to not-must-appear
                // when the violation is marked as a warning, and to must-appear and locked
                // otherwise.
                if (isIdentificationWarning)
                {
                    _IsMustAppear = false;
                    isMustAppearInputInfo.IsEditable = !_IsMustAppear;
                    isMustAppearInputInfo.Input.Value = _IsMustAppear.ToString();
                }
                else
                {
                    _IsMustAppear = true;
                    isMustAppearInputInfo.IsEditable = !_IsMustAppear;
                    isMustAppearInputInfo.Input.Value = _IsMustAppear.ToString();
                }
                
            }
            else
            {
                isMustAppearInputInfo.IsEditable = true;
                _IsMustAppear = false;

                if (_IsMustAppear != isMustAppearInputInfo.Value)
                {
                    _IsMustAppear =  true;
                }
                else
                {
                    isMustAppearInputInfo.Input.Value = _IsMustAppear.ToString();
                }
            }
        }


        protected virtual void TriggerUpdateCourtDates()
        {
            // The dropdown's existing PossibleValues, or the "%GetPossibleCourtDates%" default,
            // which matches the method name handled in GetPossibleValues.
            var possibleValues = GetCourtDatePossibleValues();

            if (string.IsNullOrEmpty(possibleValues))
                return;

            // The current selection is saved before ResetValue clears it, so it can be restored
            // when the item source is unchanged.
            DateTime? selectedCourtDate;
            if (!IncidentInputs.Violation.CourtDateDropDown.TryGetValue(null, out selectedCourtDate))
            {
                selectedCourtDate = null;
            }

            IncidentInputs.Violation.CourtDateDropDown.Input.ResetValue();

            // When the possible-values text is the same and there are violations, the earlier
            // selection is restored. Otherwise the text is assigned again so the dropdown takes
            // the new value.
            if (string.Equals(IncidentInputs.Violation.CourtDateDropDown.Input.PossibleValues, possibleValues) && Violations.Any())
            {
                if (selectedCourtDate != null)
                {
                    IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, selectedCourtDate);
                }
            }
            else
            {
                IncidentInputs.Violation.CourtDateDropDown.Input.PossibleValues = possibleValues;
            }
        }

        protected virtual void TriggerSetCourtTypeEditable()
        {
            // Court type and ordinance type can only change while there are no violations.
            IncidentInputs.CourtType.IsEditable = !Violations.Any();
        }

        protected virtual void TriggerSetOrdinanceTypeEditable()
        {
            IncidentInputs.Violation.OrdinanceType.IsEditable = !Violations.Any();
        }

        #region SetPostedSpeedValue

        protected virtual void TriggerSetPostedSpeed()
        {
            var postedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed;

            // Does nothing until a speed zone is chosen. A chosen zone's Description becomes the
            // posted speed value.
            if (IncidentInputs.Violation.SpeedZone != null
                && !string.IsNullOrEmpty(IncidentInputs.Violation.SpeedZone.Input.Value))
            {
                postedSpeed.IsEditable = true;

                var speedZone = GetSpeedZoneParameter(IncidentInputs.Violation.SpeedZone.Input
                                                                    .Value);

                postedSpeed.Input.Value = speedZone.Description;
                // Editability is decided by membership in GetEditableSpeedZones. For example,
                // choosing the OTHERZONE parameter leaves the posted speed editable, while any
                // other zone locks it.
                postedSpeed.IsEditable = GetEditableSpeedZones.Any(x => x.Equals(speedZone));
            }
        }

        protected virtual IParameter GetSpeedZoneParameter(string value)
        {
            // Matches keys exactly and with case. An unknown zone key throws
            // InvalidOperationException from First.
            return TicketSpeedZoneParameters.First(x => x.Key.Equals(value));
        }

        #endregion

        private void TriggerSetCourtDateDirty()
        {
            _CourtDateIsDirty = true;
        }

        private void TriggerSetCourtDirty()
        {
            _CourtIsDirty = true;
        }

        #endregion

        #region PossibleValues

        protected virtual IEnumerable<IParameter> OrdinanceTypes
        {
            get
            {
                // Empty by default, so the "OrdinanceTypes" possible-values list is empty unless a
                // subclass overrides this property.
                return new List<IParameter>();
            }
        }

        protected virtual IEnumerable<DateTime> PossibleCourtDates
        {
            get
            {
                try
                {
                    // The dates come from DefaultCourt, but their number comes from the count
                    // configured for SelectedCourt's ExternalId. For example, a count Text of "3"
                    // keeps the first three dates.
                    var value = base.GetPossibleCourtDates(DefaultCourt).Take(GetCourtDateDropDownDisplayCountByExternalId(SelectedCourt.ExternalId)).ToList();
                    _PossibleCourtDates = value;
                }
                catch
                {
                    // Any failure is rethrown as InvalidOperationException without the original
                    // exception as its inner exception. This includes a missing count entry,
                    // unparseable count text and a missing court.
                    throw new InvalidOperationException("Error: Could not load Default Court Dates");
                }

                return _PossibleCourtDates;
            }
        }

        protected override IEnumerable GetPossibleValues(string method)
        {
            // Possible-value sources are also chosen by name. An unknown name goes to the base
            // module.
            switch (method)
            {
                case "GetPossibleCourtDates":
                    return PossibleCourtDates;
                case "OrdinanceTypes":
                    return OrdinanceTypes;
            }

            return base.GetPossibleValues(method);
        }

        protected virtual string GetCourtDatePossibleValues()
        {
            // Falls back to the token only when PossibleValues is null. An empty string is
            // returned as it is, and TriggerUpdateCourtDates stops on it.
            return IncidentInputs.Violation.CourtDateDropDown.Input.PossibleValues ?? "%GetPossibleCourtDates%";
        }

        #endregion

        #region DefaultValues

        protected void SelectDefaultCourtDate(int index)
        {
            // An empty item source leaves the dropdown unchanged.
            var count = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().Count();

            if (count > 0)
            {
                var item = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.GetElementAt(index);

                // Only a DateTime item is applied, and only when the dropdown exists and has no
                // value yet, so a date that is already chosen is never replaced.
                if (item is DateTime)
                {
                    if (IncidentInputs.Violation.CourtDateDropDown.Exists && !IncidentInputs.Violation.CourtDateDropDown.Value.HasValue)
                    {
                        IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, item);
                    }
                }
            }
        }
     
        /// <summary>
        ///  Gets the default at or near type parameter.
        /// </summary>
        /// <value>The default at or near type parameter.</value>
        public virtual IParameter DefaultAtOrNearTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup("AtOrNearTypes", "ADD");
            }
        }

        protected string DefaultAtOrNearType
        {
            get
            {
                // Returns the reissue type captured in OnApplyDefaultValues when there is one, and
                // otherwise the "ADD" at-or-near type key.
                return _ReissueAtOrNearType != null ? _ReissueAtOrNearType.Key : DefaultAtOrNearTypeParameter.Key;
            }
        }

        private static string DefaultIncidentNumberYear
        {
            get
            {
                // Four-digit and two-digit years from the local clock, returned for the
                // "IncidentNumberYear" and "IncidentNumberYearShort" defaults.
                return DateTime.Now.ToString("yyyy");
            }
        }

        private static string DefaultIncidentNumberYearShort
        {
            get
            {
                return DateTime.Now.ToString("yy");
            }
        }

        protected override ICourt DefaultCourt
        {
            get
            {
                // Prefers the first circuit court and falls back to any cached court. Only an
                // empty cache makes it throw.
                var court = CourtCache.Default.FirstOrDefault(z => z.CourtTypeParameterId == CircuitCourtTypeParameter.ParameterId) ??
                            CourtCache.Default.FirstOrDefault();

                if (court == null)
                {
                    throw new InvalidOperationException("Unable to determine default court");
                }

                return court;
            }
        }

        private bool HasPreviousIncident
        {
            get
            {
                return PreviousIncident != null;
            }
        }

        private bool HasPreviousTickets
        {
            get
            {
                // Requires a previous incident with at least one ticket. A null Tickets collection
                // counts as none.
                return HasPreviousIncident && PreviousIncident.Tickets != null && PreviousIncident.Tickets.Count > 0;
            }
        }

        protected string PreviousSpeedZone
        {
            get
            {
                return HasPreviousTickets && _PreviousSpeedZone != null
                    ? _PreviousSpeedZone.Key
                    : null;
            }
        }

        protected string PreviousSpeedDetermination
        {
            get
            {
                return HasPreviousTickets && _PreviousSpeedDetermination != null
                    ? _PreviousSpeedDetermination.Key
                    : null;
            }
        }

        protected virtual string DefaultCourtType
        {
            get
            {
                // Key of the default court's type, returned for the "DefaultCourtType" default.
                return DefaultCourt.CourtType.Key;
            }
        }

        protected override string GetDefaultValue(string method)
        {
            // Default values are requested by name. An unknown name goes to the base module.
            switch (method)
            {
                case "DefaultAtOrNearType":
                    return DefaultAtOrNearType;
                case "IncidentNumberYear":
                    return DefaultIncidentNumberYear;
                case "IncidentNumberYearShort":
                    return DefaultIncidentNumberYearShort;
                case "DefaultCourtType":
                    return DefaultCourtType;
                default:
                    return base.GetDefaultValue(method);
            }
        }

        #endregion

        #region UnboundValues

        protected override string GetUnboundValue([NotNull] string elementName)
        {
            // An unbound value gives an element a starting value when it has no direct data field.
            // An unknown element name goes to the base module.
            if (elementName == null)
            {
                throw new ArgumentNullException("elementName");
            }

            switch (elementName)
            {
                // Ordinance
                case "ddlOrdinanceType":
                {
                    if (TryGetInputElement(elementName, out var element))
                    {
                        var values = element.ItemsSource.Cast<IParameter>()
                                            .ToArray();

                        // An ordinance type list with no items yields null, and a list with one
                        // item yields that item's key. With several items, the first ticket's
                        // ordinance Category10 is used when it is one of the items, and otherwise
                        // the first item is used.
                        switch (values.Length)
                        {
                            case 0:
                                return null;
                            case 1:
                                return values[0].Key;
                            default:
                                var data = DataObject;

                                if (data.Tickets.Count > 0
                                    && data.Tickets[0]
                                           .OrdinanceSafe != null
                                    && data.Tickets[0].OrdinanceSafe.Category1 != null
                                    && values.Contains(data.Tickets[0].OrdinanceSafe.Category10))
                                {
                                    return data.Tickets[0].OrdinanceSafe.Category10.Key;
                                }
                                return values[0].Key;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                // Court Type
                case "ddlCourtType":
                    // An existing first ticket's court type wins. Otherwise the court type input's
                    // configured default is used.
                    if (DataObject.Tickets.Any()
                        && DataObject.Tickets[0].Court != null
                        && DataObject.Tickets[0].Court.CourtType != null)
                    {
                        return DataObject.Tickets[0].Court.CourtType.Key;
                    }
                    else
                    {
                        return IncidentInputs.CourtType.Input.DefaultValue;
                    }
                default:
                    return base.GetUnboundValue(elementName);
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the posted speed input is actually visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the posted speed input is actually visible; otherwise, <c>false</c>.
        /// </value>
        protected bool IsActuallyVisiblePostedSpeed
        {
            // These visibility checks decide whether the speed validators run at all.
            get { return IncidentInputs.Violation.Speeding.Speed.Allowed.IsActuallyVisible(); }
        }
        protected bool IsActuallyVisibleChargedSpeed
        {
            get { return IncidentInputs.Violation.Speeding.Speed.Charged.IsActuallyVisible(); }
        }

        protected bool IsActuallyVisibleActualSpeed
        {
            get { return IncidentInputs.Violation.Speeding.Speed.Actual.IsActuallyVisible(); }
        }

        /// <summary>
        /// Gets the custom speeding lookup chart paired with the given ordinance parameter.
        /// </summary>
        /// <value>The associated chart.</value>
        public virtual IParameter GetAssociatedChartCustomLookupParameter(IParameter ordinanceParameter)
        {
            // First acts as a membership check: the ordinance key must be among the subclass's
            // required chart keys, or InvalidOperationException is thrown. The matching key is
            // then looked up in the custom lookup types.
            var categoryKey = RequiredCustomLookupTableTypeKeys.First(x => x.Equals(ordinanceParameter.Key));
            return ParameterCache.Default.Lookup(CUSTOM_LOOKUP_CATEGORY, categoryKey);
        }

        /// <summary>
        /// Gets the custom lookup table.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>The custom lookup table.</returns>
        public virtual ILookupTable<int, string, decimal> GetCustomLookupTable(IParameter parameter)
        {
            var customLookupParam = GetAssociatedChartCustomLookupParameter(parameter);

            ILookupTable<int, string, decimal> value;

            // A chart that cannot be loaded is reported as an ArgumentNullException naming the
            // parameter.
            if (!new LookupTableProvider<int, string, decimal>().TryGetItem(customLookupParam, out value))
            {
                throw new ArgumentNullException("parameter");
            }

            return value;
        }

        /// <summary>
        /// A speeding chart with a maximum allowance makes speeds above it must-appear.
        /// </summary>
        protected virtual bool IsOverMaxSpeedMustAppear(string chartKey)
        {
            // A chart maximum of 0 or less turns the over-maximum must-appear rule off. For
            // example, a Description of "0" returns false.
            return GetMaximumSpeedingChartAllowance(chartKey) > 0;
        }

        /// <summary>
        /// Gets the table cell value.
        /// </summary>
        /// <typeparam name="TCell">The type of the cell.</typeparam>
        /// <param name="table">The table.</param>
        /// <param name="difference">The difference.</param>
        /// <param name="columnValue">The column value.</param>
        /// <param name="maxOver">The maximum of the property to check</param>
        /// <returns>
        /// The cell value.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// axisItems
        /// or
        /// cell
        /// </exception>
        public virtual TCell GetTableCellValue<TCell>(ILookupTable<int, string, TCell> table, int difference,
                                                      string columnValue, int maxOver)
        {
            // The last key in Rows.Keys is taken as the table's highest row.
            var max = table.Rows.Keys.Last();

            var isLessThanMax = max < difference;
            var isMaxOverCorrect = max < maxOver;

            // A difference above the highest row is clamped to that row. When the highest row is
            // also below maxOver, a warning is shown once first. For example, with rows up to 30
            // and maxOver 40, a difference of 35 warns and uses row 30. With maxOver 25, the same
            // difference is clamped without a warning.
            if (isLessThanMax && isMaxOverCorrect)
            {
                if (_ShouldMessageDisplay)
                {
                    MessageHandler.ShowWarning(string.Format(SpeedingChartNoValueMessage, difference, columnValue), "Speeding Chart");
                    _ShouldMessageDisplay = false;
                }

                difference = max;
            }
            else if (difference > max && difference >= maxOver)
            {
                difference = max;
            }

            ILookupTableAxisItem<int, string, int, string, TCell> rowAxisItem;
            // A difference at or below the highest row must exist exactly as a row. For example, 7
            // in a table with rows 5 and 10 throws ArgumentOutOfRangeException, as does a missing
            // column.
            if (!table.Rows.TryGetValue(difference, out rowAxisItem))
            {
                throw new ArgumentOutOfRangeException("axisItems");
            }

            ILookupTableCell<int, string, TCell> cell;
            if (!rowAxisItem.TryGetValue(columnValue, out cell))
            {
                throw new ArgumentOutOfRangeException("cell");
            }


            return cell.Value;
        }

        /// <summary>
        /// Gets the keys from the lookup table.
        /// </summary>
        /// <param name="table">The lookup table to get the keys from.</param>
        /// <returns>The collection of keys from the table.</returns>
        protected virtual IEnumerable<int> GetLookupTableKeys<TCell>(ILookupTable<int, string, TCell> table)
        {
            return table.Rows.Keys;
        }


        protected virtual decimal FineAdjustmentSeatBeltValue
        {
            get
            {
                var value = 0.0m;

                // A missing parameter means no deduction. Text such as "10.00" gives 10.00, and
                // text that does not parse throws ValidationException.
                if (FineAdjustmentSeatBeltParameter != null)
                {
                    if (!decimal.TryParse(FineAdjustmentSeatBeltParameter.Text, out value))
                    {
                        throw new ValidationException("Could not parse value to decimal.");
                    }
                }

                return value;
            }
        }

        protected virtual int MaximumOverweightAllowanceValue
        {
            get
            {
                var value = 0;

                // A missing parameter gives 0. Otherwise the Description must parse as an integer
                // or ValidationException is thrown.
                if (MaximumOverweightAllowance != null)
                {
                    if (!int.TryParse(MaximumOverweightAllowance.Description, out value))
                    {
                        throw new ValidationException("Could not parse value to decimal.");
                    }
                }

                return value;
            }
        }

        protected virtual int MinimumOverweightAllowanceValue
        {
            get
            {
                var value = 0;

                // Same parsing rules as the maximum, applied to the minimum overweight entry.
                if (MinimumOverweightAllowance != null)
                {
                    if (!int.TryParse(MinimumOverweightAllowance.Description, out value))
                    {
                        throw new ValidationException("Could not parse value to decimal.");
                    }
                }

                return value;
            }
        }

        protected virtual bool HasOverweightViolation
        {
            get
            {
                // True when any violation's ordinance Category3 equals the overweight parameter.
                return Violations.Any(x => x.Ordinance.Category3 != null && x.Ordinance.Category3.Equals(OrdinanceIsOverweightParameter));
            }
        }

        protected virtual int GetMaximumSpeedingChartAllowance(IParameter parameter)
        {
            int value;

            // Finds the chart's maximum by key; a missing entry throws InvalidOperationException
            // from First. A Description that does not parse throws ArgumentNullException.
            if (!int.TryParse(MaximumSpeedingAllowances.First(x => x.Key.Equals(parameter.Key))
                                                       .Description, out value))
            {
                throw new ArgumentNullException("parameter", "Cannot get max speeding allowance from a null parameter.");
            }

            return value;
        }

        protected virtual bool TryGetSpeedingFineIncrementalAmountByChart(IParameter chart, out int value)
        {
            var tryGetValue = false;
            value = 0; 

            // Returns false when the collection is missing or the Text is not an integer.
            // GetFineBySpeedingChart checks that an entry exists before it calls this method.
            if (SpeedingFineIncrementAmountCollection != null)
            {
                tryGetValue = int.TryParse(SpeedingFineIncrementAmountCollection.First(x => x.Key.Equals(chart.Key))
                                   .Text, out value);
            }

            return tryGetValue;
        }

        protected virtual int GetMaximumSpeedingChartAllowance(string key)
        {
            int value;

            // Same lookup as the IParameter overload, but the chart is matched by key string.
            if (!int.TryParse(MaximumSpeedingAllowances.First(x => x.Key.Equals(key))
                                                       .Description, out value))
            {
                throw new ArgumentNullException("key", "Cannot lookup max speeding allowance parameter from a null string.");
            }

            return value;
        }

        protected virtual decimal GetFineFromBondSchedule(Violation violation)
        {
            var fine = 0.0m;

            // Uses the bond schedule entry that equals the ordinance's Category8 and parses its
            // Description as the fine amount.
            if (!decimal.TryParse(OrdinanceBondScheduleParameters.First(x => violation.Ordinance.Category8.Equals(x))
                                                .Description, out fine))
            {
                throw new ArgumentNullException("violation", "Cannot get Bond Schedule Amount from null Violation.");
            }

            return fine;
        }

        protected virtual IParameter GetChartByKey(string key)
        {
            // Matches the key exactly and with case among the charts, not counting the "NA" entry.
            return OrdinanceCustomLookupChartParameters.First(x => x.Key.Equals(key));
        }

        /// <summary>
        /// Speedings the chart must appear logic.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <param name="ticket">The ticket.</param>
        /// <param name="speedDiff">The speed difference.</param>
        protected virtual void SpeedingChartMustAppearLogic(Violation violation, Ticket ticket, int? speedDiff)
        {
            var speedingChart = violation.Ordinance.Category4;

            var maxSpeed = GetMaximumSpeedingChartAllowance(speedingChart);

            // The ticket is must-appear when the difference reaches the chart maximum. For
            // example, with a maximum of 20, a difference of 20 is must-appear and 19 is not. A
            // null difference is never must-appear.
            var isMustAppear = speedDiff >= maxSpeed && speedDiff != null;

            ticket.Category2 = isMustAppear ? TicketMustAppearParameter : TicketNotMustAppearParameter;
        }

        protected override void UpdateTicketFromViolation(Violation violation, Ticket ticket)
        {
            // A null IsSpeeding counts as not speeding, so the speeding fields are cleared.
            var isSpeeding = violation.Ordinance.IsSpeeding ?? false;
            if (!isSpeeding)
            {
                ClearSpeedingFields(ticket);
            }
            else
            {
                PopulateSpeedingFields(ticket);

                var speedDiff = IncidentInputs.Violation.Speeding.Speed.ChargedOverAllowed;

                // The chart rule applies only to a positive difference on an ordinance with a
                // chart whose maximum is above 0.
                if (speedDiff != null && speedDiff > 0 && violation.Ordinance.Category4 != null)
                {

                    if (IsOverMaxSpeedMustAppear(violation.Ordinance.Category4.Key))
                    {
                        SpeedingChartMustAppearLogic(violation, ticket, speedDiff);
                    }
                }
            }

            var isOverweight = violation.Ordinance.Category3 != null && violation.Ordinance.Category3.Equals(OrdinanceIsOverweightParameter);

            // Only overweight ordinances without a fixed Fine1 are ruled by the overweight
            // allowance. A missing weight counts as 0, so with a maximum of 0 the ticket becomes
            // must-appear.
            if (isOverweight && violation.Ordinance.Fine1 == null)
            {
                var weight = IncidentInputs.Vehicle.Weight.ChargedOverAllowed ?? 0;
                var maxWeight = MaximumOverweightAllowanceValue;

                bool isMustAppear = weight >= maxWeight;

                ticket.Category2 = isMustAppear ? TicketMustAppearParameter : TicketNotMustAppearParameter;
            }

            // For other tickets that already have a Category2, the value is recomputed from the
            // checkbox. A warning ticket is never must-appear. The court date list is refreshed
            // because the value changed.
            if (ticket.Category2 != null && !isSpeeding && !isOverweight)
            {
                ticket.Category2 = IncidentInputs.Violation.IsMustAppear.Value && !(ticket.IsWarning ?? false)
                        ? TicketMustAppearParameter
                        : TicketNotMustAppearParameter;

                TriggerUpdateCourtDates();
            }

            // The base update runs last, after the speeding fields and must-appear category have
            // been set.
            base.UpdateTicketFromViolation(violation, ticket);
        }

        protected override decimal? GetFine([NotNull] Violation violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException("violation");
            }

            decimal? fine = null;

            // Checks run in this order: a warning gets no fine, a read-only violation keeps its
            // ticket's stored fine, then the speeding chart, the overweight chart, the bond
            // schedule and finally the base fine.
            if (violation.IsWarning == true)
            {
                fine = null;
            }
            else if (violation.IsReadOnly)
            {
                fine = violation.Ticket.Fine;
            }
            else
            {
                // Chart pricing applies only when the ordinance has no fixed Fine1 and points at a
                // real chart rather than the "NA" entry.
                if (violation.Ordinance.Fine1 == null && 
                    violation.Ordinance.IsSpeeding == true && 
                    violation.Ordinance.Category4 != null && 
                    !violation.Ordinance.Category4.Equals(OrdinanceNoSpeedingChartParameter))
                {
                    var chartKey = violation.Ordinance.Category4.Key;
                    var param = GetChartByKey(chartKey);

                    // Get Max Speed
                    var maxSpeed = GetMaximumSpeedingChartAllowance(param);

                    fine = GetFineBySpeedingChart(param, maxSpeed, LookupTableColumnValue(violation));
                }
                else if (violation.Ordinance.Fine1 == null && 
                         violation.Ordinance.Category4 != null &&
                         !violation.Ordinance.Category4.Equals(OrdinanceNoSpeedingChartParameter) &&
                         violation.Ordinance.Category3 != null &&
                         violation.Ordinance.Category3.Equals(OrdinanceIsOverweightParameter))
                {
                    var chartKey = violation.Ordinance.Category4.Key;
                    var param = GetChartByKey(chartKey);

                    fine = GetFineByOverWeightChart(param, MaximumOverweightAllowanceValue);
                }
                else if (violation.Ordinance.Category8 != null && !violation.Ordinance.Category8.Equals(OrdinanceBondScheduleNaParameter))
                {
                    fine = GetFineFromBondSchedule(violation);
                }
                else
                {
                    fine = base.GetFine(violation);
                }
            }

            // The seat-belt deduction applies to moving, editable violations. A null fine stays
            // null. For example, a chart fine of 150 with a deduction of 10 gives 140.
            if (IncidentInputs.IsSeatbelt.Value
                && IsMovingViolation(violation)
                && !violation.IsReadOnly)
            {
                fine = fine - FineAdjustmentSeatBeltValue;
            }

            return fine;
        }

        /// <summary>
        /// Subclasses decide which violations count as moving, which controls the seat-belt
        /// deduction.
        /// </summary>
        protected abstract bool IsMovingViolation(Violation violation);

        /// <summary>
        /// Looks up the lookup table column value.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <returns>The lookup value.</returns>
        protected abstract string LookupTableColumnValue(Violation violation);

        /// <summary>
        /// Gets the fine based on a <see cref="LookupTable{TRowKey,TColumnKey,TCellValue}" /> representing the speeding chart.
        /// </summary>
        /// <param name="speedingChart">The speeding chart.</param>
        /// <param name="maxSpeed">The Max speed.</param>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The speeding fine amount.</returns>
        protected virtual decimal? GetFineBySpeedingChart(IParameter speedingChart,
                                                          int maxSpeed,
                                                          string columnValue)
        {
            var fine = (decimal?)null;
            var exceedsMaxSpeed = false;

            // A missing difference counts as 0. When the chart's maximum is above 0 and the
            // difference exceeds it, no fine is set.
            var charged = IncidentInputs.Violation.Speeding.Speed.ChargedOverAllowed ?? 0;
            exceedsMaxSpeed = charged > maxSpeed;
            var customCharts = GetCustomLookupTable(speedingChart);

            if (IsOverMaxSpeedMustAppear(speedingChart.Key) && exceedsMaxSpeed)
            {
                fine = null;
            }
            else
            {
                // Passing maxSpeed as maxOver decides whether a too-large difference warns or is
                // clamped silently.
                fine = GetTableCellValue(customCharts, charged, columnValue, maxSpeed);

                // Handle fine increment amount
                if (SpeedingFineIncrementAmountCollection != null && SpeedingFineIncrementAmountCollection.Any(x => x.Key.Equals(speedingChart.Key)))
                {
                    // The per-mile increment is reached only when the maximum is 0 or less,
                    // because a positive maximum with a larger difference has already returned no
                    // fine. For example, with a maximum of 0, a difference of 12, a cell of 100
                    // and an increment of 3, the fine is 100 + 36 = 136.
                    int speedDifference = charged > maxSpeed
                            ? charged - maxSpeed
                            : -1;

                    if (speedDifference > -1)
                    {
                        int incrementalFineAmount;
                        if (TryGetSpeedingFineIncrementalAmountByChart(speedingChart, out incrementalFineAmount))
                        {
                            int incrementalFineAmountValue = incrementalFineAmount*speedDifference;
                            fine = fine + incrementalFineAmountValue;
                        } 
                    }
                }
            }

            return fine;
        }

        protected virtual decimal? GetFineByOverWeightChart(IParameter overWeightChart, int maxOverWeight)
        {
            decimal? fine = null;
            bool exceedsMaxSpeed = false;

            var weight = IncidentInputs.Vehicle.Weight.ChargedOverAllowed ?? 0;
            exceedsMaxSpeed = weight > maxOverWeight;
            // The weight is rounded up to the next multiple of 1000 before the lookup. For
            // example, 2350 becomes 3000 and 4000 stays 4000. The comparison with the maximum uses
            // the weight before rounding.
            weight = ((weight % 1000) > 0) ? (weight + 1000) - (weight % 1000) : weight;
            var customCharts = GetCustomLookupTable(overWeightChart);

            if (!exceedsMaxSpeed)
            {
                // The chart key also serves as the column key. An over-maximum weight gets no
                // fine.
                fine = GetTableCellValue(customCharts, weight, overWeightChart.Key, maxOverWeight);
            }

            return fine;
        }

        /// <summary>
        /// Gets the keys required to lookup the associated <see cref="IParameter" /> Custom
        /// lookup chart. ex. [Chart2]
        /// </summary>
        /// <value>The required custom lookup table keys.</value>
        protected abstract IEnumerable<string> RequiredCustomLookupTableTypeKeys { get; }

        private Violation GetFirstSpeedingViolation()
        {
            Violation result = null;
            // Returns the first speeding violation in enumeration order. Later matches are ignored
            // because result is set only while it is still null.
            foreach (var violation in Violations)
            {
                if (result == null && IsSpeeding(violation.Ordinance))
                {
                    result = violation;
                }
            }

            return result;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not Null required in module.")]
        protected virtual void PopulateSpeedingFields([NotNull] Ticket ticket)
        {
            // Copies every speeding input onto the ticket. ClearSpeedingFields nulls the same five
            // fields for tickets that are not speeding.
            ticket.ChargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
            ticket.PostedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
            ticket.RadarNumber = IncidentInputs.Violation.Speeding.RadarNumber.Value;
            ticket.SafeSpeed = IncidentInputs.Violation.Speeding.Speed.Safe.Value;
            ticket.SpeedDetermination = IncidentInputs.Violation.Speeding.SpeedDetermination.Value;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not Null required in module.")]
        protected virtual void ClearSpeedingFields([NotNull] Ticket ticket)
        {
            ticket.ChargedSpeed = null;
            ticket.PostedSpeed = null;
            ticket.RadarNumber = null;
            ticket.SafeSpeed = null;
            ticket.SpeedDetermination = null;
        }

        public override string IncidentNumberFormat
        {
            get
            {
                // Two incident number parts are joined with no separator. The converters for
                // txtIncidentNumber and txtIncidentNumber2 map onto parts 0 and 1.
                return "{0}{1}";
            }
        }

        protected override TypeConverter GetTypeConverter([NotNull] IInputElement element, [NotNull] Type targetType)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            TypeConverter result;
            // Converters are chosen by element name. The must-appear checkbox maps true and false
            // onto the ticket must-appear and not-must-appear parameters.
            switch (element.Name)
            {
                case "chkMustAppear":
                    result = new BooleanParameterConverter(element, TicketMustAppearParameter, TicketNotMustAppearParameter);
                    break;
                case "txtIncidentNumber":
                    result = new TwoPartIncidentNumberConverter(element, 0, IncidentNumberFormat, true);
                    break;
                case "txtIncidentNumber2":
                    result = new TwoPartIncidentNumberConverter(element, 1, IncidentNumberFormat, true);
                    break;
                default:
                    result = base.GetTypeConverter(element, targetType);
                    break;
            }

            return result;
        }

        #region Validation

        /// <summary>
        ///   Gets a validation regular expression for validating email addresses.
        /// </summary>
        /// <value>
        ///   The email address validation reg ex.
        /// </value>
        protected virtual string EmailAddressAdditionalValidationRegEx
        {
            get
            {
                // Empty by default, which leaves only the base pattern in effect.
                return string.Empty;
            }
        }

        private string EmailAddressValidationRegEx
        {
            get
            {
                // An extra pattern is anchored and offered as an alternative to the base pattern.
                // With no extra pattern, only the base pattern is wrapped in parentheses.
                return string.IsNullOrEmpty(EmailAddressAdditionalValidationRegEx)
                    ? "(" + VALIDATE_EMAIL_ADDRESS_REG_EX_STRING + ")"
                    : "(^" + EmailAddressAdditionalValidationRegEx + "$|" + VALIDATE_EMAIL_ADDRESS_REG_EX_STRING + ")";
            }
        }

        #region Court Date Enabling

        /// <summary>
        /// Gets a value indicating whether [all violations are warning].
        /// </summary>
        /// <value>
        /// <c>true</c> if [all violations are warning]; otherwise, <c>false</c>.
        /// </value>
        protected bool AreAllViolationsWarnings
        {
            get
            {
                // An empty violation list counts as not all warnings. A null IsWarning counts as
                // not a warning.
                return Violations.Any() && Violations.All(x => x.IsWarning ?? false);
            }
        }

        #endregion

        #endregion

        protected virtual string SpeedingChartNoValueMessage
        {
            // Subclasses can replace the chart warning text, and the text must keep both
            // placeholders.
            get { return SPEEDING_CHART_NO_VALUE_MESSAGE; }
        }

        public static string GetOfficerPdGroup([NotNull] IOfficer value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The officer's primary group path is split on '/' and the second segment is used. For
            // example, "/east/unit" gives "EAST". A path with one segment gives an empty string.
            // ToUpper follows the current culture.
            var pathParts = value.PrimaryGroup.GetPath().Split('/');
            var group = string.Empty;

            if (pathParts.Length >= 2)
            {
                group = pathParts[1];
            }

            return group.ToUpper();
        }

        #endregion
    }
}
