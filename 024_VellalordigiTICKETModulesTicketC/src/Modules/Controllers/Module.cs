/*
 * Specializes a ticket module controller for a setup with municipal and circuit courts. Named UI
 * triggers, validations, default values and possible-value lookups are routed to its own handlers
 * by string, and anything it does not handle goes to the base controller. Speeding tickets follow
 * one chain: the ordinance's zone category and the incident's court type give a chart key, the
 * chart key gives a maximum-over allowance from configuration, and that allowance decides
 * must-appear status and the chart-based fine. Court date lists are cached per court type and
 * rebuilt whenever the birth date or incident date changes. A parking citation snapshots four
 * driver license and resolution inputs before overwriting them, and restores only the ones still
 * holding the parking values when parking is turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Pellavel.ModuleManager;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Exceptions;
using DataTicket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
    /// <summary>
    /// Controller for one incident form. All input access goes through the typed IncidentInputs
    /// collection, and configuration values come from ParameterCache.Default lookups made each time
    /// a property is read. The only state this class keeps itself is the two cached court date
    /// lists and the parking citation snapshot.
    /// </summary>
    public class Module : Pellavel.Modules.Controllers.Module
    {
        /// <summary>
        /// Street name values rejected by ValidateAtOrNearStreetName, compared case-insensitively,
        /// so "na" and "n/a" fail as well.
        /// </summary>
        private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE = "NA";
        private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE2 = "N/A";
        /// <summary>
        /// Accepts 1 to 100 characters that are not line breaks. An empty name or a 101-character
        /// name both fail this pattern and produce a "not valid" result.
        /// </summary>
        private const string VALIDATE_ATORNEAR_STREET_NAME_REG_EX_STRING = @"(^.{1,100}$)";
        /// <summary>
        /// The {0} slot receives the speed input's ControlText, so the message names the field
        /// exactly as the user sees it.
        /// </summary>
        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE = @"Please enter a valid value in the '{0}' Speed field.";
        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO = @"Please enter a valid value greater than 0 in the '{0}' Speed field.";
        /// <summary>
        /// Category and key for the incident number format parameter read by
        /// IncidentNumberFormatParameter.
        /// </summary>
        private const string INCIDENT_NUMBER_FORMAT_CATEGORY = "IncidentNumberFormat";
        private const string INCIDENT_NUMBER_FORMAT_KEY = "CurrentFormat";
        /// <summary>
        /// Parameter category that holds the speeding lookup charts.
        /// SpeedingCustomLookupChartParameters reads it and keeps only the keys in
        /// RequiredCustomLookupTableTypeKeys.
        /// </summary>
        public const string CUSTOM_LOOKUP_SPEEDING_CHART_CATEGORY = "CustomLookupTypes";
        /// <summary>
        /// The chart keys pair a zone with a court type. GetCustomLookupSpeedingChartKeyName
        /// returns one of these only when an ordinance's Category4 key is exactly the same string
        /// and its court half matches the incident's court type.
        /// </summary>
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_MUNICIPAL_KEY = "SCHOOLZONE-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_CIRCUIT_KEY = "SCHOOLZONE-CIRCUIT";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_MUNICIPAL_KEY = "30MPH-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_CIRCUIT_KEY = "30MPH-CIRCUIT";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_MUNICIPAL_KEY = "INTERSTATE-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_CIRCUIT_KEY = "INTERSTATE-CIRCUIT";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_MUNICIPAL_KEY = "CONSTRUCTION-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_CIRCUIT_KEY = "CONSTRUCTION-CIRCUIT";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_MUNICIPAL_KEY = "SUPERINTENDENT-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_CIRCUIT_KEY = "SUPERINTENDENT-CIRCUIT";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_MUNICIPAL_KEY = "25MPHRESIDENTIAL-MUNICIPAL";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_CIRCUIT_KEY = "25MPHRESIDENTIAL-CIRCUIT";
        /// <summary>
        /// Column names for the chart fine lookup. LookupTableColumnValue picks HEAVY for
        /// commercial vehicles in a charted zone and AUTO in every other case where a vehicle is
        /// present.
        /// </summary>
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_AUTO_SUB_KEY = "AUTO";
        private const string CUSTOM_LOOKUP_SPEEDING_CHART_HEAVY_SUB_KEY = "HEAVY";
        /// <summary>
        /// Court type keys. GetCourtDatePossibleValues compares against them case-sensitively,
        /// while GetCustomLookupSpeedingChartKeyName compares case-insensitively.
        /// </summary>
        protected const string COURT_TYPES_PARAMETER_CATEGORY = "CourtTypes";
        protected const string COURT_TYPES_PARAMETER_KEY_CIRCUIT = "CIRCUIT";
        protected const string COURT_TYPES_PARAMETER_KEY_MUNICIPAL = "MUNICIPAL";
        /// <summary>
        /// Resolution parameters. The OTHER key is the resolution that a parking citation forces
        /// onto the incident.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_CATEGORY = "TicketResolutions";
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_RELEASED_ON_SCENE = "RELEASED ON SCENE";
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_JAIL = "JAIL";
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_OTHER = "OTHER";
        /// <summary>
        /// Chemical test types. Only the NA entry is used for behavior here: it hides the chemical
        /// test value field.
        /// </summary>
        private const string INCIDENT_CATEGORY_1_PARAMETER_CATEGORY = "IncidentCategories1";
        private const string INCIDENT_CATEGORY_1_PARAMETER_KEY_BREATH = "BREATH";
        private const string INCIDENT_CATEGORY_1_PARAMETER_KEY_PBT = "PBT";
        private const string INCIDENT_CATEGORY_1_PARAMETER_KEY_BLOOD = "BLOOD";
        private const string INCIDENT_CATEGORY_1_PARAMETER_KEY_URINE = "URINE";
        private const string INCIDENT_CATEGORY_1_PARAMETER_KEY_NA = "NA";
        /// <summary>
        /// Incident-level must-appear parameters, set by UpdateDataObject from the tickets on the
        /// incident.
        /// </summary>
        private const string INCIDENT_CATEGORY_2_PARAMETER_CATEGORY = "IncidentCategories2";
        private const string INCIDENT_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR = "MUSTAPPEAR";
        private const string INCIDENT_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR = "NOTMUSTAPPEAR";
        /// <summary>
        /// Court selection categories stored on the incident; exposed through the
        /// IncidentCourtTypeSelection properties.
        /// </summary>
        private const string INCIDENT_CATEGORY_3_PARAMETER_CATEGORY = "IncidentCategories3";
        private const string INCIDENT_CATEGORY_3_PARAMETER_KEY_CIRCUIT = "CIRCUIT";
        private const string INCIDENT_CATEGORY_3_PARAMETER_KEY_MUNICIPAL = "MUNICIPAL";
        /// <summary>
        /// Ordinance Category2 keys that IsOrdinanceIsMustAppear and IsOrdinanceIsNotMustAppear
        /// compare against with an ordinal, case-insensitive match.
        /// </summary>
        private const string ORDINANCE_CATEGORY_2_PARAMETER_CATEGORY = "OrdinanceCategories2";
        private const string ORDINANCE_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR = "MUSTAPPEAR";
        private const string ORDINANCE_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR = "NOTMUSTAPPEAR";
        /// <summary>
        /// Ordinance Category4 keys. They are the same strings as the chart keys above, which is
        /// what lets an ordinance's Category4 key be used directly as a chart key.
        /// </summary>
        private const string ORDINANCE_CATEGORY_4_PARAMETER_CATEGORY = "OrdinanceCategories4";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_SCHOOLZONE_MUNICIPAL = "SCHOOLZONE-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_SCHOOLZONE_CIRCUIT = "SCHOOLZONE-CIRCUIT";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_30MPH_MUNICIPAL = "30MPH-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_30MPH_CIRCUIT = "30MPH-CIRCUIT";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_INTERSTATE_MUNICIPAL = "INTERSTATE-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_INTERSTATE_CIRCUIT = "INTERSTATE-CIRCUIT";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_CONSTRUCTION_MUNICIPAL = "CONSTRUCTION-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_CONSTRUCTION_CIRCUIT = "CONSTRUCTION-CIRCUIT";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_SUPERINTENDENT_MUNICIPAL = "SUPERINTENDENT-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_SUPERINTENDENT_CIRCUIT = "SUPERINTENDENT-CIRCUIT";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_25MPHRESIDENTIAL_MUNICIPAL = "25MPHRESIDENTIAL-MUNICIPAL";
        private const string ORDINANCE_CATEGORY_4_PARAMETER_KEY_25MPHRESIDENTIAL_CIRCUIT = "25MPHRESIDENTIAL-CIRCUIT";
        /// <summary>
        /// Speed zone parameters offered on the ticket. Only construction and superintendent allow
        /// the posted speed to be edited by hand.
        /// </summary>
        private const string TICKET_CATEGORY_1_PARAMETER_CATEGORY = "TicketCategories1";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_URBAN_DISTRICT = "URBAN DISTRICT";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_SCHOOL = "SCHOOL";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_INTERSTATE_75_MPH = "INTERSTATE 75 MPH";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_HIGHWAY_65_MPH = "HIGHWAY 65 MPH";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_CONSTRUCTION = "CONSTRUCTION";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_SUPERINTENDENT = "SUPERINTENDENT";
        private const string TICKET_CATEGORY_1_PARAMETER_KEY_MUNICIPAL_25_MPH = "MUNICIPAL 25 MPH";
        /// <summary>
        /// Ticket-level must-appear values written into each ticket's Category2.
        /// </summary>
        private const string TICKET_CATEGORY_2_PARAMETER_CATEGORY = "TicketCategories2";
        private const string TICKET_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR = "MUSTAPPEAR";
        private const string TICKET_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR = "NOTMUSTAPPEAR";
        /// <summary>
        /// Category whose parameters map a chart key to the maximum speed over the limit, stored as
        /// integer text, at which a speeding ticket becomes must-appear.
        /// </summary>
        private const string SPEED_MAX_OVER_COURT_REQUIRED_CATEGORY = "SpeedingCourtRequiredLogic";
        /// <summary>
        /// Configuration for shifting a court's lead days and for choosing which court date the
        /// dropdown selects by default.
        /// </summary>
        protected const string COURT_LEAD_DAYS_CALCULATION_CATEGORY = "CourtLeadDaysCalculation";
        protected const string COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT_KEY = "CALCULATIONADJUSTMENT";
        protected const string COURT_LEAD_DAYS_CALCULATION_COURT_DATE_DROPDOWN_DEFAULT_SELECTION_INDEX_KEY = "COURTDATEDROPDOWNDEFAULTSELECTIONINDEX";
        /// <summary>
        /// Used when the adjustment parameter is missing, empty or not an integer. A court with 14
        /// lead days then offers dates from 7 days out.
        /// </summary>
        protected const int DEFAULT_COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT = -7;
        /// <summary>
        /// Zero-based, so the default selects the second date in the dropdown when there are at
        /// least two.
        /// </summary>
        protected const int DEFAULT_COURT_DATE_DROPDOWN_SELECTION_INDEX = 1;
        /// <summary>
        /// Lazily filled court date lists. A null value means "not computed yet"; the lists are
        /// reset to null when a date input changes.
        /// </summary>
        private List<DateTime> _PossibleMunicipalCourtDates;
        private List<DateTime> _PossibleCircuitCourtDates;
        /// <summary>
        /// Values captured just before a parking citation overwrites them, so that
        /// RestoreParkingCitationValues can put them back.
        /// </summary>
        private string _ParkingCitationValuesDlClassBefore;
        private string _ParkingCitationValuesDlNumberBefore;
        private IParameter _ParkingCitationValuesDlStateBefore;
        private IParameter _ParkingCitationValuesResolutionBefore;
        /// <summary>
        /// True only between SetParkingCitationValues and the next restore or clear; restore does
        /// nothing while it is false.
        /// </summary>
        private bool _ParkingCitationValuesSet;
        /// <summary>
        /// The incident number is shown as-is, with no prefix or padding around it.
        /// </summary>
        public override string IncidentNumberFormat => "{0}";

        /// <summary>
        /// Both incident number inputs get a plain string converter, so their text is never parsed
        /// as a number. For example, leading zeros are kept. All other elements use the base
        /// converter.
        /// </summary>
        protected override TypeConverter GetTypeConverter([NotNull] IInputElement element, [NotNull] Type targetType)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            if (targetType == null)
            {
                throw new ArgumentNullException(nameof(targetType));
            }

            switch (element.Name)
            {
                case "txtIncidentNumber":
                    return new StringTypeConverter();

                case "txtIncidentNumber2":
                    return new StringTypeConverter();

                default:
                    return base.GetTypeConverter(element, targetType);
            }
        }

        /// <summary>
        /// Dispatches validation by the method name configured on the input. Names not listed here
        /// fall through to the base validator.
        /// </summary>
        protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
        {
            switch (method)
            {
                case "ValidateSpeedingFields":
                    return ValidateSpeedingFields(memberNames);

                case "ValidateAtOrNearStreetName":
                    return ValidateAtOrNearStreetName(checkValue, memberNames);

                default:
                    return base.Validate(method, checkValue, memberNames);
            }
        }

        /// <summary>
        /// This is an iterator, so none of this runs, including the IsSpeeding assignment below,
        /// until the caller enumerates the results. At most one result is yielded per call.
        /// </summary>
        protected IEnumerable<ValidationResult> ValidateSpeedingFields(IEnumerable<string> memberNames)
        {
            // A speeding violation with the speeding flag still off is repaired by turning the
            // flag on. The generic message then asks the user to fill the fields that this
            // reveals.
            if (HasSpeedingViolation && !IncidentInputs.Violation.IsSpeeding.Value)
            {
                IncidentInputs.Violation.IsSpeeding.Value = true;
                yield return new ValidationResult("Please ensure that all speeding fields are populated.", memberNames);
            }
            else if (HasSpeedingViolation)
            {
                // Posted, charged and actual speeds are checked in that order in an else-if chain,
                // and only visible fields are checked. For example, a visible posted speed of 0
                // reports only the "greater than 0" message for that field, and the charged and
                // actual speeds are not examined on this pass.
                var postedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                var chargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
                var actualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
                var postedSpeedName = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;
                var chargedSpeedName = IncidentInputs.Violation.Speeding.Speed.Charged.Input.ControlText;
                var actualSpeedName = IncidentInputs.Violation.Speeding.Speed.Actual.Input.ControlText;
                var isPostedSpeedVisible = IsActuallyVisiblePostedSpeed;
                var isChargedSpeedVisible = IsActuallyVisibleChargedSpeed;
                var isActualSpeedVisible = IsActuallyVisibleActualSpeed;
                // A missing value gets the "valid value" message; a value of zero or below gets
                // the "greater than 0" message.
                if (isPostedSpeedVisible && (postedSpeed == null || !postedSpeed.HasValue))
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, postedSpeedName), memberNames);
                }
                else if (isPostedSpeedVisible && postedSpeed != null && postedSpeed.HasValue && postedSpeed.Value <= 0)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, postedSpeedName), memberNames);
                }
                else if (isChargedSpeedVisible && (chargedSpeed == null || !chargedSpeed.HasValue))
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, chargedSpeedName), memberNames);
                }
                else if (isChargedSpeedVisible && chargedSpeed != null && chargedSpeed.HasValue && chargedSpeed.Value <= 0)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, chargedSpeedName), memberNames);
                }
                else if (isActualSpeedVisible && (actualSpeed == null || !actualSpeed.HasValue))
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, actualSpeedName), memberNames);
                }
                else if (isActualSpeedVisible && actualSpeed != null && actualSpeed.HasValue && actualSpeed.Value <= 0)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, actualSpeedName), memberNames);
                }
            }
        }

        /// <summary>
        /// Unlike the speeding check, these three tests are independent, so one call can yield
        /// several results. For example, "N/A" yields one "not valid" result from the
        /// rejected-value test and passes the length pattern.
        /// </summary>
        protected IEnumerable<ValidationResult> ValidateAtOrNearStreetName(string checkValue, IEnumerable<string> memberNames)
        {
            var atOrNearNameIsRequired =
                IncidentInputs.AtOrNear.Name.IsRequired;
            var atOrNearStreetName = IncidentInputs.AtOrNear.Name.Value;
            var atOrNearStreetNameDescription = IncidentInputs.AtOrNear.Name.Input.Description;
            // The required test only applies when the name input is flagged as required. An empty
            // value on an optional field still goes on to the later checks.
            if (atOrNearNameIsRequired && string.IsNullOrEmpty(atOrNearStreetName))
            {
                yield return new ValidationResult(@"You must enter a value for the """ + atOrNearStreetNameDescription +
                                                  @""" field.", memberNames);
            }
            // This comparison uses the current culture and ignores case.
            if (atOrNearStreetName.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE, StringComparison.CurrentCultureIgnoreCase) || atOrNearStreetName.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE2, StringComparison.CurrentCultureIgnoreCase))
            {
                yield return new ValidationResult(@"The """ + atOrNearStreetNameDescription + @""" field is not valid.",
                    memberNames);
            }
            // Length rule: anything outside 1 to 100 characters is reported with the same "not
            // valid" text as the rejected values.
            if (!Regex.IsMatch(atOrNearStreetName, VALIDATE_ATORNEAR_STREET_NAME_REG_EX_STRING))
            {
                yield return new ValidationResult(@"The """ + atOrNearStreetNameDescription + @""" field is not valid.",
                    memberNames);
            }
        }

        /// <summary>
        /// Reports an error only when the field is required and empty. Any non-empty text is
        /// accepted; its format is not checked.
        /// </summary>
        protected override IEnumerable<ValidationResult> ValidateChemTestValue(IEnumerable<string> memberNames)
        {
            if (IncidentInputs.ChemTestValue.Input.IsRequired && string.IsNullOrEmpty(IncidentInputs.ChemTestValue.Value))
            {
                yield return new ValidationResult(@"Please enter a valid value for the chemical test value.",
                    memberNames);
            }
        }

        /// <summary>
        /// Membership is tested with an exact, case-sensitive match, so "No DL" is not treated as a
        /// missing license. The first entry is also the number written by a parking citation, so
        /// the order of this list matters.
        /// </summary>
        protected override IEnumerable<string> NoDlNumberCheckValues =>
            new[]
            {
                "NO DL",
                "NONE"
            };

        /// <summary>
        /// Tag numbers that mean the vehicle has no usable tag. A match forces the tag state to the
        /// no-tag state, drops the tag state requirement, and makes the VIN required.
        /// </summary>
        protected override IEnumerable<string> NoTagNumberCheckValues =>
            new[]
            {
                "NO TAG",
                "TEMP TAG",
                "PAPER TAG",
                "NONE"
            };

        /// <summary>
        /// The tag state input is the one that TriggerTagNumberCheckOverride forces or resets.
        /// </summary>
        protected IInputInfo<IParameter> NoTagNumberCheckTagState => IncidentInputs.Vehicle.Tag.State;

        /// <summary>
        /// Only the tag state becomes optional when the tag number is one of the no-tag values.
        /// </summary>
        protected override IEnumerable<IInputInfo> NoTagNumberRequiredFields => new List<IInputInfo>()
            {
                IncidentInputs.Vehicle.Tag.State
            };

        /// <summary>
        /// Zones in which the posted speed stays editable after it is filled. Zones are matched
        /// with Equals in TriggerOverrideSetPostedSpeed.
        /// </summary>
        protected override IEnumerable<IParameter> GetEditableSpeedZones =>
            new List<IParameter>()
            {
                TicketSpeedZoneConstructionParameter,
                TicketSpeedZoneSuperintendentParameter
            };

        /// <summary>
        /// Looked up on every read; no value is cached.
        /// </summary>
        protected virtual IParameter IncidentNumberFormatParameter =>
            ParameterCache.Default.Lookup(INCIDENT_NUMBER_FORMAT_CATEGORY, INCIDENT_NUMBER_FORMAT_KEY);

        /// <summary>
        /// Routes named UI triggers. Most handlers return null. "IsSpeeding" returns
        /// bool.ToString(), which is "True" or "False", and "VehicleInvolved" passes on the base
        /// trigger's result.
        /// </summary>
        protected override string TriggerFired(string method, string oldValue, string newValue)
        {
            string result = null;
            switch (method)
            {
                case "DLNumberCheck":
                    TriggerDlNumberCheckOverride(newValue);
                    break;

                case "DLStateCheck":
                    TriggerDlStateCheckOverride(newValue);
                    break;

                case "TagNumberCheck":
                    TriggerTagNumberCheckOverride(newValue);
                    break;

                case "ParkingCitation":
                    TriggerParkingCitation();
                    break;

                // The string result lets the caller bind the speeding flag directly from this
                // trigger.
                case "IsSpeeding":
                    result = TriggerOverrideIsSpeeding().ToString();
                    break;

                case "SetPostedSpeed":
                    TriggerOverrideSetPostedSpeed();
                    break;

                case "SetChargedSpeed":
                    TriggerOverrideSetChargedSpeed();
                    break;

                case "SetupSpeedingControls":
                    TriggerSetupSpeedingControls();
                    break;

                case "SetupChemTestValue":
                    TriggerSetupChemTestValue();
                    break;

                case "UpdateTagFields":
                    TriggerUpdateTagFields();
                    break;

                case "DateOfBirthChanged":
                    TriggerDateOfBirthChanged();
                    break;

                case "IncidentDateChanged":
                    TriggerIncidentDateChanged();
                    break;

                case "ValidateVehicleStyle":
                    TriggerValidateVehicleStyle(newValue);
                    break;

                case "UpdateVinRequired":
                    TriggerUpdateVinRequired(newValue);
                    break;

                case "VehicleInvolved":
                    result = TriggerVehicleInvolvedOverride(method, oldValue, newValue);
                    break;

                // Unknown trigger names, including "UpdateCourtDates" raised by
                // ForceRecalculationOfPossibleCourtDates, are handled by the base class.
                default:
                    result = base.TriggerFired(method, oldValue, newValue);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reveals the vehicle section when a construction or superintendent zone is chosen and no
        /// vehicle style has been picked. For all other zones, or when a style is already selected,
        /// it does nothing.
        /// </summary>
        protected void TriggerValidateVehicleStyle(string checkValue)
        {
            var incidentSpeedZone = IncidentInputs.Violation.SpeedZone.Value;
            if (incidentSpeedZone == null || string.IsNullOrEmpty(incidentSpeedZone.Key))
            {
                return;
            }

            // IParameter is an interface, so != is a reference comparison. The zone matches only
            // when it is the same object that the cache lookup returns.
            if (TicketSpeedZoneConstructionParameter != incidentSpeedZone && TicketSpeedZoneSuperintendentParameter != incidentSpeedZone)
            {
                return;
            }

            var vehicleStyle = IncidentInputs.Vehicle.Style.Value;
            // if not selected
            if (vehicleStyle == null)
            {
                // show vehicle information
                if (!IncidentInputs.Vehicle.IsActuallyVisible())
                {
                    IncidentInputs.Vehicle.IsVisible = true;
                }
                // set involved checkbox so it is clear
                // we should now show the vehicle information
                if (!IncidentInputs.Vehicle.IsInvolved.Value)
                {
                    IncidentInputs.Vehicle.IsInvolved.Value = true;
                }
            }
        }

        /// <summary>
        /// Example: "TEMP TAG" makes the VIN required, while "temp tag" or a real plate number
        /// makes it optional, because the match is case-sensitive.
        /// </summary>
        protected void TriggerUpdateVinRequired(string checkValue)
        {
            var checkNoTagNumber = NoTagNumberCheckValues.Contains(checkValue);
            if (checkNoTagNumber)
            {
                IncidentInputs.Vehicle.Vin.IsRequired = true;
            }
            else
            {
                IncidentInputs.Vehicle.Vin.IsRequired = false;
            }
        }

        /// <summary>
        /// True when the user is working on a violation that was already added, rather than picking
        /// a new ordinance.
        /// </summary>
        protected bool IsOrdinanceFromAlreadyAddedViolation()
        {
            return (ViolationsController.SelectedViolation != null);
        }

        /// <summary>
        /// The ordinance comes from the selected existing violation when there is one, otherwise
        /// from the ordinance being picked. With neither, the result is false.
        /// </summary>
        protected bool TriggerOverrideIsSpeeding()
        {
            var result = false;
            var isOrdinanceFromAlreadyAddedViolation = IsOrdinanceFromAlreadyAddedViolation();
            var ordinance = isOrdinanceFromAlreadyAddedViolation ? ViolationsController.SelectedViolation.Ordinance : ViolationsController.SelectedOrdinance;
            result = (ordinance != null) && Ticket.Modules.Controllers.TicketModule.IsSpeeding(ordinance);

            return result;
        }

        /// <summary>
        /// Fills posted and charged speeds from the chosen speed zone, or clears them when no zone
        /// is chosen.
        /// </summary>
        protected void TriggerOverrideSetPostedSpeed()
        {
            if ((IncidentInputs.Violation.SpeedZone != null) && (!string.IsNullOrEmpty(IncidentInputs.Violation.SpeedZone.Input.Value)))
            {
                var speedZone = GetSpeedZoneParameter(IncidentInputs.Violation.SpeedZone.Input.Value);
                IncidentInputs.Violation.Speeding.Speed.Allowed.IsEditable = true;
                // Allowed speed is made editable first so the value can be written. The zone
                // description is the posted speed, and "0" is used when the zone has no
                // description.
                IncidentInputs.Violation.Speeding.Speed.Allowed.Input.Value = ((speedZone != null) && (!string.IsNullOrEmpty(speedZone.Description))) ? speedZone.Description : SpeedZoneAllDefaultPostedSpeed;
                IncidentInputs.Violation.Speeding.Speed.Charged.IsEditable = true;
                IncidentInputs.Violation.Speeding.Speed.Charged.Value = 0;
                // The final editability depends on the zone. For example, a construction zone
                // leaves the posted speed editable, while a school zone locks it after filling. A
                // zone that cannot be looked up matches nothing and is locked.
                IncidentInputs.Violation.Speeding.Speed.Allowed.IsEditable = GetEditableSpeedZones.Any((x) => x.Equals(speedZone));
            }
            else
            {
                // Fields are unlocked before clearing, so a value locked by an earlier zone can
                // still be cleared.
                IncidentInputs.Violation.Speeding.Speed.Allowed.IsEditable = true;
                IncidentInputs.Violation.Speeding.Speed.Allowed.TryClearValue();
                IncidentInputs.Violation.Speeding.Speed.Charged.IsEditable = true;
                IncidentInputs.Violation.Speeding.Speed.Charged.TryClearValue();
            }
        }

        /// <summary>
        /// Resets the charged speed to "0" whenever a zone is selected; with no zone, the charged
        /// speed is left unchanged.
        /// </summary>
        protected void TriggerOverrideSetChargedSpeed()
        {
            if ((IncidentInputs.Violation.SpeedZone != null) && (!string.IsNullOrEmpty(IncidentInputs.Violation.SpeedZone.Input.Value)))
            {
                var speedZone = GetSpeedZoneParameter(IncidentInputs.Violation.SpeedZone.Input.Value);
                IncidentInputs.Violation.Speeding.Speed.Charged.Input.Value = SpeedZoneAllDefaultChargedSpeed;
            }
        }

        /// <summary>
        /// Empties every speeding input and unlocks posted and charged speeds. Called when the
        /// chosen ordinance is not a speeding one, so stale speeds do not stay on the ticket.
        /// </summary>
        protected void ClearSpeedingInputControls()
        {
            IncidentInputs.Violation.SpeedZone.TryClearValue();
            IncidentInputs.Violation.Speeding.Speed.Allowed.IsEditable = true;
            IncidentInputs.Violation.Speeding.Speed.Allowed.TryClearValue();
            IncidentInputs.Violation.Speeding.Speed.Charged.IsEditable = true;
            IncidentInputs.Violation.Speeding.Speed.Charged.TryClearValue();
            IncidentInputs.Violation.Speeding.Speed.Actual.TryClearValue();
            // Speed determination is cleared through the info, through the input, and then set to
            // an empty string, so every layer ends up blank.
            IncidentInputs.Violation.Speeding.SpeedDetermination.TryClearValue();
            IncidentInputs.Violation.Speeding.SpeedDetermination.Input.ClearValue();
            IncidentInputs.Violation.Speeding.SpeedDetermination.Input.Value = string.Empty;
            IncidentInputs.Violation.Speeding.RadarNumber.TryClearValue();
            IncidentInputs.Violation.Speeding.SpeedDeterminationDistance.TryClearValue();
        }

        /// <summary>
        /// Shows or hides the speeding and speed zone sections according to the current ordinance,
        /// refreshes the lidar fields, and locks both sections when reviewing a violation that was
        /// already added.
        /// </summary>
        protected void TriggerSetupSpeedingControls()
        {
            var isSpeeding = TriggerOverrideIsSpeeding();
            var isOrdinanceFromAlreadyAddedViolation = IsOrdinanceFromAlreadyAddedViolation();
            IncidentInputs.Violation.Speeding.IsVisible = isSpeeding;
            IncidentInputs.Violation.SpeedZone.IsVisible = isSpeeding;
            TriggerSetLidarVisible();
            if (!isSpeeding)
            {
                ClearSpeedingInputControls();
            }

            // An existing speeding violation is shown read-only. Every other case, including
            // non-speeding, leaves the sections editable.
            if ((isSpeeding) && (isOrdinanceFromAlreadyAddedViolation))
            {
                IncidentInputs.Violation.Speeding.IsEditable = false;
                IncidentInputs.Violation.SpeedZone.IsEditable = false;
            }
            else
            {
                IncidentInputs.Violation.Speeding.IsEditable = true;
                IncidentInputs.Violation.SpeedZone.IsEditable = true;
            }
        }

        /// <summary>
        /// Left empty to turn off the base behavior for commercial vehicle and overweight fields,
        /// which this module does not use.
        /// </summary>
        protected override void TriggerUpdateCommVehFields()
        {
        }

        protected override void UpdateOverweightFields()
        {
        }

        /// <summary>
        /// The default selection runs after the base rebuilds the list, so it sees the new items.
        /// It never replaces a date the user already chose.
        /// </summary>
        protected override void TriggerUpdateCourtDates()
        {
            base.TriggerUpdateCourtDates();
            SelectDefaultCourtDateDropDownValue();
        }

        protected override void TriggerSetCourtDateDropDownVisible()
        {
            base.TriggerSetCourtDateDropDownVisible();
            SelectDefaultCourtDateDropDownValue();
        }

        /// <summary>
        /// Empty overrides: this module drives chem test visibility through
        /// TriggerSetupChemTestValue, sets posted speed through TriggerOverrideSetPostedSpeed, and
        /// does not change seat belt enabling.
        /// </summary>
        protected override void TriggerSetChemTestVisible()
        {
        }

        /// <summary>
        /// Radar number and measured distance are shown only when the violation is speeding and the
        /// speed determination key is "LIDAR", compared without regard to case. Any other method,
        /// or no method, hides them.
        /// </summary>
        protected void TriggerSetLidarVisible()
        {
            var lidarIsNeeded = false;
            var isSpeeding = TriggerOverrideIsSpeeding();
            if ((IncidentInputs.Violation.Speeding.SpeedDetermination != null) && (IncidentInputs.Violation.Speeding.SpeedDetermination.Value != null) && (IncidentInputs.Violation.Speeding.SpeedDetermination.Value.Key.Equals("LIDAR", StringComparison.CurrentCultureIgnoreCase)))
            {
                if (isSpeeding)
                {
                    lidarIsNeeded = true;
                }
            }

            // Null checks let a form that omits these inputs skip the visibility update without
            // failing.
            if ((IncidentInputs.Violation.Speeding.RadarNumber != null) && (IncidentInputs.Violation.Speeding.RadarNumber.Input != null))
            {
                IncidentInputs.Violation.Speeding.RadarNumber.IsVisible = lidarIsNeeded;
            }

            if ((IncidentInputs.Violation.Speeding.SpeedDeterminationDistance != null) && (IncidentInputs.Violation.Speeding.SpeedDeterminationDistance.Input != null))
            {
                IncidentInputs.Violation.Speeding.SpeedDeterminationDistance.IsVisible = lidarIsNeeded;
            }
        }

        protected override void TriggerSetPostedSpeed()
        {
        }

        /// <summary>
        /// Reads the license number from the input itself rather than from the trigger argument. It
        /// sets which fields are required and, for a no-license number, moves the license state to
        /// the no-license state.
        /// </summary>
        protected void TriggerDlNumberCheckOverride(string checkValue)
        {
            var checkNoDlNumber = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value);
            var isChecked = IsParkingChecked;
            // Parking citations never require license fields, whatever number is entered.
            if (isChecked)
            {
                foreach (var item in NoDlNumberRequiredFields)
                {
                    item.IsRequired = false;
                }
            }
            else
            {
                if (checkNoDlNumber)
                {
                    foreach (var item in NoDlNumberRequiredFields)
                    {
                        item.IsRequired = false;
                    }
                }
                else
                {
                    foreach (var item in NoDlNumberRequiredFields)
                    {
                        item.IsRequired = true;
                    }
                }

                // Outside parking, a state left at the no-license value from an earlier no-license
                // entry is reset, so a real number does not keep that state.
                if (NoDlNumberStateValue.Equals(IncidentInputs.DriverLicense.State.Value))
                {
                    IncidentInputs.DriverLicense.State.ResetValue();
                }
            }

            // Example: number "NONE" with the state still at the default defendant state, or unset
            // while no default is configured, is forced to the no-license state. A state the user
            // picked is left alone.
            if (checkNoDlNumber)
            {
                if (((IncidentInputs.DriverLicense.State.Value != null) && (IncidentInputs.DriverLicense.State.Value.Key.Equals(DefaultDefendantDlState, StringComparison.CurrentCultureIgnoreCase) || DefaultDefendantDlState.Equals(string.Empty))) ||
                    ((IncidentInputs.DriverLicense.State.Value == null) && ((DefaultDefendantDlState == null) || (DefaultDefendantDlState.Equals(string.Empty)))))
                {
                    IncidentInputs.DriverLicense.State.ForceSetValue(NoDlNumberStateValue);
                }
            }
        }

        /// <summary>
        /// A no-license state or a parking violation makes the listed fields optional, and each
        /// state-dependent default receives the same flag.
        /// </summary>
        protected void TriggerDlStateCheckOverride(string checkValue)
        {
            var checkNoDlState = NoDlStateCheckValues.Contains(checkValue) || IncidentInputs.Violation.IsParking.Value;
            foreach (var item in NoDlStateRequiredFields)
            {
                item.IsRequired = !checkNoDlState;
            }

            foreach (var item in DlStateFieldDefaults)
            {
                item.SetValue(checkNoDlState);
            }
        }

        /// <summary>
        /// Keeps the tag state and its required flag in step with the tag number. For example,
        /// "PAPER TAG" turns a default or empty state into the no-tag state and makes it optional.
        /// Changing the number to a real plate then puts the default state back and makes it
        /// required again.
        /// </summary>
        protected void TriggerTagNumberCheckOverride(string checkValue)
        {
            var checkNoTagNumber = NoTagNumberCheckValues.Contains(checkValue);
            if (checkNoTagNumber)
            {
                // Only a state that is still the default, or unset when no default exists, is
                // replaced; a state the user chose is kept.
                if (((NoTagNumberCheckTagState.Value != null) && NoTagNumberCheckTagState.Value.Key.Equals(DefaultVehicleTagState, StringComparison.CurrentCultureIgnoreCase)) ||
                    ((NoTagNumberCheckTagState.Value == null) && DefaultVehicleTagState.Equals(string.Empty)))
                {
                    NoTagNumberCheckTagState.ForceSetValue(NoTagNumberStateValue);
                }
            }
            else
            {
                // need to clear this state since this condition is usually being passed for EV and these cases we want to wipe the state out
                // Per C#:332667 we need to make sure this clears out so we do not set odd tag states
                if ((NoTagNumberCheckTagState.Value != null) && NoTagNumberCheckTagState.Value.Key.Equals(NoTagNumberStateValue.Key, StringComparison.CurrentCultureIgnoreCase))
                {
                    NoTagNumberCheckTagState.ForceSetValue(DefaultVehicleTagState);
                }
            }

            foreach (var item in NoTagNumberRequiredFields)
            {
                item.IsRequired = !checkNoTagNumber;
            }
        }

        /// <summary>
        /// Parking on applies the parking values and keeps the previous ones; parking off restores
        /// them.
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
        /// The value field appears only when a test type other than NA is chosen. The NA key
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        protected void TriggerSetupChemTestValue()
        {
            if (IncidentInputs.ChemTestType.Value != null && IncidentChemTestNAParameter != null && IncidentInputs.ChemTestType.Value.Key.Equals(IncidentChemTestNAParameter.Key))
            {
                IncidentInputs.ChemTestValue.IsVisible = false;
            }
            else if (IncidentInputs.ChemTestType.Value != null)
            {
                IncidentInputs.ChemTestValue.IsVisible = true;
            }
            else
            {
                IncidentInputs.ChemTestValue.IsVisible = false;
            }
        }

        /// <summary>
        /// Sets the must-appear checkbox and its editability from the selected ordinance. A changed
        /// value takes the ordinance's rule; an unchanged value takes the warning flag and the
        /// checkbox's current state into account.
        /// </summary>
        protected override void TriggerUpdateOrdinanceMustAppear(string oldValue, string newValue)
        {
            var selectedOrdinance = ViolationsController.SelectedOrdinance;

            var selectedOrdinanceMustAppear = (selectedOrdinance != null) && (IsOrdinanceIsMustAppear(selectedOrdinance));
            var isMustAppear = IncidentInputs.Violation.IsMustAppear;
            var isWarning = IncidentInputs.Violation.IsWarning.Value;
            // On change: a must-appear ordinance checks the box. The box stays editable only when
            // must-appear ordinances are configured as editable, or when the ordinance is not
            // must-appear.
            if (!oldValue.Equals(newValue))
            {
                _IsMustAppear = selectedOrdinanceMustAppear;
                isMustAppear.Input.Value = _IsMustAppear.ToString();
                if (IsMustAppearOrdinanceEditable)
                {
                    isMustAppear.IsEditable = true;
                }
                else
                {
                    isMustAppear.IsEditable = !_IsMustAppear;
                }
            }
            else
            {
                // A must-appear ordinance that may not be edited is forced on and locked, unless
                // the violation is a warning, in which case it is forced off and left editable.
                if ((selectedOrdinanceMustAppear == true) && (!IsMustAppearOrdinanceEditable))
                {
                    if (isWarning)
                    {
                        _IsMustAppear = false;
                        isMustAppear.IsEditable = !_IsMustAppear;
                        isMustAppear.Input.Value = _IsMustAppear.ToString();
                    }
                    else
                    {
                        _IsMustAppear = true;
                        isMustAppear.IsEditable = !_IsMustAppear;
                        isMustAppear.Input.Value = _IsMustAppear.ToString();
                    }
                }
                else
                {
                    // Here the field follows the checkbox. A checked box sets the field to true
                    // without writing the input; an unchecked box keeps it false and writes
                    // "False" back.
                    isMustAppear.IsEditable = true;
                    _IsMustAppear = false;
                    if (_IsMustAppear !=
                        isMustAppear
                            .Value) // This acts as if we are switching it to must appear to close the loop
                    {
                        _IsMustAppear = true;
                    }
                    else
                    {
                        isMustAppear.Input.Value = false
                            .ToString();
                    }
                }
            }
        }

        protected override void TriggerUpdateSeatBeltEnabled()
        {
        }

        /// <summary>
        /// Tag state and expiration month and year are required unless the number is one of the
        /// three tag placeholders. Unlike NoTagNumberCheckValues, "NONE" is not in this list, so it
        /// still requires them.
        /// </summary>
        protected void TriggerUpdateTagFields()
        {
            var tagOptions = new string[] { "TEMP TAG", "NO TAG", "PAPER TAG" };
            var tagState = !tagOptions.Contains(IncidentInputs.Vehicle.Tag.Number.Input.Value);
            IncidentInputs.Vehicle.Tag.State.IsRequired = tagState;
            IncidentInputs.Vehicle.Tag.Expiration.Month.IsRequired = tagState;
            IncidentInputs.Vehicle.Tag.Expiration.Year.IsRequired = tagState;
        }

        /// <summary>
        /// The base trigger runs first, and its result is returned unchanged. Only a real
        /// transition, after parsing with BooleanValueOfString, changes the tag state.
        /// </summary>
        protected string TriggerVehicleInvolvedOverride(string method, string oldValue, string newValue)
        {
            var oldBool = BooleanValueOfString(oldValue);
            var newBool = BooleanValueOfString(newValue);
            var result = base.TriggerFired(method, oldValue, newValue);
            // Example: "true" to "no" sets the tag state to the NA state key; "0" to "Yes"
            // restores the input's default. Any exception from either step is swallowed, so this
            // trigger never fails because of the tag state.
            if (oldBool != newBool)
            {
                if ((oldBool == true) && (newBool == false))
                {
                    try
                    {
                        IncidentInputs.Vehicle.Tag.State.ClearValue();
                        IncidentInputs.Vehicle.Tag.State.TrySetValue(null, StatesValueNA.Key);
                    }

                    catch
                    {
                    }
                }
                else if ((oldBool == false) && (newBool == true))
                {
                    try
                    {
                        IncidentInputs.Vehicle.Tag.State.TrySetValue(null, IncidentInputs.Vehicle.Tag.State.Input.DefaultValue);
                    }

                    catch
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Court dates depend on these dates, so both cached lists and the dropdown's possible
        /// values are discarded and rebuilt.
        /// </summary>
        protected void TriggerDateOfBirthChanged()
        {
            ForceRecalculationOfPossibleCourtDates();
        }

        protected void TriggerIncidentDateChanged()
        {
            ForceRecalculationOfPossibleCourtDates();
        }

        /// <summary>
        /// Null makes the next read of PossibleMunicipalCourtDates or PossibleCircuitCourtDates
        /// compute the list again.
        /// </summary>
        protected void ClearPossibleCourtDatesListAlreadyCalculated()
        {
            _PossibleMunicipalCourtDates = null;
            _PossibleCircuitCourtDates = null;
        }

        /// <summary>
        /// Emptying the possible-values string makes the dropdown resolve its source again instead
        /// of reusing the old one.
        /// </summary>
        protected void ClearPossibleCourtDatesValuesStringAlreadyDetermined()
        {
            IncidentInputs.Violation.CourtDateDropDown.Input.PossibleValues = string.Empty;
        }

        /// <summary>
        /// Both clears must come before the trigger. Otherwise the rebuild would reuse the old
        /// lists.
        /// </summary>
        protected void ForceRecalculationOfPossibleCourtDates()
        {
            ClearPossibleCourtDatesListAlreadyCalculated();
            ClearPossibleCourtDatesValuesStringAlreadyDetermined();
            TriggerFired("UpdateCourtDates", string.Empty, string.Empty);
        }

        /// <summary>
        /// The at-or-near type defaults to the address type, with key "ADD".
        /// </summary>
        public override IParameter DefaultAtOrNearTypeParameter => ParameterCache.Default.Lookup("AtOrNearTypes", "ADD");

        /// <summary>
        /// "PreviousAtOrNearTravelDirection" carries over the previous incident's direction.
        /// "PreviousRadarNumber" returns null when reviewing an existing violation so nothing is
        /// carried over, and otherwise uses the base default.
        /// </summary>
        protected override string GetDefaultValue(string method)
        {
            switch (method)
            {
                case "PreviousAtOrNearTravelDirection":
                    return GetPreviousAtOrNearTravelDirection();

                case "PreviousRadarNumber":
                    if (IsOrdinanceFromAlreadyAddedViolation())
                    {
                        return null;
                    }
                    break;

                default:
                    break;
            }

            return base.GetDefaultValue(method);
        }

        /// <summary>
        /// Prefers the first court whose type is municipal, otherwise the first court in the cache,
        /// and throws only when the cache has no courts.
        /// </summary>
        protected override ICourt DefaultCourt
        {
            get
            {
                var result = CourtCache.Default.FirstOrDefault((m) => m.CourtTypeParameterId == MunicipalCourtTypeParameter.ParameterId) ?? CourtCache.Default.FirstOrDefault();
                if (result == null)
                {
                    throw new InvalidOperationException("Unable to determine default court");
                }

                return result;
            }
        }

        /// <summary>
        /// Selects a default court date only when the dropdown has items and no date is set, so it
        /// never replaces the user's choice.
        /// </summary>
        protected void SelectDefaultCourtDateDropDownValue()
        {
            var itemsSourceCount = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().Count();
            if (itemsSourceCount > 0)
            {
                object firstValue = null;
                // select second date by default
                var index = GetCourtDateDropDownDefaultSelectionIndex();
                // The configured index is used only when it is within range. For example, with 3
                // dates and index 1 the second date is picked; with 1 date, or with index 0 or a
                // negative index, the first date is used.
                if ((index > 0) && (index < itemsSourceCount))
                {
                    firstValue = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.GetElementAt(index);
                }
                else
                {
                    firstValue = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().First();
                }

                // Only DateTime items are written into the dropdown; any other item type is
                // ignored.
                if ((firstValue != null) && (firstValue is DateTime))
                {
                    if (IncidentInputs.Violation.CourtDateDropDown.Exists && IncidentInputs.Violation.CourtDateDropDown.Value.HasValue == false)
                    {
                        IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, firstValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no previous incident, no location, or an empty direction, so
        /// the field then gets no default.
        /// </summary>
        protected string GetPreviousAtOrNearTravelDirection()
        {
            string result = null;
            if ((PreviousIncident != null) && (PreviousIncident.AtOrNear != null) && (!string.IsNullOrEmpty(PreviousIncident.AtOrNear.TravelDirection)))
            {
                result = PreviousIncident.AtOrNear.TravelDirection;
            }

            return result;
        }

        /// <summary>
        /// An ordinance is offered only when its court type matches the selected court. A selected
        /// court that is neither circuit nor municipal allows no ordinances.
        /// </summary>
        protected override bool IsOrdinanceValid(IOrdinance value)
        {
            var result = false;
            if (IsCourtSelectionCircuit())
            {
                if (IsOrdinanceCircuitCourt(value))
                {
                    result = true;
                }
            }
            else if (IsCourtSelectionMunicipal())
            {
                if (IsOrdinanceMunicipalCourt(value))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Court type keys are compared case-insensitively with the current culture. An ordinance
        /// with no court type never matches.
        /// </summary>
        protected bool IsOrdinanceCircuitCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return (value.CourtType != null) && (CircuitCourtTypeParameter != null) && (value.CourtType.Key.Equals(CircuitCourtTypeParameter.Key, StringComparison.CurrentCultureIgnoreCase));
        }

        protected bool IsOrdinanceMunicipalCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return (value.CourtType != null) && (MunicipalCourtTypeParameter != null) && (value.CourtType.Key.Equals(MunicipalCourtTypeParameter.Key, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The Category2 key is compared ordinally, ignoring case. A missing Category2 or parameter
        /// gives false in both directions, so an ordinance can be neither must-appear nor
        /// not-must-appear.
        /// </summary>
        protected bool IsOrdinanceIsMustAppear([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            }

            return (value.Category2 != null) && (OrdinanceMustAppearParameter != null) &&
                         (value.Category2.Key.Equals(OrdinanceMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
        }

        protected bool IsOrdinanceIsNotMustAppear([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            }

            return (value.Category2 != null) && (OrdinanceNotMustAppearParameter != null) && (value.Category2.Key.Equals(OrdinanceNotMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Moves forward within the visible pages only. The last visible page returns null, and an
        /// empty list also gives null.
        /// </summary>
        protected override Page GetNextPage([NotNull] Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            var visiblePages = VisiblePages;
            // A page that is not visible gives index -1, so the result is the first visible page.
            var index = visiblePages.IndexOf(page);
            return index < (visiblePages.Count - 1) ? visiblePages[index + 1] : null;
        }

        /// <summary>
        /// Marks the incident must-appear when at least one ticket that is not a warning is
        /// must-appear. For example, a must-appear warning plus a non-must-appear ticket leaves the
        /// incident not-must-appear.
        /// </summary>
        protected override void UpdateDataObject(Incident dataObject)
        {
            base.UpdateDataObject(dataObject);
            var isMajorViolation = DataObject.Tickets.Any(n => !n.IsWarning.GetValueOrDefault() && IsTicketIsMustAppear(n));
            // Is Must Appear if any Tickets are there, otherwise if all tickets are warnings, then show not must
            dataObject.Category2 = isMajorViolation ? IncidentMustAppearParameter : IncidentNotMustAppearParameter;
        }

        /// <summary>
        /// Overweight handling is switched off: both allowances are zero and no violation counts as
        /// overweight.
        /// </summary>
        protected override int MaximumOverweightAllowanceValue => 0;

        protected override int MinimumOverweightAllowanceValue => 0;

        protected override bool HasOverweightViolation => false;

        /// <summary>
        /// A null traffic flag counts as not moving, so no seat belt adjustment is applied to its
        /// fine.
        /// </summary>
        protected override bool IsMovingViolation(Ticket.Modules.Violations.Violation violation)
        {
            return violation.Ordinance.IsTraffic ?? false;
        }

        /// <summary>
        /// Picks the speeding chart column for a violation. It returns an empty string when there
        /// is no data object or vehicle, HEAVY for a commercial vehicle in a charted zone, and AUTO
        /// otherwise, including when no chart key matches.
        /// </summary>
        protected override string LookupTableColumnValue(Ticket.Modules.Violations.Violation violation)
        {
            var result = string.Empty;

            if (DataObject != null && DataObject.Vehicle != null)
            {
                switch (GetCustomLookupSpeedingChartKeyName(violation.Ordinance))
                {
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_CIRCUIT_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_CIRCUIT_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_CIRCUIT_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_CIRCUIT_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_CIRCUIT_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_MUNICIPAL_KEY:
                    case CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_CIRCUIT_KEY:
                        result = ((DataObject.Vehicle.IsCommercial ?? false) ? CUSTOM_LOOKUP_SPEEDING_CHART_HEAVY_SUB_KEY: CUSTOM_LOOKUP_SPEEDING_CHART_AUTO_SUB_KEY);
                        break;

                    default:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_AUTO_SUB_KEY;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when it derives a non-empty category key from the ordinance and the
        /// configured maximum allowance for that key is greater than zero.
        /// </summary>
        protected bool GetIsOverMaxSpeedMustAppear(IOrdinance ordinanceValue)
        {
            bool result = false;
            string ordinanceCourtCategory = (((ordinanceValue != null) && (ordinanceValue.Category4 != null) && (string.IsNullOrEmpty(ordinanceValue.Category4.Key))) ? ordinanceValue.Category4.Key : string.Empty);
            if (!(string.IsNullOrEmpty(ordinanceCourtCategory)))
            {
                result = IsOverMaxSpeedMustAppear(ordinanceCourtCategory);
            }

            return result;
        }

        /// <summary>
        /// Any positive configured allowance means the chart can make a ticket must-appear. For
        /// example, text "15" gives true and "0" gives false.
        /// </summary>
        protected override bool IsOverMaxSpeedMustAppear(string chartKey)
        {
            var result = false;
            var maximumSpeedingChartAllowance = GetMaximumSpeedingChartAllowance(chartKey);
            if (maximumSpeedingChartAllowance > 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds the speeding chart key from the incident's court type and the ordinance's
        /// Category4 key. It returns an empty string when they do not pair up.
        /// </summary>
        protected string GetCustomLookupSpeedingChartKeyName(IOrdinance ordinanceValue)
        {
            var result = string.Empty;
            var incidentCourtTypeKey = IncidentInputs.CourtType.Value.Key;
            string ordinanceCourtCategory = ((ordinanceValue != null) && (ordinanceValue.Category4 != null) && (!string.IsNullOrEmpty(ordinanceValue.Category4.Key)) ? ordinanceValue.Category4.Key : string.Empty);
            // The court type comparison ignores case. The switch below compares Category4 exactly,
            // so "schoolzone-municipal" gives no key.
            if (string.Compare(incidentCourtTypeKey, COURT_TYPES_PARAMETER_KEY_MUNICIPAL, true) == 0)
            {
                // Example: a municipal court with Category4 "SCHOOLZONE-CIRCUIT" falls to the
                // default and returns empty. The court type and the zone's court half must agree.
                switch (ordinanceCourtCategory)
                {
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_MUNICIPAL_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_MUNICIPAL_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_MUNICIPAL_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_MUNICIPAL_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_MUNICIPAL_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_MUNICIPAL_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_MUNICIPAL_KEY;
                        break;

                    default:
                        result = string.Empty;
                        break;
                }
            }
            else if (string.Compare(incidentCourtTypeKey, COURT_TYPES_PARAMETER_KEY_CIRCUIT, true) == 0)
            {
                switch (ordinanceCourtCategory)
                {
                    case CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_CIRCUIT_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_CIRCUIT_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_CIRCUIT_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_CIRCUIT_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_CIRCUIT_KEY;
                        break;

                    case CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_CIRCUIT_KEY:
                        result = CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_CIRCUIT_KEY;
                        break;

                    default:
                        result = string.Empty;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// An empty key returns null. In this class the ordinance chart list is null, so lookups
        /// always go to the speeding charts, and First throws when no chart has the key.
        /// </summary>
        protected override IParameter GetChartByKey(string key)
        {
            if ((OrdinanceCustomLookupChartParameters != null) && (!(string.IsNullOrEmpty(key))))
            {
                return OrdinanceCustomLookupChartParameters.First((x) => x.Key.Equals(key));
            }
            else if ((SpeedingCustomLookupChartParameters != null) && (!(string.IsNullOrEmpty(key))))
            {
                return SpeedingCustomLookupChartParameters.First((x) => x.Key.Equals(key));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Example: a chart allowance of 20 makes a ticket 25 over must-appear and a ticket 19 over
        /// not-must-appear. A null difference is always not-must-appear.
        /// </summary>
        protected override void SpeedingChartMustAppearLogic(Ticket.Modules.Violations.Violation violation, DataTicket ticket, int? speedDiff)
        {
            var chartKey = GetCustomLookupSpeedingChartKeyName(violation.Ordinance);
            var chart = GetChartByKey(chartKey);
            var maxSpeedAllowance = GetMaximumSpeedingChartAllowance(chart);
            var isTicketMustAppear = (speedDiff >= maxSpeedAllowance && speedDiff != null);
            ticket.Category2 = isTicketMustAppear ? TicketMustAppearParameter : TicketNotMustAppearParameter;
        }

        /// <summary>
        /// A null parameter or an empty key gives an allowance of 0, which disables chart-based
        /// must-appear.
        /// </summary>
        protected override int GetMaximumSpeedingChartAllowance(IParameter parameter)
        {
            var result = 0;
            if ((parameter != null) && (!string.IsNullOrEmpty(parameter.Key)))
            {
                result = GetMaximumSpeedingChartAllowance(parameter.Key);
            }

            return result;
        }

        /// <summary>
        /// An empty key gives 0. Otherwise the first allowance with an exactly equal key must have
        /// integer text. Text that does not parse throws ArgumentNullException, and a key with no
        /// entry makes First throw.
        /// </summary>
        protected override int GetMaximumSpeedingChartAllowance(string key)
        {
            var result = 0;
            if ((!string.IsNullOrEmpty(key)) && (!(int.TryParse(MaximumSpeedingAllowances.First((x) => x.Key.Equals(key)).Text, out result))))
            {
                throw new ArgumentNullException(nameof(key), "Cannot lookup max speeding allowance parameter from a null string.");
            }

            return result;
        }

        /// <summary>
        /// Copies the violation's outcome onto the data ticket before the base copy runs. The steps
        /// are: speeding fields, chart must-appear, the must-appear category from the checkbox, the
        /// county flag, the court date refresh, and the bond amount.
        /// </summary>
        protected override void UpdateTicketFromViolation(Ticket.Modules.Violations.Violation violation, DataTicket ticket)
        {
            var isWarning = violation.IsWarning.GetValueOrDefault();
            var speeding = violation.Ordinance.IsSpeeding.GetValueOrDefault();
            if (!speeding)
            {
                ClearSpeedingFields(ticket);
            }
            else
            {
                PopulateSpeedingFields(ticket);
                // ChargedOverAllowed is the charged speed minus the posted speed as given by the
                // input collection. Only a positive difference reaches the chart check.
                var speedDiff = IncidentInputs.Violation.Speeding.Speed.ChargedOverAllowed;
                if (speedDiff != null && speedDiff > 0)
                {
                    var hasMaxViolation = GetIsOverMaxSpeedMustAppear(violation.Ordinance);
                    if (hasMaxViolation)
                    {
                        SpeedingChartMustAppearLogic(violation, ticket, speedDiff);
                    }
                }
            }

            // A ticket with no category yet takes its value from the checkbox, and a warning is
            // never must-appear. Must-appear tickets are also flagged IsCounty.
            if (ticket.Category2 == null)
            {
                ticket.Category2 = (((IncidentInputs.Violation.IsMustAppear.Value) && (!isWarning)) ? TicketMustAppearParameter : TicketNotMustAppearParameter);
                if ((ticket.Category2.Equals(TicketMustAppearParameter)) && (ticket.IsCounty != true))
                {
                    ticket.IsCounty = true;
                }
            }

            // Whenever Category2 is set at this point, it is recomputed from the checkbox and
            // warning flag, so these decide the final value even after the chart logic ran. Court
            // dates are then refreshed for that outcome.
            if (ticket.Category2 != null)
            {
                ticket.Category2 = (((IncidentInputs.Violation.IsMustAppear.Value) && (!isWarning)) ? TicketMustAppearParameter : TicketNotMustAppearParameter); // Overrides Bond Schedule;
                if ((ticket.Category2.Equals(TicketMustAppearParameter)) && (ticket.IsCounty != true))
                {
                    ticket.IsCounty = true;
                }

                TriggerUpdateCourtDates();
            }

            // The ordinance's second fine becomes the bond amount text when it is set; otherwise
            // any bond amount already on the ticket is kept.
            if (violation.Ordinance.Fine2.HasValue && violation.Ordinance.Fine2.HasValue)
            {
                ticket.BondAmount = violation.Ordinance.Fine2.Value.ToString();
            }

            base.UpdateTicketFromViolation(violation, ticket);
        }

        /// <summary>
        /// Warnings have no fine. Speeding uses the chart for the zone and court with the AUTO or
        /// HEAVY column, and everything else uses the ordinance's first fine.
        /// </summary>
        protected override decimal? GetFine([NotNull] Ticket.Modules.Violations.Violation violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException(nameof(violation));
            }

            decimal? result = null;
            var isWarning = violation.IsWarning.GetValueOrDefault();
            var isSpeeding = (violation.Ordinance.IsSpeeding ?? false);
            var isMovingViolation = (violation.Ordinance.IsTraffic ?? false);
            if (isWarning)
            {
                result = null;
            }
            else if (isSpeeding)
            {
                var chartKey = GetCustomLookupSpeedingChartKeyName(violation.Ordinance);
                var chartParameter = GetChartByKey(chartKey);
                var maxSpeedOverAllowance = GetMaximumSpeedingChartAllowance(chartParameter);
                result = GetFineBySpeedingChart(chartParameter, maxSpeedOverAllowance, LookupTableColumnValue(violation));
            }
            else
            {
                result = GetFineValue(violation);
            }

            // Moving violations with a seat belt flag subtract FineAdjustmentSeatBeltValue. For
            // example, a fine of 100 with an adjustment of 10 becomes 90. A null fine stays null,
            // because lifted decimal arithmetic propagates null.
            if (isMovingViolation)
            {
                // Check for Seatbelt
                if (IncidentInputs.IsSeatbelt.Value)
                {
                    result = result - FineAdjustmentSeatBeltValue;
                }
            }

            return result;
        }

        protected override decimal GetFineFromBondSchedule(Ticket.Modules.Violations.Violation violation)
        {
            var result = base.GetFineFromBondSchedule(violation);
            if (result <= 0)
            {
                var fine = GetFineValue(violation);
                if (fine != null)
                {
                    fine = Convert.ToDecimal(fine.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Overweight charts are unused in this module, so they never produce a fine.
        /// </summary>
        protected override decimal? GetFineByOverWeightChart(IParameter overWeightChart, int maxOverWeight)
        {
            return null;
        }

        /// <summary>
        /// Returns the ordinance's first fine, or null for a warning.
        /// </summary>
        protected decimal? GetFineValue([NotNull] Ticket.Modules.Violations.Violation violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException(nameof(violation));
            }

            decimal? result;
            if (violation.IsWarning.GetValueOrDefault())
            {
                result = null;
            }
            else
            {
                result = violation.Ordinance.Fine1;
            }

            return result;
        }

        /// <summary>
        /// Computed on first read and kept until the date triggers clear it. The number of dates is
        /// capped by the display count configured for the municipal court's external id.
        /// </summary>
        protected virtual IEnumerable<DateTime> PossibleMunicipalCourtDates
        {
            get
            {
                try
                {
                    if (_PossibleMunicipalCourtDates == null)
                    {
                        var calcList = GetPossibleCourtDates(MunicipalCourt)
                                .Take(GetCourtDateDropDownDisplayCountByExternalId(MunicipalCourt.ExternalId))
                                .ToList();
                        _PossibleMunicipalCourtDates = calcList;
                    }
                }
                catch
                {
                    // Any failure while building the list is reported as an
                    // InvalidOperationException with this fixed message; the list stays null, so
                    // the next read tries again.
                    throw new InvalidOperationException(@"Error: Could not load Default Court Dates");
                }

                return _PossibleMunicipalCourtDates;
            }
        }

        /// <summary>
        /// Same caching and capping as the municipal list, using the circuit court instead.
        /// </summary>
        protected virtual IEnumerable<DateTime> PossibleCircuitCourtDates
        {
            get
            {
                try
                {
                    if (_PossibleCircuitCourtDates == null)
                    {
                        var calcList = GetPossibleCourtDates(CircuitCourt)
                                .Take(GetCourtDateDropDownDisplayCountByExternalId(CircuitCourt.ExternalId))
                                .ToList();
                        _PossibleCircuitCourtDates = calcList;
                    }
                }
                catch
                {
                    throw new InvalidOperationException(@"Error: Could not load Default Court Dates");
                }

                return _PossibleCircuitCourtDates;
            }
        }

        /// <summary>
        /// Answers the tokens produced by GetCourtDatePossibleValues, returning the cached circuit
        /// or municipal lists. Other names go to the base class.
        /// </summary>
        protected override IEnumerable GetPossibleValues(string method)
        {
            switch (method)
            {
                case "GetPossibleCircuitCourtDates":
                    return PossibleCircuitCourtDates;

                case "GetPossibleMunicipalCourtDates":
                    return PossibleMunicipalCourtDates;

                default:
                    break;
            }

            return base.GetPossibleValues(method);
        }

        /// <summary>
        /// Returns a token naming the list the dropdown should pull. The court type key is matched
        /// case-sensitively, and any other type falls back to the base "GetPossibleCourtDates"
        /// list.
        /// </summary>
        protected override string GetCourtDatePossibleValues()
        {
            var result = string.Empty;
            switch (SelectedCourt.CourtType.Key)
            {
                case COURT_TYPES_PARAMETER_KEY_CIRCUIT:
                    result = "%GetPossibleCircuitCourtDates%";
                    break;

                case COURT_TYPES_PARAMETER_KEY_MUNICIPAL:
                    result = "%GetPossibleMunicipalCourtDates%";
                    break;

                default:
                    result = "%GetPossibleCourtDates%";
                    break;
            }

            return result;
        }

        protected DateTime GetIncidentDateToUseToCalculatePossibleCourtDates()
        {
            var result = new DateTime();
            try
            {
                var incidentDate = IncidentDate;
                var todaysDate = DateTime.Today.Date;
                result = incidentDate.Date;
                // In every path the result is today's date: a matching incident date is already
                // today, a different date is replaced by today, and an error reading IncidentDate
                // also gives today.
                if (incidentDate.Date != DateTime.Today.Date)
                {
                    result = todaysDate.Date;
                }
            }
            catch
            {
                result = DateTime.Today.Date;
            }

            return result;
        }

        /// <summary>
        /// An iterator, so even the null check runs only when the caller starts enumerating. It
        /// yields the court's dates between the earliest allowed date and an optional latest date,
        /// each shifted by calculatedDateOffset.
        /// </summary>
        protected override IEnumerable<DateTime> GetPossibleCourtDates(ICourt selectedCourt, int maxLeadDays, TimeSpan calculatedDateOffset)
        {
            if (selectedCourt == null)
            {
                throw new ArgumentNullException(nameof(selectedCourt));
            }

            // Lead days are adjusted only when they are positive and larger than the adjustment's
            // size. For example, 14 with -7 gives 7, 5 with -7 stays 5, and 10 with +3 gives 13. A
            // missing LeadDays value is treated as 0.
            var leadDays = selectedCourt.LeadDays ?? 0;
            var adjustment = GetCourtLeadDaysCalculationAdjustment();
            if (leadDays > 0 && Math.Abs(adjustment) > 0 && leadDays > Math.Abs(adjustment))
            {
                leadDays = leadDays + adjustment;
                if (leadDays < 0)
                {
                    leadDays = 0;
                }
            }

            var incidentDate = GetIncidentDateToUseToCalculatePossibleCourtDates();
            // Courts flagged as five-day-week count workdays rather than calendar days for both
            // ends of the window.
            var firstAvailableDate = (selectedCourt.IsLead5DayWeek ?? false) ? incidentDate.AddWorkdays(leadDays).Date : incidentDate.AddDays(leadDays).Date;
            DateTime? lastAvailableDate = null;
            // The upper bound exists only when maxLeadDays is beyond the adjusted lead days;
            // otherwise every date from the first allowed date onward qualifies.
            if (maxLeadDays > leadDays)
            {
                lastAvailableDate = (selectedCourt.IsLead5DayWeek ?? false) ? incidentDate.AddWorkdays(maxLeadDays).Date : incidentDate.AddDays(maxLeadDays).Date;
            }
            else
            {
                lastAvailableDate = null;
            }

            var result = false;
            foreach (var courtDate in selectedCourt.GetAvailableCourtDates().Where((x) => (x >= firstAvailableDate) && (lastAvailableDate.HasValue ? (x <= lastAvailableDate.GetValueOrDefault()) : true)))
            {
                result = true;
                var calculatedDate = courtDate + calculatedDateOffset;
                yield return calculatedDate;
            }

            // Example: with lead 7, max 30 and the court's next date 40 days out, the window is
            // empty, so that single date 40 days out is yielded instead. An empty dropdown is
            // avoided whenever the court has any later date.
            if (result != true)
            {
                // get the next available court date beyond last available date
                if (selectedCourt.GetAvailableCourtDates().TryGetFirst((x) => (x >= firstAvailableDate), out DateTime dateBeyondLastAvailableDate))
                {
                    var calculateDate = dateBeyondLastAvailableDate + calculatedDateOffset;
                    yield return calculateDate;
                }
            }
        }

        protected CaldaNorTicketModuleManager CaldaNorModuleManager { get; private set; }
        /// <summary>
        /// This module supplies no moving or not-moving ordinance parameters; IsMovingViolation
        /// reads the ordinance's traffic flag instead.
        /// </summary>
        protected override IParameter OrdinanceIsMovingParameter =>
            null;

        protected override IParameter OrdinanceIsNotMovingParameter =>
            null;

        /// <summary>
        /// Looked up fresh on each read, so configuration changes in the cache take effect without
        /// rebuilding the module.
        /// </summary>
        protected override IParameter OrdinanceMustAppearParameter =>
            ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_2_PARAMETER_CATEGORY, ORDINANCE_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR);

        protected override IParameter OrdinanceNotMustAppearParameter =>
            ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_2_PARAMETER_CATEGORY, ORDINANCE_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR);

        protected override IParameter OrdinanceIsOverweightParameter =>
            null;

        protected override IParameter OrdinanceIsNotOverweightParameter =>
            null;

        /// <summary>
        /// Null here makes GetChartByKey go straight to SpeedingCustomLookupChartParameters.
        /// </summary>
        protected override IEnumerable<IParameter> OrdinanceCustomLookupChartParameters =>
            null;

        protected override IParameter OrdinanceNoSpeedingChartParameter =>
            null;

        /// <summary>
        /// Keeps only the charts whose key is one of the twelve required zone and court keys, so
        /// other entries in the category are never used for fines.
        /// </summary>
        protected IEnumerable<IParameter> SpeedingCustomLookupChartParameters
        {
            get
            {
                return ParameterCache.Default.Lookup(CUSTOM_LOOKUP_SPEEDING_CHART_CATEGORY).Where(o => RequiredCustomLookupTableTypeKeys.Contains(o.Key));
            }
        }

        protected override IEnumerable<IParameter> OrdinanceBondScheduleParameters =>
            null;

        protected override IParameter OrdinanceBondScheduleNaParameter =>
            null;

        /// <summary>
        /// Chemical test type parameters. Only NA is consulted, by TriggerSetupChemTestValue; the
        /// others are exposed for derived classes.
        /// </summary>
        protected IParameter IncidentChemTestBreathParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_1_PARAMETER_CATEGORY, INCIDENT_CATEGORY_1_PARAMETER_KEY_BREATH);

        protected IParameter IncidentChemTestPbtParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_1_PARAMETER_CATEGORY, INCIDENT_CATEGORY_1_PARAMETER_KEY_PBT);

        protected IParameter IncidentChemTestBloodParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_1_PARAMETER_CATEGORY, INCIDENT_CATEGORY_1_PARAMETER_KEY_BLOOD);

        protected IParameter IncidentChemTestUrineParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_1_PARAMETER_CATEGORY, INCIDENT_CATEGORY_1_PARAMETER_KEY_URINE);

        protected IParameter IncidentChemTestNAParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_1_PARAMETER_CATEGORY, INCIDENT_CATEGORY_1_PARAMETER_KEY_NA);

        /// <summary>
        /// Incident must-appear values written by UpdateDataObject.
        /// </summary>
        protected override IParameter IncidentMustAppearParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_2_PARAMETER_CATEGORY, INCIDENT_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR);

        protected override IParameter IncidentNotMustAppearParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_2_PARAMETER_CATEGORY, INCIDENT_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR);

        /// <summary>
        /// Court selection parameters stored on the incident.
        /// </summary>
        protected IParameter IncidentCourtTypeSelectionCircuitParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_3_PARAMETER_CATEGORY, INCIDENT_CATEGORY_3_PARAMETER_KEY_CIRCUIT);

        protected IParameter IncidentCourtTypeSelectionMunicipalParameter =>
            ParameterCache.Default.Lookup(INCIDENT_CATEGORY_3_PARAMETER_CATEGORY, INCIDENT_CATEGORY_3_PARAMETER_KEY_MUNICIPAL);

        /// <summary>
        /// Every ticket speed zone in the category is offered, and there is no "other" zone.
        /// </summary>
        protected override IEnumerable<IParameter> TicketSpeedZoneParameters =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_1_PARAMETER_CATEGORY);

        protected override IParameter TicketSpeedZoneOtherParameter =>
            null;

        protected IParameter TicketSpeedZoneSchoolParameter =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_1_PARAMETER_CATEGORY, TICKET_CATEGORY_1_PARAMETER_KEY_SCHOOL);

        /// <summary>
        /// Both zones are checked by reference in TriggerValidateVehicleStyle and by Equals in
        /// GetEditableSpeedZones.
        /// </summary>
        protected IParameter TicketSpeedZoneSuperintendentParameter =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_1_PARAMETER_CATEGORY, TICKET_CATEGORY_1_PARAMETER_KEY_SUPERINTENDENT);

        protected IParameter TicketSpeedZoneConstructionParameter =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_1_PARAMETER_CATEGORY, TICKET_CATEGORY_1_PARAMETER_KEY_CONSTRUCTION);

        /// <summary>
        /// Written into each ticket's Category2 and compared by key in IsTicketIsMustAppear.
        /// </summary>
        protected override IParameter TicketMustAppearParameter =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_2_PARAMETER_CATEGORY, TICKET_CATEGORY_2_PARAMETER_KEY_MUST_APPEAR);

        protected override IParameter TicketNotMustAppearParameter =>
            ParameterCache.Default.Lookup(TICKET_CATEGORY_2_PARAMETER_CATEGORY, TICKET_CATEGORY_2_PARAMETER_KEY_NOT_MUST_APPEAR);

        protected override IParameter MaximumOverweightAllowance =>
            null;

        protected override IParameter MinimumOverweightAllowance =>
            null;

        /// <summary>
        /// Each entry's Key is a chart key and its Text is the integer parsed by
        /// GetMaximumSpeedingChartAllowance.
        /// </summary>
        protected override IEnumerable<IParameter> MaximumSpeedingAllowances =>
            ParameterCache.Default.Lookup(SPEED_MAX_OVER_COURT_REQUIRED_CATEGORY);

        /// <summary>
        /// Text written into the speed inputs when a zone gives no posted speed, and always for the
        /// charged speed.
        /// </summary>
        protected string SpeedZoneAllDefaultPostedSpeed => "0";

        protected string SpeedZoneAllDefaultChargedSpeed => "0";

        /// <summary>
        /// At-or-near types with keys "ADD", "INT" and "FREEFORM", matched case-insensitively in
        /// AddAtOrNearEvaluations.
        /// </summary>
        protected IParameter AtOrNearTypeAddress => ParameterCache.Default.Lookup("AtOrNearTypes", "ADD");

        protected IParameter AtOrNearTypeIntersection => ParameterCache.Default.Lookup("AtOrNearTypes", "INT");

        protected IParameter AtOrNearTypeFreeForm => ParameterCache.Default.Lookup("AtOrNearTypes", "FREEFORM");

        protected IParameter SpeedDeterminationsValueLidar => ParameterCache.Default.Lookup("SPEEDDETERMINATIONS", "LIDAR");

        protected IParameter SpeedDeterminationsValueOther => ParameterCache.Default.Lookup("SPEEDDETERMINATIONS", TICKET_RESOLUTIONS_PARAMETER_KEY_OTHER);

        /// <summary>
        /// State written to the tag when the vehicle becomes not involved.
        /// </summary>
        protected IParameter StatesValueNA => ParameterCache.Default.Lookup("States", "NA");

        /// <summary>
        /// Hides the base property with the derived collection type. The cast holds because
        /// CreateIncidentInputCollection below builds that type.
        /// </summary>
        public new Customer.Modules.InputInfos.IncidentInputCollectionCaldaNor IncidentInputs => (Customer.Modules.InputInfos.IncidentInputCollectionCaldaNor)base.IncidentInputs;
        /// <summary>
        /// Makes the base build the derived input collection that IncidentInputs casts to.
        /// </summary>
        protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
        {
            return new IncidentInputCollectionCaldaNor(controller);
        }

        protected override bool CanDelete
        {
            get
            {
                // If it has printed, it cannot be deleted
                return base.CanDelete && !HasPrinted;
            }
        }

        protected override bool CanPause
        {
            get
            {
                // If it has printed, it cannot be paused (uses the same logic since it is unable to be deleted
                return base.CanPause && !HasPrinted;
            }
        }

        /// <summary>
        /// Returns null when the category is missing or the lookup throws, rather than raising an
        /// error from a property getter.
        /// </summary>
        [CanBeNull]
        protected override IEnumerable<IParameter> SpeedingFineIncrementAmountCollection
        {
            get
            {
                try
                {
                    IReadOnlyList<IParameter> speedFineIncrementAmounts = null;
                    // TryLookup only tests for the category. The list that is returned comes from
                    // a second Lookup call.
                    var exists = ParameterCache.Default.TryLookup("SpeedFineIncrementAmount", out speedFineIncrementAmounts);
                    if (exists)
                    {
                        return ParameterCache.Default.Lookup("SpeedFineIncrementAmount");
                    }

                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Six zones for each of the two court types, twelve keys in all. Only charts with these
        /// keys are loaded, and the case labels in LookupTableColumnValue list the same set.
        /// </summary>
        protected override IEnumerable<string> RequiredCustomLookupTableTypeKeys =>
            new List<string>()
            {
                CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_SCHOOL_ZONE_CIRCUIT_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_30_MPH_ZONE_CIRCUIT_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_INTERSTATE_ZONE_CIRCUIT_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_CONSTRUCTION_ZONE_CIRCUIT_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_SUPERINTENDENT_ZONE_CIRCUIT_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_MUNICIPAL_KEY,
                CUSTOM_LOOKUP_SPEEDING_CHART_25_RESIDENTIAL_MPH_ZONE_CIRCUIT_KEY
            };

        /// <summary>
        /// All setup is done by the base constructor with the given module manager.
        /// </summary>
        public Module(CaldaNorTicketModuleManager module)
            : base(module)
        {
        }

        /// <summary>
        /// Registers location evaluation items for the chosen at-or-near type. Both arguments are
        /// required, and an unknown type key throws NotSupportedException.
        /// </summary>
        protected override void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // Address type: number range, pre-direction, street name and suffix are added in that
            // order.
            if (type.Key.Equals(AtOrNearTypeAddress.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                var numberRange = new AtOrNearItemProvider(AtOrNearItemType.NumberRange, AtOrNearType, IncidentInputs.AtOrNear.NumberRange);

                var preDirection = new AtOrNearItemProvider(AtOrNearItemType.PreDirection, AtOrNearType, IncidentInputs.AtOrNear.PreDirection);

                var name = new AtOrNearItemProvider(AtOrNearItemType.Name, AtOrNearType, IncidentInputs.AtOrNear.Name);

                var suffix = new AtOrNearItemProvider(AtOrNearItemType.Suffix, AtOrNearType, IncidentInputs.AtOrNear.Suffix);

                collection.Add(numberRange);
                collection.Add(preDirection);
                collection.Add(name);
                collection.Add(suffix);
            }
            else if (type.Key.Equals(AtOrNearTypeIntersection.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                // Intersection type: the main street's pre-direction, name and suffix, followed by
                // the same three parts for the cross street.
                var preDirection = new AtOrNearItemProvider(AtOrNearItemType.PreDirection, AtOrNearType, IncidentInputs.AtOrNear.PreDirection);

                var name = new AtOrNearItemProvider(AtOrNearItemType.Name, AtOrNearType, IncidentInputs.AtOrNear.Name);

                var suffix = new AtOrNearItemProvider(AtOrNearItemType.Suffix, AtOrNearType, IncidentInputs.AtOrNear.Suffix);

                collection.Add(preDirection);
                collection.Add(name);
                collection.Add(suffix);

                var xPreDirection = new AtOrNearItemProvider(AtOrNearItemType.XPreDirection, AtOrNearType, IncidentInputs.AtOrNear.XPreDirection);

                var xName = new AtOrNearItemProvider(AtOrNearItemType.XName, AtOrNearType, IncidentInputs.AtOrNear.XName);

                var xSuffix = new AtOrNearItemProvider(AtOrNearItemType.XSuffix, AtOrNearType, IncidentInputs.AtOrNear.XSuffix);

                collection.Add(xPreDirection);
                collection.Add(xName);
                collection.Add(xSuffix);
            }
            else if (type.Key.Equals(AtOrNearTypeFreeForm.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                // Free-form type: only the name is evaluated, since the whole location is typed
                // there.
                var name = new AtOrNearItemProvider(AtOrNearItemType.Name, AtOrNearType, IncidentInputs.AtOrNear.Name);
                collection.Add(name);
            }
            else
            {
                // The message carries the unmatched key, to help trace the configuration that
                // produced it.
                throw new NotSupportedException("Setup At or Near Evaluation. Invalid AtOrNearType: " + type.Key);
            }
        }

        /// <summary>
        /// True when the selected court's type key equals the circuit parameter, compared
        /// case-insensitively with the current culture. No selected court or no parameter gives
        /// false.
        /// </summary>
        protected bool IsCourtSelectionCircuit()
        {
            var result = false;
            var incidentCourt = SelectedCourt;
            if ((incidentCourt != null) && (CircuitCourtTypeParameter != null) && (incidentCourt.CourtType.Key.Equals(CircuitCourtTypeParameter.Key, StringComparison.CurrentCultureIgnoreCase)))
            {
                result = true;
            }

            return result;
        }

        protected bool IsCourtSelectionMunicipal()
        {
            var result = false;
            var incidentCourt = SelectedCourt;
            if ((incidentCourt != null) && (MunicipalCourtTypeParameter != null) && (incidentCourt.CourtType.Key.Equals(MunicipalCourtTypeParameter.Key, StringComparison.CurrentCultureIgnoreCase)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Ticket must-appear checks compare Category2 keys ordinally, ignoring case. A ticket with
        /// no Category2 is neither must-appear nor not-must-appear.
        /// </summary>
        protected bool IsTicketIsMustAppear([NotNull] DataTicket value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ticket");
            }

            return (value.Category2 != null) && (TicketMustAppearParameter != null) &&
                         (value.Category2.Key.Equals(TicketMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
        }

        protected bool IsTicketIsNotMustAppear([NotNull] DataTicket value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ticket");
            }

            return (value.Category2 != null) && (TicketNotMustAppearParameter != null) && (value.Category2.Key.Equals(TicketNotMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Restores a field only when it still holds the value the parking citation wrote. For
        /// example, a license number edited from "NO DL" to a real number while parking was on
        /// keeps the edit.
        /// </summary>
        protected void RestoreParkingCitationValues()
        {
            IncidentInputCollection incidentInputs = IncidentInputs;
            IParameter incidentDriverLicenseResolutionValueNow;
            string incidentDriverLicenseNumberValueNow;
            IParameter incidentDriverLicenseStateValueNow;
            string incidentDriverLicenseClassValueNow;
            // Without a snapshot there is nothing to restore, so turning parking off before it was
            // ever on changes nothing.
            if (_ParkingCitationValuesSet)
            {
                incidentInputs.Resolution.TryGetValue(null, out incidentDriverLicenseResolutionValueNow);
                incidentInputs.DriverLicense.Number.TryGetValue(null, out incidentDriverLicenseNumberValueNow);
                incidentInputs.DriverLicense.State.TryGetValue(null, out incidentDriverLicenseStateValueNow);
                incidentInputs.DriverLicense.Class.TryGetValue(null, out incidentDriverLicenseClassValueNow);
                if (object.Equals(incidentDriverLicenseResolutionValueNow, ParkingCitationResolutionValue))
                {
                    incidentInputs.Resolution.TrySetValue(null, _ParkingCitationValuesResolutionBefore);
                }

                if (string.Equals(incidentDriverLicenseNumberValueNow, ParkingCitationNoDlNumberValue))
                {
                    incidentInputs.DriverLicense.Number.TrySetValue(null, _ParkingCitationValuesDlNumberBefore);
                }

                if (object.Equals(incidentDriverLicenseStateValueNow, ParkingCitationNoDlNumberStateValue))
                {
                    incidentInputs.DriverLicense.State.TrySetValue(null, _ParkingCitationValuesDlStateBefore);
                }

                if (string.Equals(incidentDriverLicenseClassValueNow, ParkingCitationNoDlNumberClassValue))
                {
                    incidentInputs.DriverLicense.Class.TrySetValue(null, _ParkingCitationValuesDlClassBefore);
                }

                // The snapshot is discarded after one restore, so a second restore does nothing
                // until parking is applied again.
                ClearParkingCitationValues();
            }
        }

        protected void ClearParkingCitationValues()
        {
            _ParkingCitationValuesResolutionBefore = null;
            _ParkingCitationValuesDlNumberBefore = null;
            _ParkingCitationValuesDlStateBefore = null;
            _ParkingCitationValuesDlClassBefore = null;
            _ParkingCitationValuesSet = false;
        }

        /// <summary>
        /// Each previous value is read before it is overwritten, so the snapshot holds the user's
        /// values and not the parking values.
        /// </summary>
        protected void SetParkingCitationValues()
        {
            IncidentInputCollection incidentInputs = IncidentInputs;
            incidentInputs.Resolution.TryGetValue(null, out _ParkingCitationValuesResolutionBefore);
            incidentInputs.DriverLicense.Number.TryGetValue(null, out _ParkingCitationValuesDlNumberBefore);
            incidentInputs.DriverLicense.State.TryGetValue(null, out _ParkingCitationValuesDlStateBefore);
            incidentInputs.DriverLicense.Class.TryGetValue(null, out _ParkingCitationValuesDlClassBefore);
            // Parking values: the OTHER resolution, the first no-license number ("NO DL"), the
            // no-license state and class "NA".
            incidentInputs.Resolution.TrySetValue(null, ParkingCitationResolutionValue);
            incidentInputs.DriverLicense.Number.TrySetValue(null, ParkingCitationNoDlNumberValue);
            incidentInputs.DriverLicense.State.TrySetValue(null, ParkingCitationNoDlNumberStateValue);
            incidentInputs.DriverLicense.Class.TrySetValue(null, ParkingCitationNoDlNumberClassValue);
            _ParkingCitationValuesSet = true;
        }

        /// <summary>
        /// Accepts "true", "yes" or "1" in any letter case. For example, "Yes" gives true, while
        /// "on", null or "" give false.
        /// </summary>
        protected bool BooleanValueOfString(string value)
        {
            var result = false;
            if ((!string.IsNullOrEmpty(value)) && ((string.Compare(value, "true", true) == 0) || (string.Compare(value, "yes", true) == 0) || (string.Compare(value, "1", true) == 0)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the tablet flag from the application configuration.
        /// </summary>
        protected bool GetTabletMode()
        {
            return AppConfig.IsTablet;
        }

        /// <summary>
        /// True when any of the given flags is set. For example, asking for Parking or Voice while
        /// the state is only Parking gives true.
        /// </summary>
        protected bool ModuleStateContainsFlag(ModuleStates moduleStateFlags)
        {
            return ((ModuleState & moduleStateFlags) != 0);
        }

        protected string ParkingCitationNoDlNumberClassValue => "NA";

        protected IParameter ParkingCitationNoDlNumberStateValue => NoDlNumberStateValue;

        /// <summary>
        /// "NO DL", the first entry in NoDlNumberCheckValues.
        /// </summary>
        protected string ParkingCitationNoDlNumberValue => NoDlNumberCheckValues.FirstOrDefault().ToString();

        protected IParameter ParkingCitationResolutionValue => ParameterCache.Default.Lookup(TICKET_RESOLUTIONS_PARAMETER_CATEGORY, TICKET_RESOLUTIONS_PARAMETER_KEY_OTHER);

        /// <summary>
        /// Both parameters share the lead-days category; their Text holds the integer.
        /// </summary>
        protected IParameter CourtLeadDaysCalculationAdjustmentParameter => ParameterCache.Default.Lookup(COURT_LEAD_DAYS_CALCULATION_CATEGORY, COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT_KEY);

        protected IParameter CourtDateDropDownDefaultSelectionIndexParameter => ParameterCache.Default.Lookup(COURT_LEAD_DAYS_CALCULATION_CATEGORY, COURT_LEAD_DAYS_CALCULATION_COURT_DATE_DROPDOWN_DEFAULT_SELECTION_INDEX_KEY);

        /// <summary>
        /// Success is judged by the court found, not by the base method's return value.
        /// </summary>
        public override bool TryGetCourt([CanBeNull] Ticket.Modules.Violations.Violation value, out ICourt result)
        {
            base.TryGetCourt(value, out result);
            return (result != null);
        }

        /// <summary>
        /// Exact, case-sensitive external id match. First throws when no cached court has that id.
        /// </summary>
        protected virtual ICourt GetCourtByExternalId(string externalId)
        {
            return CourtCache.Default.First((x) => x.ExternalId.Equals(externalId));
        }

        /// <summary>
        /// Parses the adjustment text. For example, "-3" gives -3, while "abc", an empty text or a
        /// missing parameter give the default of -7.
        /// </summary>
        protected int GetCourtLeadDaysCalculationAdjustment()
        {
            var result = DEFAULT_COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT;
            try
            {
                if ((CourtLeadDaysCalculationAdjustmentParameter != null) && (!string.IsNullOrEmpty(CourtLeadDaysCalculationAdjustmentParameter.Key)) &&
                    (!string.IsNullOrEmpty(CourtLeadDaysCalculationAdjustmentParameter.Text)))
                {
                    try
                    {
                        var adjustment = 0;
                        if (Int32.TryParse(CourtLeadDaysCalculationAdjustmentParameter.Text, out adjustment))
                        {
                            result = adjustment;
                        }
                    }
                    catch
                    {
                        result = DEFAULT_COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT;
                    }
                }
            }
            catch
            {
                result = DEFAULT_COURT_LEAD_DAYS_CALCULATION_ADJUSTMENT;
            }

            return result;
        }

        /// <summary>
        /// Parses the default dropdown index. For example, "2" selects the third date when at least
        /// three exist; text that does not parse gives the default of 1.
        /// </summary>
        protected int GetCourtDateDropDownDefaultSelectionIndex()
        {
            var result = DEFAULT_COURT_DATE_DROPDOWN_SELECTION_INDEX;
            try
            {
                if ((CourtDateDropDownDefaultSelectionIndexParameter != null) && (!string.IsNullOrEmpty(CourtDateDropDownDefaultSelectionIndexParameter.Key)) &&
                    (!string.IsNullOrEmpty(CourtDateDropDownDefaultSelectionIndexParameter.Text)))
                {
                    try
                    {
                        var passedInValue = 0;
                        if (Int32.TryParse(CourtDateDropDownDefaultSelectionIndexParameter.Text, out passedInValue))
                        {
                            result = passedInValue;
                        }
                    }
                    catch
                    {
                        result = DEFAULT_COURT_DATE_DROPDOWN_SELECTION_INDEX;
                    }
                }
            }
            catch
            {
                result = DEFAULT_COURT_DATE_DROPDOWN_SELECTION_INDEX;
            }

            return result;
        }

        /// <summary>
        /// After the base applies the scanned license, this adjusts the social security number. A
        /// value read back with dashes is replaced by the scanned number without dashes, and when
        /// the value cannot be read the scanned number is written as it is.
        /// </summary>
        protected override bool OnScan(ITypeDescriptorContext context, IDecodedOperator decodedOperator)
        {
            var result = false;
            result = base.OnScan(context, decodedOperator);
            string tempSSN;
            if (decodedOperator != null)
            {
                if (IncidentInputs.Defendant.SocialSecurityNumber.TryGetValue(context, out tempSSN))
                {
                    // Only format if there is a value, otherwise we'll have something like "--"
                    if (tempSSN.Contains("-"))
                    {
                        // Example: "111-22-3333" becomes "111223333", which is 9 characters and is
                        // kept. Any result of another length clears the field.
                        var split = decodedOperator.Ssn.Split(new string[] { "-" });
                        var s = string.Join("", split);

                        // scanned ssn has to contain nine numbers to be valid
                        if (s.Length != 9)
                        {
                            s = string.Empty;
                            result = IncidentInputs.Defendant.SocialSecurityNumber.TrySetValue(context, s);
                        }
                        else
                        {
                            result = IncidentInputs.Defendant.SocialSecurityNumber.TrySetValue(context, s);
                        }
                    }
                }
                else
                {
                    result = IncidentInputs.Defendant.SocialSecurityNumber.TrySetValue(context, decodedOperator.Ssn);
                }
            }

            return result;
        }

        /// <summary>
        /// When moving forward, this skips pages that do not apply. With parking on it skips past
        /// the address and license pages; when the defendant is not a juvenile it skips the parent
        /// name page.
        /// </summary>
        protected override void OnSelectedPageChanged(Page oldValue, Page newValue)
        {
            try
            {
                var oldIndex = Pages.IndexOf(oldValue);
                var newIndex = Pages.IndexOf(newValue);
                Page nextPage = null;
                // Only forward moves between known pages are considered; going back always lands
                // on the chosen page.
                if ((oldIndex >= 0) && (newIndex >= 0) && (newIndex > oldIndex))
                {
                    var pageNameLast = IncidentInputs.Defendant.Name.Last.Page;
                    var pageAddress = IncidentInputs.Defendant.Address.Line1.Page;
                    var pageDl = IncidentInputs.DriverLicense.Number.Page;
                    var pageSignature = IncidentInputs.Signature.Page;
                    var pageV3LastName = IncidentInputs.Defendant.Parent.Name.Last.Page;
                    var commentsPage = IncidentInputs.Comments.Page;
                    // Example: pages Name, Address, License, Comments with parking on. Moving from
                    // Name to Address goes to License, and because that is the license page it
                    // moves again to Comments.
                    if ((pageAddress != null) && (pageAddress == newValue) && (pageAddress != pageNameLast) && (commentsPage != null) && (pageAddress != commentsPage))
                    {
                        // in dispatch skip dl
                        if (IsParkingChecked)
                        {
                            nextPage = GetNextPage(newValue);
                            if ((pageDl != null) && (pageDl == nextPage) && (pageDl != pageNameLast) && (commentsPage != null) && (pageDl != commentsPage))
                            {
                                nextPage = GetNextPage(nextPage);
                            }
                        }
                    }
                    else if ((pageDl != null) && (pageDl == newValue) && (pageDl != pageNameLast) && (commentsPage != null) && (pageDl != commentsPage))
                    {
                        // in dispatch skip signature
                        if (IsParkingChecked)
                        {
                            nextPage = GetNextPage(newValue);
                        }
                    }
                    else if ((pageSignature != null) && (pageSignature == newValue) && (commentsPage != null) && (pageSignature != commentsPage))
                    {
                        // in dispatch skip juvenile
                        if (IsParkingChecked)
                        {
                            nextPage = GetNextPage(newValue);
                        }
                    }
                    else if ((pageV3LastName != null) && (pageV3LastName == newValue) && (commentsPage != null) && (pageV3LastName != commentsPage))
                    {
                        // not juvenile skip parent page
                        if (!IsJuvenile)
                        {
                            nextPage = GetNextPage(newValue);
                        }
                    }
                }

                // A skip sets SelectedPage directly, and the base handler runs only when no skip
                // applies.
                if (nextPage != null)
                {
                    SelectedPage = nextPage;
                }
                else
                {
                    base.OnSelectedPageChanged(oldValue, newValue);
                }
            }

            catch (Exception ex)
            {
                // Navigation errors are handed to the shared exception handler instead of escaping
                // the property change.
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Builds the set of elements to lock for the active module states. The set is a union
        /// across states, so an element exempted by one state can still be locked by another.
        /// </summary>
        protected override IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
        {
            var result = new HashSet<IInputElement>();
            // Tablet mode locks everything before the complete page. Elements on or after it, and
            // the print button, stay usable.
            if ((moduleStates & ModuleStates.TabletMode) != 0)
            {
                var tabletElements = new List<IInputElement>(
                    from x in lockableElements
                    where x.Page >= CompletePage //Get Tablet Elements
                    select x) { IncidentInputs.Printing.PrintButton.Input };

                // Intentionally an exception
                result.AddRange(lockableElements.Except(tabletElements));
            }

            // Parking uses the same rule as tablet mode: only the complete page onward and the
            // print button stay unlocked.
            if ((moduleStates & ModuleStates.Parking) != 0)
            {
                var parkingElements = new List<IInputElement>(
                    from x in lockableElements
                    where x.Page >= CompletePage //Get Parking Elements
                    select x) { IncidentInputs.Printing.PrintButton.Input };

                // Intentionally an exception
                result.AddRange(lockableElements.Except(parkingElements));
            }

            // Voice mode leaves only comments, voice notes, finish and print usable. Combined with
            // tablet mode, elements on the complete page that are not in this list are locked.
            if ((moduleStates & ModuleStates.Voice) != 0)
            {
                var voiceElements = new List<IInputElement>()
                {
                    IncidentInputs.Comments.Input,
                    IncidentInputs.VoiceNotesButton.Input,
                    IncidentInputs.FinishButton.Input,
                    IncidentInputs.Printing.PrintButton.Input
                };

                // Intentionally an exception
                result.AddRange(lockableElements.Except(voiceElements));
            }

            // The set removes duplicates, so an element locked by several states appears once.
            return result.AsReadOnlyCollection();
        }
    }
}
