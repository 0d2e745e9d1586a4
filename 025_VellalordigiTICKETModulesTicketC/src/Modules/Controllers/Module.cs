namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Modules.Modules;
    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Modules.Modules.InputInfos;
    using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers;
    using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
    using Vellalor.digiTICKET.Modules.Ticket.Modules;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
    using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Localization;
    using Incident = Vellalor.digiTICKET.Data.DataFramework.Incident;
    using IParameter = Vellalor.digiTICKET.Data.DataFramework.IParameter;
    using ModuleStates = Vellalor.digiTICKET.Modules.Modules.ModuleStates;
    using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

    /// <summary>
    /// Module object that controls the behavior of the Incident Screen
    /// </summary>
    public class Module
        : Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers.TicketModule
	{
        #region Const Fields
		/// <summary>
        /// Represents the value of the Ordinance Category 1 (ori) parameter category.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_1 = "OrdinanceCategories1";

        /// <summary>
        /// Represents the value of the Ordinance Category 1 (ori) MT0320000 parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_1_KEY_MT0320000 = "MT0320000";

        /// <summary>
        /// Represents the value of the Ordinance Category 1 (ori) State parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_1_KEY_STATE = "STATE";

        /// <summary>
        /// Represents the value of the Ordinance Category 1 (ori) MT0320100 parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_1_KEY_MT0320100 = "MT0320100";

        /// <summary>
        /// Represents the value of the Ordinance Category 2 parameter category.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_2 = "OrdinanceCategories2";

        /// <summary>
        /// Represents the value of the Ordinance Category 2 IsNextDayAppearance parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_2_KEY_IS_NEXT_DAY_APPEARANCE = "ISNEXTDAYAPPEARANCE";

        /// <summary>
        /// Represents the value of the Ordinance Category 2 IsNotNextDayAppearance parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_2_KEY_IS_NOT_NEXT_DAY_APPEARANCE = "ISNOTNEXTDAYAPPEARANCE";

        /// <summary>
        /// Represents the value of the Ordinance Category 3 parameter category.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_3 = "OrdinanceCategories3";

        /// <summary>
        /// Represents the value of the Ordinance Category 3 IsCommitsOffenseComments parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_3_KEY_IS_COMMITS_OFFENSE_COMMENTS = "ISCOMMITSOFFENSECOMMENTS";

        /// <summary>
        /// Represents the value of the Ordinance Category 3 IsNotCommitsOffenseComments parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_3_KEY_IS_NOT_COMMITS_OFFENSE_COMMENTS = "ISNOTCOMMITSOFFENSECOMMENTS";

        /// <summary>
        /// Represents the value of the Ordinance Category 4 parameter category.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_4 = "OrdinanceCategories4";

        /// <summary>
        /// Represents the value of the Ordinance Category 4 IsCommitsOffenseCommentsAlwaysRequired parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_4_KEY_IS_COMMITS_OFFENSE_COMMENTS_ALWAYS_REQUIRED = "ISCOMMITSOFFENSECOMMENTSALWAYSREQUIRED";

        /// <summary>
        /// Represents the value of the Ordinance Category 4 IsNotCommitsOffenseCommentsAlwaysRequired parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_4_KEY_IS_NOT_COMMITS_OFFENSE_COMMENTS_ALWAYS_REQUIRED = "ISNOTCOMMITSOFFENSECOMMENTSALWAYSREQUIRED";

        /// <summary>
        /// Represents the value of the Ordinance Category 5 parameter category.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_5 = "OrdinanceCategories5";

        /// <summary>
        /// Represents the value of the Ordinance Category 5 IsMustAppear parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_5_KEY_IS_MUST_APPEAR = "ISMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the Ordinance Category 5 IsNotMustAppear parameter key.
        /// </summary>
        protected const string ORDINANCE_CATEGORY_5_KEY_IS_NOT_MUST_APPEAR = "ISNOTMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the seperator for commits offenses comments values.
        /// </summary>
        protected const string COMMITS_OFFENSE_COMMENTS_SEPARATOR = "; ";

        /// <summary>
        /// Represents the value of the default court date time format.
        /// </summary>
        protected const string DEFAULT_COURT_DATETIME_FORMAT = "MM/dd/yyyy HH:mm";

        /// <summary>
        /// Represents the value of the show court date time format with date only and 4 digit year; 
        /// source: https://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        /// </summary>
        protected const string DEFAULT_SHOW_COURT_DATETIME_FORMAT_DATE_4_DIGIT_YEAR_ONLY = "MM/dd/yyyy";

        /// <summary>
        /// Represents the value of the show court date time format with date only and 2 digit year; 
        /// source: https://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        /// </summary>
        protected const string DEFAULT_SHOW_COURT_DATETIME_FORMAT_DATE_2_DIGIT_YEAR_ONLY = "MM/dd/yy";

        /// <summary>
        /// Represents the value of the default number of court dates available to display.
        /// </summary>
        protected const int DEFAULT_COURT_DATE_AVAILABLE_COURT_DATE_COUNT = 3;

        /// <summary>
        /// Represents the value of the Incident Category 2 (otherCase) parameter category.
        /// </summary>
        protected const string INCIDENT_CATEGORY_2 = "IncidentCategories2";

        /// <summary>
        /// Represents the value of the Incident Category 2 (otherCase) IsMustAppear parameter key.
        /// </summary>
        protected const string INCIDENT_CATEGORY_2_KEY_IS_MUST_APPEAR = "ISMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the Incident Category 2 (otherCase) IsNotMustAppear parameter key.
        /// </summary>
        protected const string INCIDENT_CATEGORY_2_KEY_IS_NOT_MUST_APPEAR = "ISNOTMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the Incident Category 3 (printPageSize) parameter category.
        /// </summary>
        protected const string INCIDENT_CATEGORY_3_PARAMETER_CATEGORY = "IncidentCategories3";

        /// <summary>
        /// Represents the value of the Incident Category 3 (printPageSize) "8.5x11 Paper" parameter key.
        /// </summary>
        protected const string INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER = "8.5x11 Paper";

        /// <summary>
        /// Represents the value of the Incident Category 3 (printPageSize) "4x12 Paper" parameter key.
        /// </summary>
        protected const string INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER = "4x12 Paper";

        /// <summary>
        /// Represents the value of the Ticket Category 1 (loc) parameter category.
        /// </summary>
        protected const string TICKET_CATEGORY_1 = "TicketCategories1";

        /// <summary>
        /// Represents the value of the Ticket Category 1 (loc) IsMustAppear parameter key.
        /// </summary>
        protected const string TICKET_CATEGORY_1_KEY_IS_MUST_APPEAR = "ISMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the Ticket Category 1 (loc) IsNotMustAppear parameter key.
        /// </summary>
        protected const string TICKET_CATEGORY_1_KEY_IS_NOT_MUST_APPEAR = "ISNOTMUSTAPPEAR";

        /// <summary>
        /// Represents the value of the Ticket Resolution parameter category.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_CATEGORY = "TicketResolutions";

        /// <summary>
        /// Represents the value of the Ticket Resolution "ARRESTED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_ARRESTED = "ARRESTED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "CITED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_CITED = "CITED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "DETAINED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_DETAINED = "DETAINED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "INTERVIEWED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_INTERVIEWED = "INTERVIEWED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "NOT LOCATED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_NOT_LOCATED = "NOT LOCATED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "QUESTIONED AND RELEASED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_QUESTIONED_AND_RELEASED = "QUESTIONED AND RELEASED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "RELEASED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_RELEASED = "RELEASED";

        /// <summary>
        /// Represents the value of the Ticket Resolution "RELEASED MEDICAL CARE" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_RELEASED_MEDICAL_CARE = "RELEASED MEDICAL CARE";

        /// <summary>
        /// Represents the value of the Ticket Resolution "TRANSFER TO OTHER AGENCY" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_TRANSFER_TO_OTHER_AGENCY = "TRANSFER TO OTHER AGENCY";

        /// <summary>
        /// Represents the value of the Ticket Resolution "VICTIM" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTIONS_PARAMETER_KEY_VICTIM = "VICTIM";

        /// <summary>
        /// Represents the value of the Ticket Resolution Status (stat) parameter category.
        /// </summary>
        protected const string TICKET_RESOLUTION_STATUS_PARAMETER_CATEGORY = "TicketResolutionStatus";

        /// <summary>
        /// Represents the value of the Ticket Resolution Status "NO CONTACT" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTION_STATUS_PARAMETER_KEY_NO_CONTACT = "NO CONTACT";

        /// <summary>
        /// Represents the value of the Ticket Resolution Status "CHARGED" parameter key.
        /// </summary>
        protected const string TICKET_RESOLUTION_STATUS_PARAMETER_KEY_CHARGED = "CHARGED";

        /// <summary>
        /// Represents the value of the Unlawful Activity (unl) parameter category.
        /// </summary>
        protected const string UNLAWFUL_ACTIVITY_PARAMETER_CATEGORY = "UnlawfulActivities";

        /// <summary>
        /// Represents the value of the Unlawful Activity (unl) "OPERATE" parameter key.
        /// </summary>
        protected const string UNLAWFUL_ACTIVITY_PARAMETER_KEY_OPERATE = "OPERATE";

        /// <summary>
        /// Represents the value of the Unlawful Activity (unl) "PARK" parameter key.
        /// </summary>
        protected const string UNLAWFUL_ACTIVITY_PARAMETER_KEY_PARK = "PARK";

        /// <summary>
        /// Represents the value of the Unlawful Activity (unl) "OTHER" parameter key.
        /// </summary>
        protected const string UNLAWFUL_ACTIVITY_PARAMETER_KEY_OTHER = "OTHER";

        /// <summary>
        /// Represents the value of the invalid value for the At Or Near Street Name field.
        /// </summary>
        private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE = "NA";

        /// <summary>
        /// Represents the value of another invalid value for the At Or Near Street Name field.
        /// </summary>
        private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE2 = "N/A";

        /// <summary>
        /// Represents the value of the regular expression for the At Or Near Street Name field.
        /// </summary>
        private const string VALIDATE_ATORNEAR_STREET_NAME_REG_EX_STRING = @"(^.{1,100}$)";

        /// <summary>
        /// Represents the value of the speed validation format text for an invalid speed.
        /// </summary>
        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE = "Please enter a valid value in the '{0}' Speed field.";

        /// <summary>
        /// Represents the value of the speed validation format text for an invalid speed that was less than zero.
        /// </summary>
        private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO = "Please enter a valid value greater than 0 in the '{0}' Speed field.";

        /// <summary>
        /// Represents the value of the separator for At Or Near Other values.
        /// </summary>
        private const string AtOrNearOtherValueSeparator = @" ";

        /// <summary>
        /// Represents the value of the maximum string length for At Or Near Other values.
        /// </summary>
        private const int AtOrNearOtherValueMaximumStringLength = 50;

        /// <summary>
        /// Represents the value of the exception message for court not found
        /// </summary>
        private const string COURT_NOT_FOUND_EXCEPTION_MESSAGE = "Court of CourtType {0} not found.  The following exception occurred: {1}";

        /// <summary>
        /// Represents the value of the District Court Type (TypeCt) description key.
        /// </summary>
        protected const string DISTRICT_COURT_TYPE_KEY = "DISTRICT";

        /// <summary>
        /// Represents the value of the Juvenile Court Type (TypeCt) description key.
        /// </summary>
        protected const string JUVENILE_COURT_TYPE_KEY = "JUVENILE";

        /// <summary>
        /// Represents the value of the Misdemeanor Court Type (TypeCt) description key.
        /// </summary>
        protected const string MISDEMEANOR_COURT_TYPE_KEY = "MISDEMEANOR";

        /// <summary>
        /// Represents the value of the Municipal Court Type (TypeCt) description key.
        /// </summary>
        protected const string MUNICIPAL_COURT_TYPE_KEY = "MUNICIPAL";

        /// <summary>
        /// Represents the value of the court type parameter category.
        /// </summary>
        protected const string COURT_TYPE_PARAMETER_CATEGORY = "CourtTypes";
		#endregion

		#region Fields

        /// <summary>
        /// Private backer for the LastPaperFormat property.
        /// </summary>
        protected string _LastPaperFormat;

        /// <summary>
        /// Private backer for the ReissueAtOrNearType property.
        /// </summary>
        protected IParameter _ReissueAtOrNearType;

        /// <summary>
        /// Private backer for the AnyNextDayAppearanceTickets property.
        /// </summary>
        protected bool _AnyNextDayAppearanceTickets;

        /// <summary>
        /// Private backer for the CourtDateCalculated property.
        /// </summary>
        protected DateTime _CourtDateCalculated;

        /// <summary>
        /// Private backer for the CourtDateHasBeenCalculated property.
        /// </summary>
        protected bool _CourtDateHasBeenCalculated;

        /// <summary>
        /// Private backer for the ParkingCitationValuesDlClassBefore property
        /// </summary>
        private string _ParkingCitationValuesDlClassBefore;

        /// <summary>
        /// Private backer for the ParkingCitationValuesDlNumberBefore property
        /// </summary>
        private string _ParkingCitationValuesDlNumberBefore;

        /// <summary>
        /// Private backer for the ParkingCitationValuesDlStateBefore property
        /// </summary>
        private IParameter _ParkingCitationValuesDlStateBefore;

        /// <summary>
        /// Private backer for the ParkingCitationValuesResolutionBefore property
        /// </summary>
        private IParameter _ParkingCitationValuesResolutionBefore;

        /// <summary>
        /// private backer for the ParkingCitationValuesSet property
        /// </summary>
        private bool _ParkingCitationValuesSet = false;
        #endregion

        #region Properties

        #region Ordinance Category 1

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 1 value OriMT0320000, i.e. MT0320000.
        /// </summary>
        protected IParameter OrdinanceCategory1OriMT0320000
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_1, ORDINANCE_CATEGORY_1_KEY_MT0320000);
            }
        } // OrdinanceCategory1OriMT0320000

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 1 value OriSTATE, i.e. STATE.
        /// </summary>
        protected IParameter OrdinanceCategory1OriSTATE
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_1, ORDINANCE_CATEGORY_1_KEY_STATE);
            }
        } // OrdinanceCategory1OriSTATE

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 1 value OriMT0320100, i.e. M0320100.
        /// </summary>
        protected IParameter OrdinanceCategory1OriMT0320100
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_1, ORDINANCE_CATEGORY_1_KEY_MT0320100);
            }
        } // OrdinanceCategory1OriMT0320100
        #endregion

        #region Ordinance Category 2

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 2 value IsNextDayAppearance, i.e. ISNEXTDAYAPPEARANCE.
        /// </summary>
        protected IParameter OrdinanceCategory2IsNextDayAppearance
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_2, ORDINANCE_CATEGORY_2_KEY_IS_NEXT_DAY_APPEARANCE);
            }
        } // OrdinanceCategory2IsNextDayAppearance

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 2 value IsNotNextDayAppearance, i.e. ISNOTNEXTDAYAPPEARANCE.
        /// </summary>
        protected IParameter OrdinanceCategory2IsNotNextDayAppearance
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_2, ORDINANCE_CATEGORY_2_KEY_IS_NOT_NEXT_DAY_APPEARANCE);
            }
        } // OrdinanceCategory2IsNotNextDayAppearance
        #endregion

        #region Ordinance Category 3

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 3 value IsCommitsOffenseComments, i.e. ISCOMMITSOFFENSECOMMENTS.
        /// </summary>
        protected IParameter OrdinanceCategory3IsCommitsOffenseComments
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_3, ORDINANCE_CATEGORY_3_KEY_IS_COMMITS_OFFENSE_COMMENTS);
            }
        } // OrdinanceCategory3IsCommitsOffenseComments

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 3 value IsNotCommitsOffenseComments, i.e. ISNOTCOMMITSOFFENSECOMMENTS.
        /// </summary>
        protected IParameter OrdinanceCategory3IsNotCommitsOffenseComments
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_3, ORDINANCE_CATEGORY_3_KEY_IS_NOT_COMMITS_OFFENSE_COMMENTS);
            }
        } // OrdinanceCategory3IsNotCommitsOffenseComments
        #endregion

        #region Ordinance Category 4

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 4 value IsCommitsOffenseCommentsAlwaysRequired, i.e. ISCOMMITSOFFENSECOMMENTSALWAYSREQUIRED.
        /// </summary>
        protected IParameter OrdinanceCategory4IsCommitsOffenseCommentsAlwaysRequired
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_4, ORDINANCE_CATEGORY_4_KEY_IS_COMMITS_OFFENSE_COMMENTS_ALWAYS_REQUIRED);
            }
        } // OrdinanceCategory4IsCommitsOffenseCommentsAlwaysRequired

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 4 value IsNotCommitsOffenseCommentsAlwaysRequired, i.e. ISNOTCOMMITSOFFENSECOMMENTSALWAYSREQUIRED.
        /// </summary>
        protected IParameter OrdinanceCategory4IsNotCommitsOffenseCommentsAlwaysRequired
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_4, ORDINANCE_CATEGORY_4_KEY_IS_NOT_COMMITS_OFFENSE_COMMENTS_ALWAYS_REQUIRED);
            }
        } // OrdinanceCategory4IsNotCommitsOffenseCommentsAlwaysRequired
        #endregion

        #region Ordinance Category 5

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 5 value IsMustAppear, i.e. ISMUSTAPPEAR.
        /// </summary>
        protected IParameter OrdinanceCategory5IsMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_5, ORDINANCE_CATEGORY_5_KEY_IS_MUST_APPEAR);
            }
        } // OrdinanceCategory5IsMustAppear

        /// <summary>
        /// Represents the IParameter that is the Ordinance Category 5 value IsNotMustAppear, i.e. ISNOTMUSTAPPEAR.
        /// </summary>
        protected IParameter OrdinanceCategory5IsNotMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(ORDINANCE_CATEGORY_5, ORDINANCE_CATEGORY_5_KEY_IS_NOT_MUST_APPEAR);
            }
        } // OrdinanceCategory5IsNotMustAppear
        #endregion

        #region Ordinance
        /// <summary>
        /// Returns a value indicating whether the specified Ordinance has valid court credentials for the current state.
        /// </summary>
        protected override bool IsOrdinanceValid(IOrdinance value)
        {
            // Ordinances whose court type is neither MUNICIPAL nor DISTRICT (for example JUVENILE
            // or MISDEMEANOR) are never valid here. A MUNICIPAL or DISTRICT ordinance is valid
            // only when the District checkbox state agrees with it.
            bool result = false;

            // Here we do a validation by the court type of what is already has been chosen prior, instead.
            if (IsOrdinanceMunicipalCourt(value))
            {
                result = IsSelectedCourtTypeMunicipalCourt();
            }
            else if (IsOrdinanceDistrictCourt(value))
            {
                result = IsSelectedCourtTypeDistrictCourt();
            }

            return result;
        } // IsOrdinanceValid()

        /// <summary>
        /// Determines whether the specified Ordinance is a district court or not.
        /// </summary>
        /// <param name="value">The Ordinance to validate.</param>
        /// <returns><c>true</c> if the Ordinance is valid as a district court; <c>false</c> otherwise.</returns>
        protected bool IsOrdinanceDistrictCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The key comparison ignores case. An ordinance with no CourtType is reported as not
            // district, which makes IsOrdinanceNonDistrictCourt true for it.
            return (value.CourtType != null && value.CourtType.Key.Equals(DISTRICT_COURT_TYPE_KEY, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceDistrictCourt()

        /// <summary>
        /// Determines whether the specified Ordinance is a Juvenile court or not.
        /// </summary>
        /// <param name="value">The Ordinance to validate.</param>
        /// <returns><c>true</c> if the Ordinance is valid as a Juvenile court; <c>false</c> otherwise.</returns>
        protected bool IsOrdinanceJuvenileCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            } // if

            return (value.CourtType != null && value.CourtType.Key.Equals(JUVENILE_COURT_TYPE_KEY, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceJuvenileCourt()

        /// <summary>
        /// Determines whether the specified Ordinance is a municipal court or not.
        /// </summary>
        /// <param name="value">The Ordinance to validate.</param>
        /// <returns><c>true</c> if the Ordinance is valid as a municipal court; <c>false</c> otherwise.</returns>
        protected bool IsOrdinanceMunicipalCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return (value.CourtType != null && value.CourtType.Key.Equals(MUNICIPAL_COURT_TYPE_KEY, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceMunicipalCourt()

        /// <summary>
        /// Determines whether the specified Ordinance is a Misdemeanor court or not.
        /// </summary>
        /// <param name="value">The Ordinance to validate.</param>
        /// <returns><c>true</c> if the Ordinance is valid as a Misdemeanor court; <c>false</c> otherwise.</returns>
        protected bool IsOrdinanceMisdemeanorCourt([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            } // if

            return (value.CourtType != null && value.CourtType.Key.Equals(MISDEMEANOR_COURT_TYPE_KEY, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceMisdemeanorCourt()

        /// <summary>
        /// Determines whether the specified Ordinance is a non district court or not.
        /// </summary>
        /// <param name="value">The Ordinance to validate.</param>
        /// <returns><c>true</c> if the Ordinance is valid as a non district court; <c>false</c> otherwise.</returns>
        protected bool IsOrdinanceNonDistrictCourt(IOrdinance value)
        {
            return (!IsOrdinanceDistrictCourt(value));
        } // IsOrdinanceNonDistrictCourt()

        /// <summary>
        /// Evaluates the Ordinance Category 1 OriMT0320000.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 1 OriMT0320000 matches value OriMT0320000.</returns>
        protected bool IsOrdinanceOriMT0320000([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            // This is false when the cached MT0320000 parameter is missing, so an absent parameter
            // row turns the check off instead of throwing.
            return (value.Category1 != null && OrdinanceCategory1OriMT0320000 != null
                && value.Category1.Key.Equals(OrdinanceCategory1OriMT0320000.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceOriMT0320000()

        /// <summary>
        /// Evaluates the Ordinance Category 1 OriSTATE.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 1 OriSTATE matches value OriSTATE.</returns>
        protected bool IsOrdinanceOriSTATE([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category1 != null && OrdinanceCategory1OriSTATE != null
                && value.Category1.Key.Equals(OrdinanceCategory1OriSTATE.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceOriSTATE()

        /// <summary>
        /// Evaluates the Ordinance Category 1 OriMT0320100.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 1 OriMT0320100 matches value OriMT0320100.</returns>
        protected bool IsOrdinanceOriMT0320100([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category1 != null && OrdinanceCategory1OriMT0320100 != null
                && value.Category1.Key.Equals(OrdinanceCategory1OriMT0320100.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceOriMT0320100()

        /// <summary>
        /// Evaluates the Ordinance Category 2 IsNextDayAppearance.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 2 IsNextDayAppearance matches value IsNextDayAppearance.</returns>
        protected bool IsOrdinanceIsNextDayAppearance([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            // This is false when either the ordinance category or the cached ISNEXTDAYAPPEARANCE
            // parameter is null. Without that parameter no violation ever counts as next-day
            // appearance.
            return (value.Category2 != null && OrdinanceCategory2IsNextDayAppearance != null
                && value.Category2.Key.Equals(OrdinanceCategory2IsNextDayAppearance.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsNextDayAppearance()

        /// <summary>
        /// Evaluates the Ordinance Category 2 IsNotNextDayAppearance.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 2 IsNotNextDayAppearance matches value IsNotNextDayAppearance.</returns>
        protected bool IsOrdinanceIsNotNextDayAppearance([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category2 != null && OrdinanceCategory2IsNotNextDayAppearance != null
                && value.Category2.Key.Equals(OrdinanceCategory2IsNotNextDayAppearance.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsNotNextDayAppearance()

        /// <summary>
        /// Evaluates the Ordinance Category 3 IsCommitsOffenseComments.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 3 IsCommitsOffenseComments matches value IsCommitsOffenseComments.</returns>
        protected bool IsOrdinanceIsCommitsOffenseComments([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category3 != null && OrdinanceCategory3IsCommitsOffenseComments != null
                && value.Category3.Key.Equals(OrdinanceCategory3IsCommitsOffenseComments.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsCommitsOffenseComments()

        /// <summary>
        /// Evaluates the Ordinance Category 3 IsNotCommitsOffenseComments.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 3 IsNotCommitsOffenseComments matches value IsNotCommitsOffenseComments.</returns>
        protected bool IsOrdinanceIsNotCommitsOffenseComments([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category3 != null && OrdinanceCategory3IsNotCommitsOffenseComments != null
                && value.Category3.Key.Equals(OrdinanceCategory3IsNotCommitsOffenseComments.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsNotCommitsOffenseComments()

        /// <summary>
        /// Gets the Ordinance Commits Offense Comments.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates the the Commits Offense Comment (the DPS Code) of the Ordinance Item.</returns>
        protected string GetOrdinanceCommitsOffenseComments([NotNull] IOrdinance value)
        {
            // A null ordinance yields an empty string rather than throwing, even though the
            // parameter is marked NotNull.
            string result = string.Empty;
            if (value != null)
            {
                if (IsOrdinanceIsCommitsOffenseComments(value))
                {
                    // DPSCode can itself be null or empty. Callers skip such values before
                    // appending them to the comments.
                    result = value.DPSCode;
                }
            }

            return result;
        } // GetOrdinanceCommitsOffenseComments

        /// <summary>
        /// Evaluates the Ordinance Category 4 IsCommitsOffenseCommentsAlwaysRequired.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 4 IsCommitsOffenseCommentsAlwaysRequired matches value IsCommitsOffenseCommentsAlwaysRequired.</returns>
        protected bool IsOrdinanceIsCommitsOffenseCommentsAlwaysRequired([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category4 != null && OrdinanceCategory4IsCommitsOffenseCommentsAlwaysRequired != null
                && value.Category4.Key.Equals(OrdinanceCategory4IsCommitsOffenseCommentsAlwaysRequired.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsCommitsOffenseCommentsAlwaysRequired()

        /// <summary>
        /// Evaluates the Ordinance Category 4 IsNotCommitsOffenseCommentsAlwaysRequired.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 4 IsNotCommitsOffenseCommentsAlwaysRequired matches value IsNotCommitsOffenseCommentsAlwaysRequired.</returns>
        protected bool IsOrdinanceIsNotCommitsOffenseCommentsAlwaysRequired([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category4 != null && OrdinanceCategory4IsNotCommitsOffenseCommentsAlwaysRequired != null
                && value.Category4.Key.Equals(OrdinanceCategory4IsNotCommitsOffenseCommentsAlwaysRequired.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsNotCommitsOffenseCommentsAlwaysRequired()

        /// <summary>
        /// Evaluates the Ordinance Category 5 IsMustAppear.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 5 IsMustAppear matches value IsMustAppear.</returns>
        protected bool IsOrdinanceIsMustAppear([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category5 != null && OrdinanceCategory5IsMustAppear != null
                && value.Category5.Key.Equals(OrdinanceCategory5IsMustAppear.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsMustAppear()

        /// <summary>
        /// Evaluates the Ordinance Category 5 IsNotMustAppear.
        /// </summary>
        /// <param name="value">Represents the Ordinance to evaluate.</param>
        /// <returns>Indicates whether the Ordinance Category 5 IsNotMustAppear matches value IsNotMustAppear.</returns>
        protected bool IsOrdinanceIsNotMustAppear([NotNull] IOrdinance value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ordinance");
            } // if

            return (value.Category5 != null && OrdinanceCategory5IsNotMustAppear != null
                && value.Category5.Key.Equals(OrdinanceCategory5IsNotMustAppear.Key, StringComparison.OrdinalIgnoreCase));
        } // IsOrdinanceIsNotMustAppear
        #endregion

        /// <summary>
        /// Cleans up a collection of racial profile searches.
        /// </summary>
        /// <param name="incident">The incident that it belongs to.</param>
        protected override void CleanupRacialProfileSearches(Incident incident)
		{
			// do nothing
		} // CleanupRacialProfileSearches()

        /// <summary>
        /// Updates the incident data object from the screen.
        /// </summary>
        /// <param name="dataObject" type="Incident">
        ///     <para>
        /// The incident object to update  
        ///     </para>
        /// </param>
        protected override void UpdateDataObject(Incident dataObject)
        {
            // The base update runs first, so the AtOrNear, must-appear and court-date steps below
            // work on values already copied from the screen.
            base.UpdateDataObject(dataObject);

            // Do the AtOrNear related validations
            //
            // Clear AtOrNear non-FreeForm-other information
            ClearAtOrNearNonFreeFormInformationIfNeeded(dataObject);
            // AtOrNear Type Other value
            SetupAtOrNearOtherValue(dataObject);
            // Incident Must Appear/Ticket "Must Appear" (And Category 1)
            SetupMustAppearValues(dataObject);
            // Court Date Information
            //
            ShowCourtDateInformation(dataObject, false);
        } // UpdateDataObject()

        #region At Or Near Other And Category
        /// <summary>
        /// Clears the At Or Near Non FreeForm.
        /// </summary>
        /// <param name="dataObject">Represents the Incident.</param>
        private void ClearAtOrNearNonFreeFormInformationIfNeeded(Incident dataObject)
        {
            if (dataObject != null)
            {
                // AtOrNear.Type is dereferenced without a null check, so a null Type throws a
                // NullReferenceException here.
                if (dataObject.AtOrNear != null && dataObject.AtOrNear.Type.Key.Equals(this.AtOrNearTypeFreeForm.Key, StringComparison.CurrentCultureIgnoreCase))
                {
                    dataObject.AtOrNear.Number = null;
                    dataObject.AtOrNear.PreDirection = null;
                    dataObject.AtOrNear.Suffix = null;
                } // if - AtOrNear and Free Form
            } // if - dataObject != null
        } // ClearAtOrNearNonFreeFormInformationIfNeeded()

        /// <summary>
        /// Determines if the current At Or Near Type value of Other should be addressed.
        /// </summary>
        /// <param name="dataObject">Represents the Incident.</param>
        private void SetupAtOrNearOtherValue(Incident dataObject)
        {
            // Analyze AtOrNear and setup 'Other' value
            if (dataObject != null && dataObject.AtOrNear != null && dataObject.AtOrNear.Type.Key.Equals( this.AtOrNearTypeAddress.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                // At Or Near Type Address or 'ADD' case
                SetupAtOrNearAddressOtherValue(dataObject);
            }
            else if (dataObject != null && dataObject.AtOrNear != null && dataObject.AtOrNear.Type.Key.Equals(this.AtOrNearTypeFreeForm.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                // At Or Near Type Free Form or 'FREEFORM' case
                SetupAtOrNearFreeFormOtherValue(dataObject);
            }
            else
            {
                // This branch is also reached when dataObject or AtOrNear is null. In that case
                // building the message dereferences null and throws NullReferenceException instead
                // of NotSupportedException.
                throw new System.NotSupportedException("AtOrNearType: " + dataObject.AtOrNear.Type.Key);
            }
        } // SetupAtOrNearOtherValue()

        /// <summary>
        /// Sets up the At Or Near Other value.
        /// </summary>
        /// <param name="dataObject">Represents the Incident.</param>
        private void SetupAtOrNearAddressOtherValue(Incident dataObject)
        {
            int maxLen = AtOrNearOtherValueMaximumStringLength;

            string testString = string.Empty;

            if (dataObject == null || dataObject.AtOrNear == null)
            {
            }
            else
            {
                // A zero, negative or non-numeric number is left out entirely. Only a house number
                // of at least 1 goes into Other.
                if (string.IsNullOrEmpty(dataObject.AtOrNear.Number) == false)
                {
                    if (IsAtOrNearNumberValid(dataObject.AtOrNear.Number, false) == true)
                    {
                        testString += dataObject.AtOrNear.Number;
                    }
                }

                // A PreDirection or Suffix equal to "NA" (any case) is treated as empty and
                // omitted.
                if (string.IsNullOrEmpty(dataObject.AtOrNear.PreDirection) == false
                    && dataObject.AtOrNear.PreDirection.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE, StringComparison.CurrentCultureIgnoreCase) == false)
                {
                    if (testString.Length > 0)
                    {
                        testString += AtOrNearOtherValueSeparator;
                    }
                    testString += dataObject.AtOrNear.PreDirection;
                }

                // Name is appended without the "NA" filter. Street-name validation rejects "NA"
                // and "N/A" separately.
                if (string.IsNullOrEmpty(dataObject.AtOrNear.Name) == false)
                {
                    if (testString.Length > 0)
                    {
                        testString += AtOrNearOtherValueSeparator;
                    }
                    testString += dataObject.AtOrNear.Name;
                }

                if (string.IsNullOrEmpty(dataObject.AtOrNear.Suffix) == false
                    && dataObject.AtOrNear.Suffix.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE, StringComparison.CurrentCultureIgnoreCase) == false)
                {
                    if (testString.Length > 0)
                    {
                        testString += AtOrNearOtherValueSeparator;
                    }
                    testString += dataObject.AtOrNear.Suffix;
                }

                // Other Value shall be at most "50" or AtOrNearOtherValueMaximumStringLength characters
                if (string.IsNullOrEmpty(testString) == false)
                {
                    // The cut is clamped to the string length so Substring never goes out of
                    // range. For example, "1200 N MAIN ST" (14 chars) is kept whole, while a
                    // 60-char string is cut to its first 50.
                    if (testString.Length < maxLen)
                    {
                        maxLen = testString.Length;
                    } // if

                    // Other is assigned only when something was built. An all-empty address leaves
                    // the previous Other value in place.
                    dataObject.AtOrNear.Other = testString.Substring(0, maxLen);
                }
            }
        } // SetupAtOrNearAddressOtherValue()

        /// <summary>
        /// Sets up the At Or Near Other value.
        /// </summary>
        /// <param name="dataObject">Represents the Incident.</param>
        private void SetupAtOrNearFreeFormOtherValue(Incident dataObject)
        {
            int maxLen = AtOrNearOtherValueMaximumStringLength;

            string testString = string.Empty;

            if (dataObject == null || dataObject.AtOrNear == null)
            {
            }
            else
            {
                if (string.IsNullOrEmpty(dataObject.AtOrNear.Name) == false)
                {
                    if (testString.Length > 0)
                    {
                        testString += AtOrNearOtherValueSeparator;
                    }
                    testString += dataObject.AtOrNear.Name;
                }

                // Other Value shall be at most "50" or AtOrNearOtherValueMaximumStringLength characters
                if (string.IsNullOrEmpty(testString) == false)
                {
                    // The same 50-char cap as the address path. Free form uses Name only, so a
                    // 70-char name is stored as its first 50 chars.
                    if (testString.Length < maxLen)
                    {
                        maxLen = testString.Length;
                    } // if

                    dataObject.AtOrNear.Other = testString.Substring(0, maxLen);
                }
            }
        } // SetupAtOrNearFreeFormOtherValue()

        /// <summary>
        /// Determines if the at or near number value is valid, that it is not zero or null.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="zeroValid"></param>
        /// <returns></returns>
        private bool IsAtOrNearNumberValid(string number, bool zeroValid)
        {
            bool result = false;

            try
            {
                // IsDigits rejects a sign, so negative input never reaches TryParse. TryParse
                // still fails on digit strings too large for int, such as "99999999999".
                if (string.IsNullOrEmpty(number) == false && number.All(char.IsDigit) == true)
                {
                    int testInt = 0;
                    bool success = int.TryParse(number, out testInt);
                    if (success == true)
                    {
                        int minimum = 1;
                        // When zeroValid is true, "0" is accepted. The only caller here passes
                        // false, so 0 is rejected there.
                        if (zeroValid == true)
                        {
                            minimum = 0;
                        } // if

                        if (testInt >= minimum)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch // if any of this fails, assume the value is bad
            {
                // Any exception is treated as an invalid number, never passed on.
                result = false;
            }

            return result;
        } // IsAtOrNearNumberValid()
        #endregion

        #region Must Appear Values
        /// <summary>
        /// Setup Must Appear Values for this instace of
        /// an incident, ticket and violation
        /// </summary>
        /// <param name="dataObject">Represents a data object</param>
		private void SetupMustAppearValues(Incident dataObject)
		{
            // Setup the Must Appear Incident/Warnings, then
            // Setup Must All Tickets for Must Appear based on Ordinance decision       
            SetupTicketMustAppearValues(dataObject);

            // Setupo Must Appear Incdent/Warnings
            SetupIncidentMustAppearValues(dataObject);

        } // SetupMustAppearValues

        /// <summary>
        /// Setups the ticket category "Must Appear" values by checking the
        /// incident's Ordinance IsMustAppear value
        /// </summary>
        /// <param name="dataObject">Represents an individual instance of an Incident</param>
        private void SetupTicketMustAppearValues(Incident dataObject)
        {
            // A null or empty ticket list changes nothing. Ticket categories then keep whatever
            // they held before.
            if (dataObject != null && dataObject.Tickets != null && dataObject.Tickets.Count > 0)
            {
                // Setup Court Initially from CourtType logic
                foreach (Ticket ticket in dataObject.Tickets)
                {
                    // Ensure there is a valid Ordinance first.
                    if (ticket.OrdinanceSafe != null)
                    {
                        // It's Must Appear
                        if (IsOrdinanceIsMustAppear(ticket.OrdinanceSafe))
                        {
                            ticket.Category1 = TicketCategory1IsMustAppear;
                        }
                        else
                        {
                            // Any ordinance that is not flagged ISMUSTAPPEAR, including one with
                            // no Category5 at all, is written as not must-appear.
                            ticket.Category1 = TicketCategory1IsNotMustAppear;
                        }
                    } // Ordinance Safe 
                    else
                    {
                        // Always set Ticket Category 1 back to IsNotMustAppear
                        // if Ordinance isn't valid.
                        ticket.Category1 = TicketCategory1IsNotMustAppear;
                    } // Ticket Safe Ordinance Not Valid
                } // foreach
            }
        } // SetupTicketMustAppearValues

        /// <summary>
        /// Setups the incident category "Must Appear" values by checking the
        /// incident's Ticket's Ordinance IsMustAppear and Incident Warnings value
        /// </summary>
        /// <param name="dataObject">Represents an individual instance of an Incident</param>
        private void SetupIncidentMustAppearValues(Incident dataObject)
        {
            // Both checks read the module's Violations list, not dataObject.Tickets. Warnings are
            // excluded from each, so an incident made up only of warnings is never marked
            // must-appear.
            bool anyMustAppearViolations = AreAnyViolationsMustAppear();
            bool anyTicketsIsMustAppear = AreAnyTicketsMustAppear();

            // Add the Incident Category 2 Must Appear From the Ticket Logic
            // Add this correct Category1 (otherCase or Incident Category 2/IncidentCategories2), 
            // as seen in report (since Incident_Category2 maps to case.otherCase), to Incident "Must Appear".
            if (dataObject != null)
            {
                // Must-appear is set if any non-warning violation has a must-appear ordinance or
                // any non-warning ticket was already marked must-appear. Otherwise it is
                // explicitly reset, so removing the last such violation clears the flag.
                if (anyMustAppearViolations || anyTicketsIsMustAppear)
                {
                    dataObject.Category2 = IncidentCategory2IsMustAppear;
                }
                else
                {
                    dataObject.Category2 = IncidentCategory2IsNotMustAppear;
                } // not any must appear
            } // if
        } // SetupIncidentMustAppearValues
        #endregion

        /// <summary>
        /// Represents the default value for the at or near type.
        /// </summary>
        protected string DefaultAtOrNearType
        {
            get
            {
                return GetDefaultAtOrNearType();
            } // DefaultAtOrNearType
        } // DefaultAtOrNearType

        /// <summary>
        /// Determines if the previous At Or Near type was address
        /// </summary>
        /// <returns></returns>
        protected bool IsPreviousAtOrNearTypeAddress()
        {
            bool result = false;
            if (this.HasPreviousIncident && HasPreviousAtOrNear)
            {
                // The key comparison ignores case (string.Compare with ignoreCase true). A null or
                // empty previous type counts as not address.
                if (this.PreviousIncident.AtOrNear.Type != null && string.IsNullOrEmpty(this.PreviousIncident.AtOrNear.Type.Key) == false
                    && string.Compare(this.PreviousIncident.AtOrNear.Type.Key, AtOrNearTypeAddress.Key, true) == 0)
                {
                    result = true;
                }
            }
            return result;
        } // IsPreviousAtOrNearTypeAddress

        /// <summary>
        /// Determines if the previous At Or Near type was free form
        /// </summary>
        /// <returns>Indicates whether the previous At Or Near type was free form</returns>
        protected bool IsPreviousAtOrNearTypeFreeForm()
        {
            bool result = false;
            if (this.HasPreviousIncident && HasPreviousAtOrNear)
            {
                if (this.PreviousIncident.AtOrNear.Type != null && string.IsNullOrEmpty(this.PreviousIncident.AtOrNear.Type.Key) == false
                    && string.Compare(this.PreviousIncident.AtOrNear.Type.Key, AtOrNearTypeFreeForm.Key, true) == 0)
                {
                    result = true;
                }
            }
            return result;
        } // IsPreviousAtOrNearTypeFreeForm()

        /// <summary>
        /// Represents the At Or Near Type to return when there has been no Free Form or Address value 
        /// specified previously.
        /// </summary>
        /// <remarks>
        /// This value has not been bound to a parameter.  Can be either "FREEFORM" or "ADD".
        /// </remarks>
        protected string GetDefaultAtOrNearType()
        {
            // The priority order is: the reissue type handed over by the module manager, then the
            // previous incident's type, then FREEFORM as the fallback.
            string result = AtOrNearTypeFreeForm.Key;
            if (_ReissueAtOrNearType != null && string.IsNullOrEmpty(_ReissueAtOrNearType.Key) == false)
            {
                result = _ReissueAtOrNearType.Key;
            }
            else if (this.HasPreviousIncident && HasPreviousAtOrNear)
            {
                // HasPreviousAtOrNear already implies HasPreviousIncident, so the first check in
                // the condition above adds nothing on its own.
                if (this.PreviousIncident.AtOrNear.Type != null && string.IsNullOrEmpty(this.PreviousIncident.AtOrNear.Type.Key) == false)
                {
                    result = this.PreviousIncident.AtOrNear.Type.Key;
                }
            }
            return result;
        } // GetDefaultAtOrNearType()

        /// <summary>
        /// Represents the the default date to display for the IncidentNumber.Year.
        /// </summary>
        /// <returns></returns>
        protected string GetDefaultIncidentNumberYearOverride()
        {
            string result = string.Empty;
            // The year part's format comes from the input's MaxDataLength. At, say, a date in
            // March 2024: 2 gives "24", 4 gives "2024", 6 gives "202403".
            int? maxDataLen = IncidentInputs.IncidentNumber.Input.MaxDataLength;
            // With no MaxDataLength set, an empty string is returned and no year is prefilled.
            if (maxDataLen.HasValue == true)
            {
                switch (maxDataLen.GetValueOrDefault())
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
                    default:
                        // Any other length, such as 3 or 8, throws NotSupportedException rather
                        // than guessing a format.
                        throw new NotSupportedException(string.Format("Cannot format Current Date as \"{0}\" digits",
                            maxDataLen));
                } // switch - maxDataLen
            } // if - maxDataLen.HasValue

            return result;
        } // GetDefaultIncidentNumberYearOverride()

        /// <summary>
        /// Represents the default value for the PaperFormat.
        /// </summary>
        protected string GetPreviousPaperFormat()
        {
            string result = null;

            // The format remembered from the last print wins. The tablet or desktop default is
            // used only when none was saved.
            if (string.IsNullOrEmpty(_LastPaperFormat) == false)
            {
                result = _LastPaperFormat;
            }

            // Possible default, so one does not have to iterate over entire list each time
            if (string.IsNullOrEmpty(result) == true)
            {
                result = GetDefaultPaperFormat();
            } // if

            return result;
        } // GetPreviousPaperFormat()

        /// <summary>
        /// Represents the default value for the PaperFormat.
        /// </summary>
        protected string GetDefaultPaperFormat()
        {
            string result = null;

            // Tablet mode defaults to the 4x12 paper parameter text and desktop to 8.5x11. The
            // result is null if that parameter or its text is missing.
            if (GetIsTabletMode() == true)
            {
                if (IncidentCategory34Inchx12InchPaper != null
                    && string.IsNullOrEmpty(IncidentCategory34Inchx12InchPaper.Text) == false)
                {
                    result = IncidentCategory34Inchx12InchPaper.Text;
                }
            }
            else
            {
                if (IncidentCategory38Point5Inchx11InchPaper != null
                    && string.IsNullOrEmpty(IncidentCategory38Point5Inchx11InchPaper.Text) == false)
                {
                    result = IncidentCategory38Point5Inchx11InchPaper.Text;
                }
            }

            return result;
        } // GetDefaultPaperFormat()

        /// <summary>
        /// Represents the default "previous car number."
        /// </summary>
        /// <returns>Returns the previous "car number" where applicable.</returns>
        /// <remarks>
        /// This refers to the "Violation.OtherViolationInfo1"
        /// </remarks>
        protected string GetDefaultPreviousCarNumber()
        {
            string result = string.Empty;
            if (this.HasPreviousIncident && HasPreviousTickets)
            {
                // Only the first previous ticket is read. HasPreviousTickets guarantees at least
                // one, so Tickets[0] is in range.
                if (this.PreviousIncident.Tickets[0].OtherViolationInfo1 != null
                    && string.IsNullOrEmpty(this.PreviousIncident.Tickets[0].OtherViolationInfo1) == false)
                {
                    result = this.PreviousIncident.Tickets[0].OtherViolationInfo1;
                } // if
            } // if

            return result;
        } // GetDefaultPreviousCarNumber

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns></returns>
        protected override string GetDefaultValue(string method)
        {
            string result = null;
            switch (method)
            {
                case "DefaultAtOrNearType":
                    result = this.DefaultAtOrNearType;
                    break;
                case "PreviousAtOrNearStreetNumber":
                case "PreviousAtOrNearDirection":
                case "PreviousAtOrNearStreetSuffix":
                    // Street number, direction and suffix are carried over only when the previous
                    // entry was an address. After a free-form entry they stay null.
                    if (IsPreviousAtOrNearTypeAddress())
                    {
                        result = base.GetDefaultValue(method);
                    }
                    break;
                case "IncidentNumberYear":
                    result = GetDefaultIncidentNumberYearOverride();
                    break;
                case "PreviousCarNumber":
                    result = GetDefaultPreviousCarNumber();
                    break;
                case "PreviousPaperFormat":
                    result = GetPreviousPaperFormat();
                    break;
                default:
                    result = base.GetDefaultValue(method);
                    break;
            }
            return result;
        } // GetDefaultValue()

        /// <summary>
        /// Creates the violations controller.
        /// </summary>
        /// <param name="inputElement">The input element.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns></returns>
        public override IViolationsController CreateViolationsController(IInputElement inputElement, IComparer<Violation> comparer)
        {
            return new ViolationsControllerSelsaVex(this, inputElement, comparer);
        } // CreateViolationsController()

        #region All Violations
        /// <summary>
        /// Determines if every violation was flagged as a warning.
        /// </summary>
        /// <returns>Value indicating if every violation was flagged as a warning</returns>
        protected bool AreAllViolationsWarnings()
        {
            bool result = false;

            if (Violations.Any())
            {
                // An empty list returns false here, whereas Enumerable.All alone would return
                // true. A null IsWarning counts as not a warning.
                result = Violations.All(x => x.IsWarning ?? false);
            } // if

            return result;
        } // AreAllViolationsWarnings()

        /// <summary>
        /// Evaluates whether any Violations are eligible for a next day appearance citation.
        /// </summary>
        /// <returns>Indicates whether any Violations are eligible for a next day appearance citation.</returns>
        protected bool AreAnyViolationsNextDayAppearance()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                // Warnings are excluded. IsOrdinanceIsNextDayAppearance throws when a violation's
                // Ordinance is null, so every violation in this list is expected to have one.
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceIsNextDayAppearance(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsNextDayAppearance()

        /// <summary>
        /// Evaluates whether any Violations are set for Commits Offense Comments.
        /// </summary>
        /// <returns>Indicates whether any Violations are set for Commits Offense Comments.</returns>
        protected bool AreAnyViolationsCommitsOffenseComments()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceIsCommitsOffenseComments(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsCommitsOffenseComments()

        /// <summary>
        /// Evaluates whether any Violations is set for Commits Offense Comments are eligible for a citation.
        /// </summary>
        /// <returns>Indicates whether any Violations is set for Commits Offense Comments are eligible for a citation.</returns>
        protected bool AreAnyViolationsCommitsOffenseCommentsAlwaysRequired()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceIsCommitsOffenseCommentsAlwaysRequired(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsCommitsOffenseCommentsAlwaysRequired()

        /// <summary>
        /// Evaluates whether any Violations are eligible for a Must Appear citation.
        /// </summary>
        /// <returns>Indicates whether any Violations are eligible for a Must Appear citation.</returns>
        protected bool AreAnyViolationsMustAppear()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                // A non-warning violation with a null Ordinance throws ArgumentNullException from
                // the ordinance check.
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceIsMustAppear(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsMustAppear()

        /// <summary>
        /// Determines if any Violations are assigned to a municipal court.
        /// </summary>
        /// <returns>A value indicating if any violations are set to a municipal court</returns>
        protected bool AreAnyViolationsMunicipalCourt()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceMunicipalCourt(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsMunicipalCourt()

        /// <summary>
        /// Determines if any Violations are assigned to a district court.
        /// </summary>
        /// <returns>A value indicating if any violations are set to a district court</returns>
        protected bool AreAnyViolationsDistrictCourt()
        {
            bool result = false;

            if (Violations.Any() == true)
            {
                result = Violations.Any(x => ((x.IsWarning ?? false) == false) && IsOrdinanceDistrictCourt(x.Ordinance));
            } // if

            return result;
        } // AreAnyViolationsDistrictCourt()
        #endregion


        #region Speeding Violations
        /// <summary>
        /// Gets the first speeding violation, or null if there aren't any.
        /// </summary>
        /// <returns>The first speeding violation, or null if there aren't any.</returns>
        private Violation GetFirstSpeedingViolation()
        {
            Violation result = null;

            foreach (Violation violation in Violations)
            {
                // The first match is kept, and the remaining items are still walked but ignored.
                // An empty list returns null.
                if (result == null && Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers.TicketModule.IsSpeeding(violation.Ordinance) == true)
                {
                    result = violation;
                } // if
            } // foreach

            return result;
        } // GetFirstSpeedingViolation()
        #endregion


        /// <summary>
        /// Updates the ticket.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <param name="ticket">The ticket.</param>
        protected override void UpdateTicketFromViolation([NotNull] Violation violation, [NotNull] Ticket ticket)
        {
            // The speeding fields must be set or cleared before the base update runs. A
            // non-speeding ticket must not keep speeds copied from the shared speeding inputs.
            if (violation.Ordinance.IsSpeeding == true)
            {
                PopulateSpeedingFields(ticket);
            }
            else
            {   // Clear extraneous speeding fields if not speeding.
                ClearSpeedingFields(ticket);
            }

            base.UpdateTicketFromViolation(violation, ticket);
        } // UpdateTicketFromViolation()

        /// <summary>
        /// Populates the speeding fields.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        protected void PopulateSpeedingFields([NotNull] Ticket ticket)
        {
            // Every ticket with a speeding ordinance receives the same values from the single set
            // of speeding inputs on screen.
            ticket.ActualSpeed = this.IncidentInputs.Violation.Speeding.Speed.Actual.Value;
            ticket.ChargedSpeed = this.IncidentInputs.Violation.Speeding.Speed.Charged.Value;
            ticket.PostedSpeed = this.IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
            ticket.RadarNumber = this.IncidentInputs.Violation.Speeding.RadarNumber.Value;
            ticket.SafeSpeed = this.IncidentInputs.Violation.Speeding.Speed.Safe.Value;
            ticket.SpeedDetermination = this.IncidentInputs.Violation.Speeding.SpeedDetermination.Value;
        } // PopulateSpeedingFields

        /// <summary>
        /// Clears the speeding fields.
        /// </summary>
        /// <param name="ticket">The ticket.</param>
        protected void ClearSpeedingFields([NotNull] Ticket ticket)
        {
            ticket.ActualSpeed = null;
            ticket.ChargedSpeed = null;
            ticket.PostedSpeed = null;
            ticket.RadarNumber = null;
            ticket.SafeSpeed = null;
            ticket.SpeedDetermination = null;
        } // ClearSpeedingFields()

        /// <summary>
        /// Get Fine Amount
        /// 
        /// Overridden so that no fine amount is returned.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <returns></returns>
        protected override decimal? GetFine([NotNull] Violation violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException("violation");
            } // if

            // A null fine is always returned, whatever the ordinance fine is.
            return null;
        } // GetFine()

        /// <summary>
        /// Represents the value of the fine, whether or not the violation was listed as a Warning or not.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <returns>Value of the Fine</returns>
        protected decimal? GetFineValue([NotNull] Violation violation)
        {
            if (violation == null)
            {
                throw new ArgumentNullException("violation");
            } // if

            // Fine Amount shall only display if the violation is NOT marked as a warning.
            decimal? result = null;
            // A null IsWarning counts as not a warning, so the ordinance's Fine1 is returned.
            if (violation.IsWarning ?? false)
            {
                result = null;
            }
            else
            {
                result = violation.Ordinance.Fine1;
            } // if

            return result;
        } // GetFineValue()

        /// <summary>
        /// Represents the value of the fine from the speeding chart.
        /// </summary>
        /// <param name="violation">The violation.</param>
        /// <returns>Value of the Fine</returns>
        protected decimal? GetFineValueFromSpeedingChart([NotNull] Violation violation)
        {
            decimal? result = null;
            result = null;
            try
            {
                // A missing charged-over-allowed value becomes 0 and is looked up in the
                // "SpeedingFineLogic" chart. A failed lookup is logged and gives null.
                int amount = this.IncidentInputs.Violation.Speeding.Speed.ChargedOverAllowed.GetValueOrDefault();
                result = FineLogicHelper.GetTieredSpeedingFine("SpeedingFineLogic", 0, amount);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            } // try / catch
            return result;
        } // GetFineValueFromSpeedingChart

        /// <summary>
        /// Gets the incident number format.
        /// </summary>
        public override string IncidentNumberFormat
        {
            get
            {
                // Two parts are joined with a hyphen. For example, "2024" and "00123" give
                // "2024-00123".
                return "{0}-{1}";
            } // get
        } // IncidentNumberFormat()

        /// <summary>
        /// Gets the defendant's phone number format.
        /// </summary>
        public string DefendantPhoneNumberFormat
        {
            get
            {
                // Two parts are joined with nothing between them. For example, "555" and "1234567"
                // give "5551234567".
                return "{0}{1}";
            }
        } // DefendantPhoneNumberFormat()

        /// <summary>
        /// Gets a converter for the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <returns></returns>
        protected override TypeConverter GetTypeConverter(IInputElement element, Type targetType)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            } // if

            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            } // if

            TypeConverter result;
            switch (element.Name)
            {
                case "txtPhoneAreaCode":
                    // Part 0 is the area code and part 1 is the number. Both phone inputs bind to
                    // one combined value using the format above.
                    result = new TwoPartIncidentNumberConverter(element, 0, DefendantPhoneNumberFormat, true);
                    break;
                case "txtPhone":
                    result = new TwoPartIncidentNumberConverter(element, 1, DefendantPhoneNumberFormat, true);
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
            } // switch

            return result;
        } // GetTypeConverter()

        /// <summary>
        /// Opens the incident with the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        protected override void Open(Incident value, bool isNew)
        {
            // An existing incident gets its AtOrNear screen and court date display set up before
            // base.Open loads its values.
            if (!isNew)
            {
                SetupAtOrNear(value);

                // Court Date Information
                //
                ShowCourtDateInformation(value, true);
            }
            base.Open(value, isNew);
            if (isNew)
            {
                // A new incident clears the cached court date after the base open, so a date
                // worked out for the previous ticket is never reused.
                ClearCourtDateCalculatedInformation();
            }
        } // Open()

        /// <summary>
        /// Gets a new data object to open.
        /// </summary>
        /// <value>The new data object.</value>
        protected override Incident NewDataObject
        {
            get
            {
                Incident result = base.NewDataObject;

                // Attempt to set the AtOrNear type
                result.AtOrNear.Type = AtOrNearTypeFreeForm;
                // Attempt to set the At Or Near Type based on the "Reissue Params"
                SetupAtOrNear(result);

                return result;
            } // get
        } // NewDataObject

        /// <summary>
        /// Setup At Or Near value when Open() is called:
        ///  -- with a BSID/TSID Combination or 
        ///  -- when the Screen is opened for the first time
        /// </summary>
        /// <param name="value">Represents the current Incident</param>
        private void SetupAtOrNear(Incident value)
        {
            // At Or Near Module Input controls where designed to be some what "self-sufficient" in terms
            // of what their "State" is. That is, at and near can almost without any "high level" logic, 
            // be pass a 'type' value or "add" value each time, in order for it to present the exact screen
            // it needs to present.
            IncidentInputs.AtOrNear.AtOrNearType = value.AtOrNear.Type;
            // NOTE:
            // SetAtOrNearType() brings about the proper "At Or Near Screen" using the Type 
            // parameter, of either "ADD" or "FREEFORM".
            base.SetAtOrNearType(null, IncidentInputs.AtOrNear.AtOrNearType.Key);
        } // SetupAtOrNear()

        /// <summary>
        /// Gets the collection of DlNumber values that other controllers check for to determine if number is valid.
        /// </summary>
        protected override IEnumerable<string> NoDlNumberCheckValues
        {
            get
            {
                // The first entry, "NO DL", is also the DL number that is written in for parking
                // citations.
                return new string[] { "NO DL", "NONE" };
            } // get
        } // NoDlNumberCheckValues

        /// <summary>
        /// Gets the collection of TagNumer values thatother controllers check for to determine if number is valid.
        /// </summary>
        protected override IEnumerable<string> NoTagNumberCheckValues
        {
            get
            {
                return new string[] { "NO TAG", "TEMP TAG", "PAPER TAG", "NONE" };
            } // get
        } // NoTagNumberCheckValues

        /// <summary>
        /// Called when a trigger has been fired.
        /// </summary>
        /// <param name="method">The method associated with the trigger, if any.</param>
        /// <param name="oldValue">The old value of the control bound to the trigger, if any.</param>
        /// <param name="newValue">The new value of the control bound to the trigger, if any.</param>
        /// <returns>
        /// A new value to assign to the control if desired; otherwise, <c>null</c> to reassign the control's current value.
        /// </returns>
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

                case "Lookup":
                    TriggerShowLookupWindow();
                    break;

                case "ClearSig":
                    TriggerClearSignature();
                    break;

                case "ParkingCitation":
                    TriggerParkingCitation();
                    break;

                case "VehicleInvolved":
                    result = TriggerVehicleInvolvedOverride(method, oldValue, newValue);
                    break;

                case "VehicleInvolvedBicycle":
                    TriggerVehicleInvolvedBicycle();
                    break;

                case "ViolationListChanged":
                    TriggerViolationListChanged();
                    break;

                case "SetupCommitsTheOffenseOfComments":
                    TriggerSetupCommitsTheOffenseOfComments();
                    break;

                case "UpdatePreviousPaperFormatSelection":
                    TriggerUpdatePreviousPaperFormatSelection(newValue);
                    break;

                default:
                    result = base.TriggerFired(method, oldValue, newValue);
                    break;
            } // switch-method

            return result;
        } // TriggerFired()

        /// <summary>
        /// Calls the DlNumberCheck override trigger.
        /// </summary>
        /// <param name="checkValue">The value to be checked.</param>
        protected void TriggerDlNumberCheckOverride(string checkValue)
        {
            // Despite its name, numberIsValid is true when the entered DL number is one of the "no
            // DL" markers. The match is exact and case-sensitive.
            bool numberIsValid = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value);

            // For parking, the DL-dependent fields are never required, whatever number was
            // entered.
            if (this.IsParkingChecked == true)
            {
                foreach (var inputInfo in this.NoDlNumberRequiredFields)
                {
                    inputInfo.IsRequired = false;
                }
                
            }
            else
            {
                if (numberIsValid == true)
                {
                    foreach (var inputInfo in this.NoDlNumberRequiredFields)
                    {
                        inputInfo.IsRequired = false;
                    }
                }
                else
                {
                    foreach (var inputInfo in this.NoDlNumberRequiredFields)
                    {
                        inputInfo.IsRequired = true;
                    }
                } // if - numberIsValid = true

                // The DL state is reset only when it currently holds the no-DL state value.
                // Entering a real number then clears that placeholder.
                if (NoDlNumberStateValue.Equals(IncidentInputs.DriverLicense.State.Value))
                {
                    IncidentInputs.DriverLicense.State.ResetValue();
                }
            }// if - parking checked

            if (numberIsValid == true)
            {
                // The state is forced to the no-DL value only when it is still at its default: it
                // equals the default state, the default is empty, or it is null with a null or
                // empty default. A state the user chose is left alone.
                if( (IncidentInputs.DriverLicense.State.Value != null
                        && (IncidentInputs.DriverLicense.State.Value.Key.Equals(DefaultDefendantDlState, StringComparison.CurrentCultureIgnoreCase)
                            || DefaultDefendantDlState.Equals(string.Empty)))
                    || (IncidentInputs.DriverLicense.State.Value == null
                        && (DefaultDefendantDlState == null 
                            || DefaultDefendantDlState.Equals(string.Empty))))
                {
                    // if number is valid, the value was set to a default and it's not already NoDlNumberStateValue, update it      
                    IncidentInputs.DriverLicense.State.ForceSetValue(NoDlNumberStateValue);
                } // if - set value to NoDlNumberStateValue
            } // if - numberIsValid = true
        } // TriggerDlNumberCheckOverride()

        /// <summary>
        /// Calls the DlStateCheck override trigger.
        /// </summary>
        /// <param name="checkValue">The new value.</param>
        protected void TriggerDlStateCheckOverride(string checkValue)
        {
            // Parking always counts as having no DL state, so the DL state fields become optional.
            bool isActiveCheckBoxChecked = NoDlStateCheckValues.Contains(checkValue) || IncidentInputs.Violation.IsParking.Value;

            foreach (IInputInfo inputInfo in this.NoDlStateRequiredFields)
            {
                inputInfo.IsRequired = !isActiveCheckBoxChecked;
            }
            foreach (TrueFalseInputValueSetter dlStateFieldDefault in this.DlStateFieldDefaults)
            {
                dlStateFieldDefault.SetValue(isActiveCheckBoxChecked);
            }          
        } // TriggerDlStateCheckOverride()

        /// <summary>
        /// Called when the TagNumberCheck trigger is fired.
        /// </summary>
        /// <param name="checkValue">The new value.</param>
        protected void TriggerTagNumberCheckOverride(string checkValue)
        {
            // The tag-marker match is exact and case-sensitive. "no tag" in lower case does not
            // match.
            bool tagNumberIsValid = NoTagNumberCheckValues.Contains(checkValue);
            bool isVehicleInvolvedBicycleChecked = IsVehicleInvolvedBicycleChecked;

            if (tagNumberIsValid == true)
            {
                // DefaultVehicleTagState.Equals is called on the default itself, so a null default
                // tag state throws when the state value is null.
                if ((IncidentInputs.Vehicle.Tag.State.Value != null
                        && IncidentInputs.Vehicle.Tag.State.Value.Key.Equals(DefaultVehicleTagState, StringComparison.CurrentCultureIgnoreCase))
                    || (IncidentInputs.Vehicle.Tag.State.Value == null
                        && DefaultVehicleTagState.Equals(string.Empty)))
                {
                    IncidentInputs.Vehicle.Tag.State.ForceSetValue(NoTagNumberStateValue);
                }
            }
            else if (IncidentInputs.Vehicle.Tag.State.Value != null
                && IncidentInputs.Vehicle.Tag.State.Value.Key.Equals(NoTagNumberStateValue.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                IncidentInputs.Vehicle.Tag.State.ForceSetValue(DefaultVehicleTagState);
            }

            foreach (var inputInfo in this.NoTagNumberRequiredFields)
            {
                // A checked bicycle box makes every tag-dependent field optional, whatever the tag
                // value.
                if (isVehicleInvolvedBicycleChecked)
                {    // bypass non-required
                    inputInfo.IsRequired = false;
                }
                else
                {
                    inputInfo.IsRequired = !tagNumberIsValid;
                }
            }  
        } // TriggerTagNumberCheckOverride()

        /// <summary>
        /// Represents the action to take when the ParkingCitation trigger was been fired.
        /// </summary>
        /// <remarks>
        /// When the "Parking" checkbox has been checked, the current Resolution and Drivers License
        /// Number, State and Class values are saved and replaced with the "Cited" resolution and the
        /// no DL number, state and class values.
        /// When the "Parking" check has been removed, the saved values are restored where the fields
        /// still hold the parking values.
        /// </remarks>
        protected void TriggerParkingCitation()
        {
            if (this.IsParkingChecked == true)
            {
                SetParkingCitationValues();
            }
            else
            {
                RestoreParkingCitationValues();
            }
        } // TriggerParkingCitation()

        /// <summary>
        /// Called when the VehicleInvolved trigger has been fired.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>The new value of the column</returns>
        protected string TriggerVehicleInvolvedOverride(string method, string oldValue, string newValue)
        {
            bool oldValueChecked = BooleanValueOfString(oldValue);
            bool newValueChecked = BooleanValueOfString(newValue);

            // Unchecking vehicle involved also unchecks the bicycle box, which shares the seatbelt
            // input. Its visibility then follows the vehicle block's visibility.
            if (newValueChecked == false)
            { 
                if (IsVehicleInvolvedBicycleChecked)
                {
                    IsVehicleInvolvedBicycleValue = false;
                }
            }
            IsVehicleInvolvedBicycleIsVisible = IncidentInputs.Vehicle.IsVisible;

            // The base trigger runs before the tag state is adjusted below, so these tag changes
            // are applied last.
            string result = base.TriggerFired(method, oldValue, newValue);
            if (oldValueChecked != newValueChecked)
            {
                if (oldValueChecked == true && newValueChecked == false)
                {
                    IncidentInputs.Vehicle.Tag.State.ClearValue();
                    // When the vehicle box goes from checked to unchecked, the tag state is
                    // cleared and set to the "NA" state. When it goes from unchecked to checked,
                    // the input's default is restored.
                    IncidentInputs.Vehicle.Tag.State.TrySetValue(null, StatesValueNA.Key);
                }
                else if (oldValueChecked == false && newValueChecked == true)
                {
                    IncidentInputs.Vehicle.Tag.State.TrySetValue(null, IncidentInputs.Vehicle.Tag.State.Input.DefaultValue);
                }
            }
            return result;
        } // TriggerVehicleInvolvedOverride()

        /// <summary>
        /// Called when the IsVehicleInvolvedBicycle trigger has been fired.
        /// </summary>
        protected void TriggerVehicleInvolvedBicycle()
        {
            if (IsVehicleInvolvedChecked && IsVehicleInvolvedBicycleChecked)
            {
                // For a bicycle, all vehicle description and tag fields become optional.
                IncidentInputs.Vehicle.Make.IsRequired = false;
                IncidentInputs.Vehicle.Model.IsRequired = false;
                IncidentInputs.Vehicle.ModelYear.IsRequired = false;
                IncidentInputs.Vehicle.Tag.Number.IsRequired = false;
                IncidentInputs.Vehicle.Tag.Expiration.Month.IsRequired = false;
                IncidentInputs.Vehicle.Tag.Expiration.Year.IsRequired = false;
                IncidentInputs.Vehicle.Tag.State.IsRequired = false;
                IncidentInputs.Vehicle.Color.IsRequired = false;
            }
            else
            {
                // Set back to defaults in the ORI
                IncidentInputs.Vehicle.Make.IsRequired = true;
                // Every field is set back to required, so any other earlier change to these flags
                // is overwritten.
                IncidentInputs.Vehicle.Model.IsRequired = true;
                IncidentInputs.Vehicle.ModelYear.IsRequired = true;
                IncidentInputs.Vehicle.Tag.Number.IsRequired = true;
                IncidentInputs.Vehicle.Tag.Expiration.Month.IsRequired = true;
                IncidentInputs.Vehicle.Tag.Expiration.Year.IsRequired = true;
                IncidentInputs.Vehicle.Tag.State.IsRequired = true;
                IncidentInputs.Vehicle.Color.IsRequired = true;
            }
        } // TriggerVehicleInvolvedBicycle()

        /// <summary>
        /// Triggers the commits the offence of comments.
        /// </summary>
        protected void TriggerSetupCommitsTheOffenseOfComments()
        {
            // Make OtherComments Required when any Violation has a specific Ordinance Category
            bool isCommitsOffenseCommentsAlwaysRequired = AreAnyViolationsCommitsOffenseCommentsAlwaysRequired();
            // This value is computed but not used in the required-field decision, which depends
            // only on always-required and next-day appearance.
            bool anyOffenseCommentsRequired = AreAnyViolationsCommitsOffenseComments();
            bool isNextDayAppearance = AreAnyViolationsNextDayAppearance();

            // Comments.CommitsTheOffenseOf Required
            if (isCommitsOffenseCommentsAlwaysRequired == true || isNextDayAppearance == true)
            {
                IncidentInputs.Violation.OtherComments.IsRequired = true;
            }
            else
            {
                IncidentInputs.Violation.OtherComments.IsRequired = false;
            }

            // Create or Remove the Commits the Offences of
            string formatedString = string.Empty;
            string ordinanceCommitsOffensesString = string.Empty;
            // This list holds the DPS codes present now. It is compared with the previous list to
            // find codes that need removing from the comment.
            List<string> listOfCommitsOffenseComments = new List<string>{};

            if (IncidentInputs.Violation.OtherComments.Value != null && IncidentInputs.Violation.OtherComments.Value.Length > 0)
            {
                // The user's existing comment text is kept as the base. New codes are appended to
                // it.
                formatedString = IncidentInputs.Violation.OtherComments.Value;
            } // if

            if (this.Violations.Any() == true)
            {
                foreach (Violation evaluatedViolation in this.Violations)
                {
                    if( evaluatedViolation.Ordinance != null && IsOrdinanceIsCommitsOffenseComments(evaluatedViolation.Ordinance))
                    {
                        ordinanceCommitsOffensesString = GetOrdinanceCommitsOffenseComments(evaluatedViolation.Ordinance);

                        if (string.IsNullOrEmpty(ordinanceCommitsOffensesString) == false)
                        {
                            // Keep track of what we are setting at thei varaibles
                            listOfCommitsOffenseComments.Add(ordinanceCommitsOffensesString);

                            // Add commits the offenses of the comment if it is not already set.
                            if (formatedString.Contains(ordinanceCommitsOffensesString) == false)
                            {
                                // If there is already a commits offense comment set, add the separator first.
                                if (string.IsNullOrEmpty(formatedString) == false)
                                {
                                    // Codes are joined with "; ". For example, "A1" then "B2"
                                    // gives "A1; B2".
                                    formatedString += COMMITS_OFFENSE_COMMENTS_SEPARATOR;
                                }
                                // Append the data to the string.
                                formatedString += ordinanceCommitsOffensesString;
                            }
                        } // if - add to commits offenses comment
                    } // if IsOrdinanceIsCommitsOffenseComments()
                } // foreach
            } // if - any violations

            // Check the value string for removal if there were previous commit types set,
            // but that they no longer are present in the Violations.
            bool removedCommitsOffenses = false;
            string revisedEntry = string.Empty;
            if (ListOfCommitsOffenseComments != null && ListOfCommitsOffenseComments.Count > 0)
            {
                foreach (string item in ListOfCommitsOffenseComments)
                {
                    // Only codes that were added by an earlier run and have since disappeared are
                    // removed. Text typed by the user is kept, unless it contains such a code.
                    if (listOfCommitsOffenseComments.Contains(item) == false)
                    {
                        // If the data is somewhere in the middle of the string, let's remove
                        // it starting with the separator.
                        revisedEntry = COMMITS_OFFENSE_COMMENTS_SEPARATOR + item;

                        // Remove from string
                        if (formatedString.Contains(revisedEntry))
                        {
                            // Replace removes every "; code" occurrence. For example, removing B2
                            // from "A1; B2; C3" gives "A1; C3".
                            formatedString = formatedString.Replace(revisedEntry, string.Empty);
                            removedCommitsOffenses = true;
                        }
                        else if (formatedString.Contains(item))
                        {
                            // remove it as is since it is at the beginning or the end of the string.
                            formatedString = formatedString.Replace(item, string.Empty);
                            removedCommitsOffenses = true;
                        }
                    }
                } // foreach

                // After removals, check to see if we left the separator at the start of the string, 
                // if so remove it.
                if (removedCommitsOffenses == true)
                {
                    if (formatedString.StartsWith(COMMITS_OFFENSE_COMMENTS_SEPARATOR))
                    {
                        // Only a leading separator is stripped. A trailing "; " or a doubled one
                        // in the middle can remain.
                        formatedString = formatedString.Substring(COMMITS_OFFENSE_COMMENTS_SEPARATOR.Length);
                    }
                }
            }

            // 1) Remove all the previous ListOfCommitsOffenseComments as they are no longer useful at this point.
            // 2) Assign the current violation's list of Commits Offense Comments to the ListOfCommitsOffenseComments.
            if (ListOfCommitsOffenseComments != null && ListOfCommitsOffenseComments.Count > 0)
            {
                ListOfCommitsOffenseComments.Clear();
            }
            // The list built in this run becomes the reference for the next run.
            ListOfCommitsOffenseComments = listOfCommitsOffenseComments;

            // Now, set the CommitsOffenseComments key/value.
            IncidentInputs.Violation.OtherComments.Value = formatedString;
        } // TriggerSetupCommitsTheOffenseOfComments()

        /// <summary>
        /// Called when the Lookup trigger is fired.
        /// </summary>
        protected void TriggerShowLookupWindow()
        {
            bool isEditFinalized = ModuleStateContainsFlag(ModuleStates.IsEditFinalized);
            bool isLocked = ModuleStateContainsFlag(ModuleStates.IsLocked);

            // Only the locked state blocks the lookup. isEditFinalized is read but does not affect
            // the result, so the "being finalized" text is never shown.
            if (isLocked)
            {
                string message = "You cannot lookup or add violations";

                if (isLocked)
                {
                    message += " after a ticket has been finished.";
                }
                else
                {
                    message += " while a ticket is being finalized.";
                }

                MessageHandler.ShowWarning(message, "Lookup");
            }
            else
            {
                base.ShowTicketLookup();
            } // if
        } // TriggerShowLookupWindow()

        /// <summary>
        /// Called when the ClearSig trigger is fired.
        /// </summary>
        protected void TriggerClearSignature()
        {
            bool isEditFinalized = ModuleStateContainsFlag(ModuleStates.IsEditFinalized);
            bool isLocked = ModuleStateContainsFlag(ModuleStates.IsLocked);

            // A clear is refused only when the module is locked. The else branch of the message
            // check below is never reached.
            if (isLocked)
            {
                string message = "You cannot clear the signature";

                if (isLocked)
                {
                    message += " after a ticket has been finished.";
                }
                else
                {
                    message += " while a ticket is being finalized.";
                }

                MessageHandler.ShowWarning(message, "Clear Signature");
            }
            else
            {
                base.ClearSignature();
            } // if
        } // TriggerClearSignature()

        /// <summary>
        /// Called when the ViolationListChanged trigger is fired.
        /// </summary>
        protected void TriggerViolationListChanged()
		{
            // Once any violation exists, the District checkbox is frozen, because IsOrdinanceValid
            // depends on its state when violations are added.
            if( HasDistrictCheckBox == true )
            {
                if (this.Violations.Any())
                {
                    // Don't allow "District" to be editable if there is a violation selected.
                    DistrictCheckBox.IsEditable = false;
                }
                else
                {
                    DistrictCheckBox.IsEditable = true;
                }
            }
		} // TriggerViolationListChanged()

        /// <summary>
		/// Called when the UpdatePreviousPaperFormatSelection trigger is fired.
		/// </summary>
		/// <param name="checkValue">The new value.</param>
        protected void TriggerUpdatePreviousPaperFormatSelection(string checkValue)
        {
            // This is stored on the module manager, which outlives this module, so the next
            // incident starts with the same paper format.
            SelsaVexModuleManager.LastPaperFormatSetting = checkValue;
        } // TriggerUpdatePreviousPaperFormatSelection()

        /// <summary>
        /// Gets the bold signature text, which is empty for this module.
        /// </summary>
        protected override ILocalized<string> SignatureTextBold
        {
            get
            {
                return new Localized<string>(string.Empty);
            } // get
        } // SignatureTextBold()

        /// <summary>
        /// Gets the normal signature text, which is empty for this module.
        /// </summary>
        protected override ILocalized<string> SignatureTextNormal
        {
            get
            {
                return new Localized<string>(string.Empty);
            } // get
        } // SignatureTextNormal()

        /// <summary>
        /// Gets the next page after the one specified, or <c>null</c> if there's none.
        /// </summary>
        /// <param name="page">Represents the current page to be modified.</param>
        /// <returns>Represents the new page, if different.</returns>
        protected override Page GetNextPage([NotNull] Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            IList<Page> pages = this.VisiblePages;

            int pageIndex = pages.IndexOf(page);
            // A page that is not in the visible list gives index -1, so the first visible page is
            // returned. The last page returns null.
            return (pageIndex < (pages.Count - 1)) ? pages[pageIndex + 1] : null;
        } // GetNextPage()

        /// <summary>
        /// Called when the value of <see cref="SelectedPage"/> has changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnSelectedPageChanged(Page oldValue, Page newValue)
        {
            try
            {
                bool isEditFinalized = ModuleStateContainsFlag(ModuleStates.IsEditFinalized);
                bool isLocked = ModuleStateContainsFlag(ModuleStates.IsLocked);

                int oldIndex = this.Pages.IndexOf(oldValue);
                int newIndex = this.Pages.IndexOf(newValue);

                Page newPage = null;

                // Determine if pages should be skipped when moving forward; parking citations
                // skip the driver pages and non-juveniles skip the parent page.
                if (oldIndex >= 0 && newIndex >= 0 && newIndex > oldIndex)
                {
                    Page dob = this.IncidentInputs.Defendant.Name.Last.Page;
                    Page driversAddress = this.IncidentInputs.Defendant.Address.Line1.Page;
                    Page dlNumber = this.IncidentInputs.DriverLicense.Number.Page;
                    Page signature = this.IncidentInputs.Signature.Page;
                    Page driver = this.IncidentInputs.Defendant.Parent.Name.Last.Page;
                    Page incidentComments = this.IncidentInputs.Comments.Page;
                
                    // Each skip is allowed only when the target page is separate from the name and
                    // comments pages, so those pages are never skipped.
                    if (driversAddress != null && driversAddress == newValue
                        && driversAddress != dob && incidentComments != null
                        && driversAddress != incidentComments)
                    {
                        if (this.IsParkingChecked)
                        {
                            // For parking, the address page is skipped, and the DL page too when
                            // it comes directly after.
                            newPage = GetNextPage(newValue);
                            if (dlNumber != null && dlNumber == newPage
                                && dlNumber != dob && incidentComments != null
                                && dlNumber != incidentComments)
                            {
                                newPage = GetNextPage(newPage);
                            }
                        } 
                    }
                    else if (dlNumber != null && dlNumber == newValue
                        && dlNumber != dob && incidentComments != null
                        && dlNumber != incidentComments)
                    {
                        if (this.IsParkingChecked)
                        {
                            newPage = GetNextPage(newValue);
                        } 
                    }
                    else if (signature != null && signature == newValue
                        && incidentComments != null
                        && signature != incidentComments)
                    {
                        if (this.IsParkingChecked)
                        {
                            newPage = GetNextPage(newValue);
                        } 
                    }
                    else if (driver != null && driver == newValue
                        && incidentComments != null
                        && driver != incidentComments)
                    {
                        // The parent page is skipped for every defendant who is not a juvenile.
                        if (!this.IsJuvenile)
                        {
                            newPage = GetNextPage(newValue);
                        } 
                    }
                } // if - skipping pages

                // if changing to new page, set it.
                if (newPage != null)
                {
                    // Setting SelectedPage raises this handler again with the new page, so several
                    // pages in a row can be skipped one after another.
                    this.SelectedPage = newPage;
                }
                else
                {
                    base.OnSelectedPageChanged(oldValue, newValue);
                }
            } // try
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            } // try / catch
        } // OnSelectedPageChanged()

        /// <summary>
        /// Returns the IInputElements to be locked based on the current controller's ModuleState.
        /// </summary>
        /// <param name="moduleStates">The current states, i.e. ModuleStates.</param>
        /// <param name="lockableElements">The list of IInputElements to lock.</param>
        /// <returns></returns>
        protected override IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
        {
            HashSet<IInputElement> result = new HashSet<IInputElement>();

            if ((moduleStates & ModuleStates.IsScreenLoad) != 0)
            {
                // Screen Load Locked Elements
            }

            if ((moduleStates & ModuleStates.IsAppend) != 0)
            {
                // Append Locked Elements
            }

            // Only editing an unfinalized ticket locks anything: every lockable element except the
            // defendant, vehicle, location, comment and print inputs listed below.
            if ((moduleStates & ModuleStates.IsEditNotFinalized) != 0)
            {
                List<IInputElement> listToLeaveUnLocked = GetListOfInputElementsToLeaveUnlockedForEditing();
                result.AddRange(lockableElements.Except(listToLeaveUnLocked));
            } // if

            return result.AsReadOnlyCollection();
        } // GetLockedElements()

        /// <summary>
        /// Gets the list of input elements to leave unlocked for editing.
        /// </summary>
        /// <returns>List of elements to be left unlocked (those to edit on "Edit").</returns>
        private List<IInputElement> GetListOfInputElementsToLeaveUnlockedForEditing()
        {
            return new List<IInputElement>
                    {
                        IncidentInputs.Defendant.Name.Last.Input,
                        IncidentInputs.Defendant.Name.First.Input,
                        IncidentInputs.Defendant.Name.Middle.Input,
                        IncidentInputs.Defendant.SocialSecurityNumber.Input,
                        IncidentInputs.Defendant.Address.Line1.Input,
                        IncidentInputs.Defendant.Address.City.Input,
                        IncidentInputs.Defendant.Address.State.Input,
                        IncidentInputs.Defendant.Address.Zip.Input,
                        IncidentInputs.Defendant.SecondaryAddress.Line1.Input,
                        IncidentInputs.Defendant.SecondaryAddress.City.Input,
                        IncidentInputs.Defendant.SecondaryAddress.State.Input,
                        IncidentInputs.Defendant.SecondaryAddress.Zip.Input,
                        IncidentInputs.Defendant.DateOfBirth.Input,
                        IncidentInputs.Defendant.Height.Feet.Input,
                        IncidentInputs.Defendant.Height.Inches.Input,
                        IncidentInputs.Defendant.Weight.Input,
                        IncidentInputs.Defendant.Gender.Input,
                        IncidentInputs.Defendant.Race.Input,
                        IncidentInputs.Defendant.EyeColor.Input,
                        IncidentInputs.Defendant.HairColor.Input,
                        IncidentInputs.Defendant.IsCDL.Input,
                        IncidentInputs.DriverLicense.Number.Input,
                        IncidentInputs.DriverLicense.State.Input,
                        IncidentInputs.DriverLicense.Class.Input,
                        IncidentInputs.DriverLicense.Expiration.Month.Input,
                        IncidentInputs.DriverLicense.Expiration.Year.Input,
                        IncidentInputs.DriverLicense.Endorsement.Input,
                        IncidentInputs.DriverLicense.Restriction.Input,
                        IncidentInputs.Employer.Input,
                        IncidentInputs.Vehicle.Input,
                        IncidentInputs.Vehicle.IsInvolved.Input,
                        IncidentInputs.IsSeatbelt.Input,
                        IncidentInputs.Vehicle.Vin.Input,
                        IncidentInputs.Vehicle.Make.Input,
                        IncidentInputs.Vehicle.Model.Input,
                        IncidentInputs.Vehicle.ModelYear.Input,
                        IncidentInputs.Vehicle.Style.Input,
                        IncidentInputs.Vehicle.Color.Input,
                        IncidentInputs.Vehicle.Tag.Number.Input,
                        IncidentInputs.Vehicle.Tag.Expiration.Month.Input,
                        IncidentInputs.Vehicle.Tag.Expiration.Year.Input,
                        IncidentInputs.Vehicle.Tag.State.Input,
                        IncidentInputs.Vehicle.IsCommercial.Input,
                        IncidentInputs.Vehicle.IsHazMatPlacard.Input,
                        IncidentInputs.AtOrNear.NumberRange.Input,
                        IncidentInputs.AtOrNear.PreDirection.Input,
                        IncidentInputs.AtOrNear.Name.Input,
                        IncidentInputs.AtOrNear.Suffix.Input,
                        IncidentInputs.Comments.Input,
                        IncidentInputs.VoiceNotesButton.Input,
                        IncidentInputs.FinishButton.Input,
                        IncidentInputs.Printing.PrintButton.Input,
                        IncidentInputs.Printing.PaperFormat.Input,
                    };
        } // GetListOfInputElementsToLeaveUnlockedForEditing()

        /// <summary>
        /// Returns the unbound value of a specified input element.
        /// </summary>
        /// <param name="elementName">Represents the name of the element.</param>
        /// <returns>Represents the unbound value.</returns>
        protected override string GetUnboundValue([NotNull] string elementName)
        {
            if (elementName == null)
            {
                throw new ArgumentNullException("elementName");
            }

            string result;

            switch (elementName)
            {
                case "chkAllDistrict":
                    // This reads Tickets[0] only and assumes the incident has at least one ticket.
                    // With no ticket the index throws.
                    result = (base.DataObject.Tickets[0].OrdinanceSafe != null
                        && base.DataObject.Tickets[0].Court != null) ? IsCourtDistrict(base.DataObject.Tickets[0].Court).ToString() : false.ToString();
                    break;
                case "txtShowCourtDate":
                    // The date is shown in the tablet or desktop format. For example, 2024-03-05
                    // becomes "03/05/24" on a tablet and "03/05/2024" otherwise.
                    result = (base.DataObject.Tickets[0].OrdinanceSafe != null
                        && base.DataObject.Tickets[0].Court != null
                        && base.DataObject.Tickets[0].CourtDate.HasValue == true
                        && (base.DataObject.Tickets[0].CourtDate.HasValue && base.DataObject.Tickets[0].CourtDate.Value != DateTime.MinValue)) ? base.DataObject.Tickets[0].CourtDate.Value.ToString(ShowCourtDateFormatStringDateOnly) : null;
                    break;
                default:
                    result = base.GetUnboundValue(elementName);
                    break;
            } // switch

            return result;
        } // GetUnboundValue()

        #region TagYears
        /// <summary>
        /// Overrides for the "TagYears" methods.
        /// </summary>
        private static IEnumerable<string> TagYearsOverride
        {
            get
            {
                // "0000" is a single entry placed ahead of the year range.
                var years = "0000".AsEnumerable();
                // The year range runs from two years back to two ahead. Whether the end year is
                // included depends on DataSourceFromRange.
                return years.Concat(DataSourceFromRange(DateTime.Now.AddYears(-2).Year, DateTime.Now.AddYears(2).Year));
            }  
        }
        /// <summary>
        /// Gets the possible values.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns></returns>
        protected override IEnumerable GetPossibleValues(string method)
        {
            IEnumerable result;
            switch (method)
            {
                case "TagYears":
                    result = TagYearsOverride;
                    break;

                default:
                    result = base.GetPossibleValues(method);
                    break;
            } // switch

            return result;
        } // GetPossibleValues()
        #endregion

        /// <summary>
        /// Gets a value indicating whether the ticket can be deleted.
        /// </summary>
        protected override bool CanDelete
        {
            get
            {
                return base.IsComplete == false;
            }
        } // CanDelete()

        /// <summary>
        /// Overrides printing page, when the module does not initially designate the "Printer" page.
        /// </summary>
        protected override Page PrintPage
        {
            get
            {
                return IncidentInputs.Printing.PrintButton.Page;
            } // get
        } // PrintPage()

        /// <summary>
        /// Gets the InputInfoCollection for the current ModuleController.
        /// </summary>
        public IncidentInputCollectionSelsaVex IncidentInputs
        {
            get
            {
                // The cast assumes CreateIncidentInputCollection built the SelsaVex collection,
                // which the override below always does.
                return (IncidentInputCollectionSelsaVex)base.IncidentInputs;
            } // get
        } // IncidentInputs()

        /// <summary>
        /// Represents the property for the module manager.
        /// </summary>
        protected SelsaVexTicketModuleManager SelsaVexModuleManager { get; private set; }

        /// <summary>
        /// 		<para>Gets or sets a value indicating whether an next day appearance type of ticket was printed or not.
        /// </para>
        /// 	</summary>
        /// <value><c>true</c> if it an next day appearance type of ticket was printed; otherwise, <c>false</c>.</value>
        protected bool AnyNextDayAppearanceTickets
        {
            get
            {
                return _AnyNextDayAppearanceTickets;
            } // getter

            set
            {
                _AnyNextDayAppearanceTickets = value;
            } // setter
        } // AnyNextDayAppearanceTickets

        /// <summary>
        /// Represents the format string for the Show Court Date.
        /// </summary>
        protected string ShowCourtDateFormatStringDateOnly
        {
            get
            {
                return GetIsTabletMode() == true ? DEFAULT_SHOW_COURT_DATETIME_FORMAT_DATE_2_DIGIT_YEAR_ONLY : DEFAULT_SHOW_COURT_DATETIME_FORMAT_DATE_4_DIGIT_YEAR_ONLY;
            }
        }

        /// <summary>
        /// Represents the court date for reporting purposes.
        /// </summary>
        protected DateTime CourtDateCalculated
        {
            get
            {
                return _CourtDateCalculated;
            }
            set
            {
                _CourtDateCalculated = value;
            }
        }

        /// <summary>
        /// Represents flag to indicate the Court Date has been or has not been calculated.
        /// </summary>
        protected bool CourtDateHasBeenCalculated
        {
            get
            {
                return _CourtDateHasBeenCalculated;
            }
            set
            {
                _CourtDateHasBeenCalculated = value;
            }
        }

        /// <summary>
        /// Gets the valid count to be used from the CourtDate Logic for the Show Court Date value.
        /// </summary>
        protected IParameter CourtDateLogicAvailableCourtDateCount
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup("CourtDateLogic", "AVAILABLECOURTDATECOUNT");
            }
        }

        /// <summary>
        /// Gets the DistrictCheckBox element as the "working" item to use whether it is either the "All" or "Single" instance.
        /// </summary>
        protected IInputInfo<bool> DistrictCheckBox
        {
            get
            {
                // The "all" checkbox is used when its input exists, otherwise the single one.
                return ((IncidentInputs.Violation.IsAllDistrict.Input != null) ? IncidentInputs.Violation.IsAllDistrict :
                        (IncidentInputs.Violation.IsDistrict));
            } // get
        } // DistrictCheckBox()

        /// <summary>
        /// Gets a value indicating if the checkbox is visible.
        /// </summary>
        protected bool HasDistrictCheckBox
        {
            get
            {
                return (DistrictCheckBox.Input != null
                    && DistrictCheckBox.IsVisible == true);
            } // get
        } // HasDistrictCheckBox()

        /// <summary>
        /// Gets a value indicating if the checkbox is checked.
        /// </summary>
        protected bool IsDistrictChecked
        {
            get
            {
                return (DistrictCheckBox.Input != null
                    && DistrictCheckBox.Value == true);
            } // get
        } // IsDistrictChecked()

        /// <summary>
        /// Represents the parameter value that is "Address".
        /// </summary>
        protected IParameter AtOrNearTypeAddress
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup("AtOrNearTypes", "ADD");
            }
        } // AtOrNearTypeAddress()

        /// <summary>
        /// Represents the parameter value that is "Free Form".
        /// </summary>
        protected IParameter AtOrNearTypeFreeForm
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup("AtOrNearTypes", "FREEFORM");
            }
        } // AtOrNearTypeFreeForm()

        /// <summary>
        /// Determines if there's a previous At or Near.
        /// </summary>
        /// <returns>Indicates whether a previous At or Near value exists.</returns>
        protected bool HasPreviousAtOrNear
        {
            get
            {
                return (HasPreviousIncident == true && PreviousIncident.AtOrNear != null);
            } // get
        } // HasPreviousAtOrNear()

        /// <summary>
        /// Determines if there's a previous Incident.
        /// </summary>
        /// <returns>Indicates whether a previous Incident exists.</returns>
        protected bool HasPreviousIncident
        {
            get
            {
                return (PreviousIncident != null);
            } // get
        } // HasPreviousIncident()

        /// <summary>
        /// Determines if there are previous Tickets.
        /// </summary>
        /// <returns>Indicates whether previous Tickets exist.</returns>
        protected bool HasPreviousTickets
        {
            get
            {
                return (HasPreviousIncident && PreviousIncident.Tickets != null && PreviousIncident.Tickets.Any());
            } // get
        } // HasPreviousTickets()

        /// <summary>
        /// Determines if there's any Tickets.
        /// </summary>
        /// <returns>Indicates whether any Tickets exists.</returns>
        protected bool HasTickets
        {
            get
            {
                return (Violations != null && Violations.Any());
            } // get
        } // HasTickets()
        #region Bicycle

        /// <summary>
        /// Accessor for the "Is Seatbelt" "IsVisible" property.
        /// </summary>
        protected bool IsVehicleInvolvedBicycleIsVisible
        {
            get
            {
                // The bicycle flag is stored in the seatbelt input. A missing input reads as
                // unchecked and hidden.
                return ((IncidentInputs.IsSeatbelt != null && IncidentInputs.IsSeatbelt.Input != null) ? IncidentInputs.IsSeatbelt.IsVisible : false);
            }
            set
            {
                if (IncidentInputs.IsSeatbelt != null && IncidentInputs.IsSeatbelt.Input != null) IncidentInputs.IsSeatbelt.IsVisible = value;
            }
        } // IsVehicleInvolvedBicycleIsVisible()

        /// <summary>
        /// Accessor for the "Is Seatbelt" bool value property.
        /// </summary>
        protected bool IsVehicleInvolvedBicycleValue
        {
            get
            {
                return ((IncidentInputs.IsSeatbelt != null && IncidentInputs.IsSeatbelt.Input != null) ? IncidentInputs.IsSeatbelt.Value : false);
            }
            set
            {
                if (IncidentInputs.IsSeatbelt != null && IncidentInputs.IsSeatbelt.Input != null) IncidentInputs.IsSeatbelt.Value = value;
            }
        } // IsVehicleInvolvedBicycleValue()

        /// <summary>
        /// Accessor for the bool value of the "Is Seatbelt" value.
        /// </summary>
        protected bool IsVehicleInvolvedBicycleChecked
        {
            get
            {
                return IsVehicleInvolvedBicycleValue;
            }
        } // IsVehicleInvolvedBicycleChecked()
        #endregion

        /// <summary>
        /// Returns the value of a parameter that represents "N/A" for state.
        /// </summary>
        /// <returns>Parameter key, basically.</returns>
        protected IParameter StatesValueNA
        {
            get
            {
                // This is the "States" parameter whose key is "NA", the same key as the invalid
                // street-name value.
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup("States", VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE);
            } // get
        } // StatesValueNA()

        /// <summary>
        /// Represents the value for DriversLicense Class as the value to persist when
        /// PARKING is set.
        /// </summary>
        protected string ParkingCitationNoDlNumberClassValue
        {
            get
            {
                return "NA";
            } // get
        } // ParkingCitationNoDlNumberClassValue()

        /// <summary>
        /// Represents the value for DriversLicense State as the value to persist when
        /// PARKING is set.
        /// </summary>
        protected IParameter ParkingCitationNoDlNumberStateValue
        {
            get
            {
                return NoDlNumberStateValue;
            } // get
        } // ParkingCitationNoDlNumberStateValue()

        /// <summary>
        /// Represents the value for DriversLicense Number as the value to persist when
        /// PARKING is set.
        /// </summary>
        protected string ParkingCitationNoDlNumberValue
        {
            get
            {
                // This is "NO DL", the first entry of NoDlNumberCheckValues.
                return NoDlNumberCheckValues.FirstOrDefault().ToString();
            } // get
        } // ParkingCitationNoDlNumberValue()

        /// <summary>
        /// Represents the value for Resolution as the value to persist when
        /// PARKING is set.
        /// </summary>
        protected IParameter ParkingCitationResolutionValue
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(TICKET_RESOLUTIONS_PARAMETER_CATEGORY, TICKET_RESOLUTIONS_PARAMETER_KEY_CITED);
            } // get
        } // ParkingCitationResolutionValue()

        #region Incident_Category2 (otherCase)
        /// <summary>
        /// Represents the IParameter that is the Incident Category 2 value IsMustAppear, i.e. "ISMUSTAPPEAR".
        /// </summary>
        protected IParameter IncidentCategory2IsMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.INCIDENT_CATEGORY_2, Module.INCIDENT_CATEGORY_2_KEY_IS_MUST_APPEAR);
            }
        }

        /// <summary>
        /// Represents the IParameter that is the Incident Category 2 value IsNot MustAppear, i.e. "ISNOTMUSTAPPEAR".
        /// </summary>
        protected IParameter IncidentCategory2IsNotMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.INCIDENT_CATEGORY_2, Module.INCIDENT_CATEGORY_2_KEY_IS_NOT_MUST_APPEAR);
            }
        }
        #endregion

        #region printPageSize as Incident_Category3
        /// <summary>
        /// Represents the IParameter that is the Incident Category 3 (printPageSize) value "8.5x11 Paper".
        /// </summary>
        protected IParameter IncidentCategory38Point5Inchx11InchPaper
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.INCIDENT_CATEGORY_3_PARAMETER_CATEGORY, Module.INCIDENT_CATEGORY_3_PARAMETER_8POINT5INCH_X_11INCH_PAPER);
            }
        } // IncidentCategory38Point5Inchx11InchPaper()

        /// <summary>
        /// Represents the IParameter that is the Incident Category 3 (printPageSize) value "4x12 Paper".
        /// </summary>
        protected IParameter IncidentCategory34Inchx12InchPaper
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.INCIDENT_CATEGORY_3_PARAMETER_CATEGORY, Module.INCIDENT_CATEGORY_3_PARAMETER_4INCH_X_12INCH_PAPER);
            }
        } // IncidentCategory34Inchx12InchPaper()
        #endregion

        #region Ticket_Category1 (location) Evaluations
        /// <summary>
        /// Represents the IParameter that is the Ticket Category 1 value IsMustAppear, i.e. "ISMUSTAPPEAR".
        /// </summary>
        protected IParameter TicketCategory1IsMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.TICKET_CATEGORY_1, Module.TICKET_CATEGORY_1_KEY_IS_MUST_APPEAR);
            }
        } // TicketCategory1IsMustAppear()

        /// <summary>
        /// Represents the IParameter that is the Ticket Category 1 value IsNot MustAppear, i.e. "ISNOTMUSTAPPEAR".
        /// </summary>
        protected IParameter TicketCategory1IsNotMustAppear
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.TICKET_CATEGORY_1, Module.TICKET_CATEGORY_1_KEY_IS_NOT_MUST_APPEAR);
            }
        } // TicketCategory1IsNotMustAppear()
        #endregion

        #region TicketResolution (Defendant Resolution Parameter Evaluations)
        
        #region Arrested
        /// <summary>
        /// Defines the "Resolution.Arrested" = "ARRESTED"
        /// </summary>
        protected IParameter TicketResolutionArrested
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.TICKET_RESOLUTIONS_PARAMETER_CATEGORY, Module.TICKET_RESOLUTIONS_PARAMETER_KEY_ARRESTED);
            }
        } // TicketResolutionArrested()
        #endregion

        #region Cited
        /// <summary>
        /// Defines the "Resolution.Cited" = "CITED"
        /// </summary>
        protected IParameter TicketResolutionCited
        {
            get
            {
                return Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.Lookup(Module.TICKET_RESOLUTIONS_PARAMETER_CATEGORY, Module.TICKET_RESOLUTIONS_PARAMETER_KEY_CITED);
            }
        } // TicketResolutionCited()
        #endregion

        #region Commits Offense Comments
        /// <summary>
        /// Gets or sets a list of the last set CommitsOffenseComments.
        /// </summary>
        protected List<string> ListOfCommitsOffenseComments
        {
            get
            {
                return _ListOfCommitsOffenseComments;
            } // getter
            set
            {
                _ListOfCommitsOffenseComments = value;
            } // setter
        } // ListOfCommitsOffenseComments()
        /// <summary>
        /// Defines the "Violation.CommitsOffenseCommentslist item" = "ORDINANCE.DPSCode"
        /// </summary>
        private List<string> _ListOfCommitsOffenseComments = null;
        #endregion

        #endregion
        #endregion

		#region Constructors
		/// <summary>
        /// Constructor method for the incident module.
        /// </summary>
        /// <param name="module">An instance of the respective Ticket Module.</param>
        public Module( SelsaVexTicketModuleManager module)
            : base(module)
        {
            // The manager is kept here because OnApplyDefaultValues needs it. The base constructor
            // receives it too.
            this.SelsaVexModuleManager = module;
        } // Module()
		#endregion

		#region Methods

        /// <summary>
        /// Creates the default incident input collection used by the module.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>Returns the IncidentInputCollection</returns>
        protected override Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos.IncidentInputCollection CreateIncidentInputCollection(Vellalor.digiTICKET.Modules.Modules.IInputElementsController controller)
        {
            return new IncidentInputCollectionSelsaVex(controller);
        }

        /// <summary>
        /// Allows the module sto do any work they may need to when they are first loaded.
        /// </summary>
        protected override void OnApplyDefaultValues()
        {
            // Module Manager is required for this type of module.
            if (this.SelsaVexModuleManager != null)
            {
                // Setiting the Module_Manager Parameters
                _ReissueAtOrNearType = SelsaVexModuleManager.ReissueAtOrNearType;
                // The reissue type and paper format are copied before the base defaults run,
                // because GetDefaultValue reads these fields during that call.
                _LastPaperFormat = SelsaVexModuleManager.LastPaperFormatSetting;

                // Module Processing of "This" incident object.
                base.OnApplyDefaultValues();

                // Clear the Module_Manager for the next (normally) FRESH incident being ready to be printed.
                SelsaVexModuleManager.ClearReissueAtOrNearType();
            } // if - SelsaVexModuleManager != null
        }

        /// <summary>
        /// Adds the AtOrNear evaluations.
        /// </summary>
        protected override void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection)
        {
            #region Validation
            if (type == null)
            {
                throw new System.ArgumentNullException("type");
            }

            if (collection == null)
            {
                throw new System.ArgumentNullException("collection");
            }
            #endregion

            // Address entries add no evaluation providers. Any type other than ADD or FREEFORM
            // throws.
            if (type.Key.Equals(AtOrNearTypeAddress.Key, StringComparison.CurrentCultureIgnoreCase))
            {
                // Do nothing.
            }
            else if( type.Key.Equals(AtOrNearTypeFreeForm.Key, StringComparison.CurrentCultureIgnoreCase ))
            {
                AtOrNearItemProvider freeformprovider = new AtOrNearItemProvider(AtOrNearItemType.Name, AtOrNearType, IncidentInputs.AtOrNear.Name);
                collection.Add(freeformprovider);
            }
            else
            {
                throw new System.NotSupportedException("AtOrNearType: " + type.Key);
            }
        } // AddAtOrNearEvaluations()

        #region Incident Must Appear
        /// <summary>
        /// Evaluates the Incident Incident Category 2 IsMustAppear.
        /// </summary>
        /// <param name="value">Represents the Violation to evaluate.</param>
        /// <returns>Indicates whether the Incident Incident Category 2 IsMustAppear matches the value IsMustAppear.</returns>
        protected bool IsIncidentIsMustAppear([NotNull] Violation value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Violation");
            } // if

            return (value.Ticket != null
                && value.Ticket.Incident != null
                && value.Ticket.Incident.Category2 != null
                && IncidentCategory2IsMustAppear != null
                && value.Ticket.Incident.Category2.Key.Equals(IncidentCategory2IsMustAppear.Key, StringComparison.OrdinalIgnoreCase));
        } // IsIncidentIsMustAppear()

        /// <summary>
        /// Evaluates whether any Violations are eligible for a Must Appear Incident Category 2.
        /// </summary>
        /// <returns>Indicates whether any Violations are eligible for a Must Appear Incident Category 2.</returns>
        protected bool AreAnyTicketsMustAppear()
        {
            bool result = false;

            if (this.Violations.Any() == true)
            {
                foreach (Violation evaluatedViolation in this.Violations)
                {
                    if ( (evaluatedViolation.IsWarning ?? false) == false && IsTicketIsMustAppear(evaluatedViolation) == true)
                    {
                        result = true;
                        // The loop stops at the first non-warning must-appear ticket.
                        break;  // if any ticket is marked as must appear, then the incident must appear
                    } // if                    
                }
            } // if

            return result;
        } // AreAnyTicketsMustAppear()
        #endregion

        #region Ticket must Appear
        /// <summary>
        /// Evaluates the Ticket Category 1 IsMustAppear.
        /// </summary>
        /// <param name="value">Represents the Violation to evaluate.</param>
        /// <returns>Indicates whether the Ticket Category 1 IsMustAppear matches the value IsMustAppear.</returns>
        protected bool IsTicketIsMustAppear([NotNull] Violation value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Violation");
            } // if

            return (value.Ticket != null
                && value.Ticket.Category1 != null
                && TicketCategory1IsMustAppear != null
                && value.Ticket.Category1.Key.Equals(TicketCategory1IsMustAppear.Key, StringComparison.OrdinalIgnoreCase));
        } // IsTicketIsMustAppear()

        /// <summary>
        /// Evaluates the Ticket Category 1 IsNotMustAppear.
        /// </summary>
        /// <param name="value">Represents the Violation to evaluate.</param>
        /// <returns>Indicates whether the Ticket Category 1 IsNotMustAppear matches the value IsNotMustAppear.</returns>
        protected bool IsTicketIsNotMustAppear([NotNull] Violation value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value: Ticket");
            } // if

            return (value.Ticket != null
                && value.Ticket.Category1 != null
                && TicketCategory1IsNotMustAppear != null
                && value.Ticket.Category1.Key.Equals(TicketCategory1IsNotMustAppear.Key, StringComparison.OrdinalIgnoreCase));
        } // IsTicketIsNotMustAppear()
        #endregion

        #region TicketResolution
        /// <summary>
        /// Evaluates the "Resolution.Arrested" parameter.
        /// </summary>
        /// <returns>True if it is "ARRESTED" else false.</returns>
        protected bool IsTicketResolutionArrested()
        {
            bool result = false;

            IParameter testArrested;
            // A missing "ARRESTED" parameter makes this false rather than throwing.
            if (Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.TryLookup(Module.TICKET_RESOLUTIONS_PARAMETER_CATEGORY,
                                                    Module.TICKET_RESOLUTIONS_PARAMETER_KEY_ARRESTED, out testArrested))
            {
                if (IncidentInputs.Resolution.Value != null && IncidentInputs.Resolution.Value.Equals(testArrested))
                {
                    result = true;
                }
            }

            return result;
        } // IsTicketResolutionArrested()

        /// <summary>
        /// Evaluates the "Resolution.Cited" parameter.
        /// </summary>
        /// <returns>True if it is "CITED" else false.</returns>
        protected bool IsTicketResolutionCited()
        {
            bool result = false;

            IParameter testCited;
            if (Vellalor.digiTICKET.Data.DataFramework.ParameterCache.Default.TryLookup(Module.TICKET_RESOLUTIONS_PARAMETER_CATEGORY,
                                                    Module.TICKET_RESOLUTIONS_PARAMETER_KEY_CITED, out testCited))
            {
                if (IncidentInputs.Resolution.Value != null && IncidentInputs.Resolution.Value.Equals(testCited))
                {
                    result = true;
                }
            }

            return result;
        } // IsTicketResolutionCited()
        #endregion

        #region Save/Restore Values when on "Parking"
        /// <summary>
        /// Restores the saved values for the ParkingCitationsFields when the "PARKING!" checkbox is NOT checked.
        /// </summary>
        protected void RestoreParkingCitationValues()
        {
            // Values are restored only if parking had saved them. Unchecking without an earlier
            // check does nothing.
            if (_ParkingCitationValuesSet)
            {
                IParameter testResolution;
                IncidentInputs.Resolution.TryGetValue(null, out testResolution);
                string testNumber;
                IncidentInputs.DriverLicense.Number.TryGetValue(null, out testNumber);
                IParameter testState;
                IncidentInputs.DriverLicense.State.TryGetValue(null, out testState);
                string testClass;
                IncidentInputs.DriverLicense.Class.TryGetValue(null, out testClass);

                // Each field is restored only if it still holds the parking placeholder. A value
                // the user changed while parking was checked is kept.
                if (testResolution != null && testResolution.Equals(this.ParkingCitationResolutionValue))
                {
                    IncidentInputs.Resolution.TrySetValue(null, _ParkingCitationValuesResolutionBefore);
                }
                if (testNumber != null && testNumber.Equals(this.ParkingCitationNoDlNumberValue))
                {
                    IncidentInputs.DriverLicense.Number.TrySetValue(null, _ParkingCitationValuesDlNumberBefore);
                }
                if (testState != null && testState.Equals(this.ParkingCitationNoDlNumberStateValue))
                {
                    IncidentInputs.DriverLicense.State.TrySetValue(null, _ParkingCitationValuesDlStateBefore);
                }
                if (testClass != null && testClass.Equals(this.ParkingCitationNoDlNumberClassValue))
                {
                    IncidentInputs.DriverLicense.Class.TrySetValue(null, _ParkingCitationValuesDlClassBefore);
                }

                // The saved values are cleared after a restore, so a second uncheck cannot restore
                // them again.
                ClearParkingCitationValues();
            }
        } // RestoreParkingCitationValues()

        /// <summary>
        /// Clears the saved values for the ParkingCitationsFields.
        /// </summary>
        protected void ClearParkingCitationValues()
        {
            _ParkingCitationValuesResolutionBefore = null;
            _ParkingCitationValuesDlNumberBefore = null;
            _ParkingCitationValuesDlStateBefore = null;
            _ParkingCitationValuesDlClassBefore = null;

            _ParkingCitationValuesSet = false;
        } // ClearParkingCitationValues()

        /// <summary>
        /// Represents the save values for the ParkingCitationsFields when the "PARKING!" checkbox is checked.
        /// </summary>
        protected void SetParkingCitationValues()
        {
            // The current values must be saved before the parking values overwrite them. Checking
            // twice without an uncheck overwrites the saved values with the parking placeholders.
            IncidentInputs.Resolution.TryGetValue(null, out _ParkingCitationValuesResolutionBefore);
            IncidentInputs.DriverLicense.Number.TryGetValue(null, out _ParkingCitationValuesDlNumberBefore);
            IncidentInputs.DriverLicense.State.TryGetValue(null, out _ParkingCitationValuesDlStateBefore);
            IncidentInputs.DriverLicense.Class.TryGetValue(null, out _ParkingCitationValuesDlClassBefore);

            IncidentInputs.Resolution.TrySetValue(null, this.ParkingCitationResolutionValue);
            IncidentInputs.DriverLicense.Number.TrySetValue(null, this.ParkingCitationNoDlNumberValue);
            IncidentInputs.DriverLicense.State.TrySetValue(null, this.ParkingCitationNoDlNumberStateValue);
            IncidentInputs.DriverLicense.Class.TrySetValue(null, this.ParkingCitationNoDlNumberClassValue);

            _ParkingCitationValuesSet = true;
        } // SetParkingCitationValues()
        #endregion

        #region Court Evaluations - DISTRICT vs MUNICIPAL
        /// <summary>
        /// Determines if the selected court type is the municipal court type
        /// </summary>
        /// <returns>True if the user selected that the defendant will appear in municipal court</returns>
        protected bool IsSelectedCourtTypeMunicipalCourt()
        {
            bool result = false;
            // An unchecked or missing District box counts as municipal.
            result = !IsDistrictChecked;
            return result;
        } // IsSelectedCourtTypeMunicipalCourt()

        /// <summary>
        /// Determines if the selected court type is the district court type
        /// </summary>
        /// <returns>True if the user selected that the defendant will appear in district court</returns>
        protected bool IsSelectedCourtTypeDistrictCourt()
        {
            bool result = false;
            result = IsDistrictChecked;
            return result;
        } // IsSelectedCourtTypeDistrictCourt()
        #endregion

        /// <summary>
        /// Represents a bool value of value depending on the true "yes", "true", "1" values passed as a string.
        /// </summary>
        /// <param name="value">The string of value.</param>
        /// <returns>Result indicating true if the string is "yes", "true", "1"; otherwise, false if null or any other value.</returns>
        protected bool BooleanValueOfString(string value)
        {
            bool result = false;

            // "yes", "true" and "1" match without regard to case. Anything else, including null,
            // gives false.
            if (string.IsNullOrEmpty(value) == false
                && (string.Compare(value, "true", true) == 0
                || string.Compare(value, "yes", true) == 0
                || string.Compare(value, "1", true) == 0))
            {
                result = true;
            } // if

            return result;
        } // BooleanValueOfString()

        /// <summary>
        /// Represents the flag of whether or not the evaluation is for a TABLET variant or not.
        /// </summary>
        /// <returns>Whether the Variant is a TABLET or not.</returns>
        protected bool GetIsTabletMode()
        {
            return AppConfig.IsTablet;
        } // GetIsTabletMode()

        /// <summary>
        /// Indicates whether a controller's ModuleState contains the specified flags.
        /// </summary>
        /// <param name="moduleStateFlags">Represents the ModuleStates evaluated.</param>
        /// <returns>Indicates whether the module contains the ModuleStates sought, where any or all may be true.</returns>
        protected bool ModuleStateContainsFlag(ModuleStates moduleStateFlags)
        {
            // The result is true if any of the given flags is set, not only when all of them are.
            return ((base.ModuleState & moduleStateFlags) != 0);
        } // ModuleStateContainsFlag()
		#endregion

		#region Speeding Input Visibility Tests and Updates
		/// <summary>
		/// Determines whether the Posted Speed field is actually visible (not within an invisible block)
		/// </summary>
		protected bool IsActuallyVisiblePostedSpeed
		{
			get { return IncidentInputs.Violation.Speeding.Speed.Allowed.IsActuallyVisible(); }
		}

		/// <summary>
		/// Determines whether the Charged Speed field is actually visible (not within an invisible block)
		/// </summary>
		protected bool IsActuallyVisibleChargedSpeed
		{
			get { return IncidentInputs.Violation.Speeding.Speed.Charged.IsActuallyVisible(); }
		}

		/// <summary>
		/// Determines whether the Actual Speed field is actually visible (not within an invisible block)
		/// </summary>
		protected bool IsActuallyVisibleActualSpeed
		{
			get { return IncidentInputs.Violation.Speeding.Speed.Actual.IsActuallyVisible(); }
		}
		#endregion

		#region Validate
		/// <summary>
        /// Validates the incident or ticket with the given method.
        /// </summary>
        /// <param name="method">The validation method.</param>
        /// <param name="checkValue">Represents the value to validate</param>
        /// <param name="memberNames">The names of the set of members where validation results, if any, should be reported.</param>
        /// <returns>
        /// A collection of <see cref="ValidationResult"/> objects where each object represents a failed validation.
        /// </returns>
		protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
		{
			IEnumerable<ValidationResult> result;
			switch (method)
			{
				case "ValidateSpeedingFields":
					result = ValidateSpeedingFields(memberNames);
					break;

				case "ValidatePostedSpeed":
					result = ValidatePostedSpeed(memberNames);
					break;

				case "ValidateChargedSpeed":
					result = ValidateChargedSpeed(memberNames);
					break;

				case "ValidateActualSpeed":
					result = ValidateActualSpeed(memberNames);
					break;

                case "ValidateAtOrNearStreetName":
                    result = ValidateAtOrNearStreetName(checkValue, memberNames);
                    break;

				default:
					result = base.Validate(method, checkValue, memberNames);
					break;
			} // switch

			return result;
		} // Validate()

		/// <summary>
		/// Validates the speeding fields together.
		/// </summary>
		/// <param name="memberNames">The member names.</param>
		/// <returns>A collection of ValidationResults</returns>
		protected IEnumerable<ValidationResult> ValidateSpeedingFields(IEnumerable<string> memberNames)
		{
            // If a speeding violation exists but the speeding section is off, it is switched on
            // and a single message is returned. The field checks wait for the next validation
            // pass.
            if (HasSpeedingViolation && IncidentInputs.Violation.IsSpeeding.Value == false)
            {
                // Turn on the speeding fields so they can be populated.
                IncidentInputs.Violation.IsSpeeding.Value = true;
                yield return new ValidationResult("Please ensure that all speeding fields are populated.", memberNames);
            }
            else if (HasSpeedingViolation)
            {
                int? posted = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                int? charged = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
                int? actual = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
                string speedOfPostedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;
                string speedOfChargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Input.ControlText;
                string speedOfActualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Input.ControlText;
                bool isPostedVisible = IsActuallyVisiblePostedSpeed;
                bool isChargedVisible = IsActuallyVisibleChargedSpeed;
                bool isActualVisible = IsActuallyVisibleActualSpeed;

                // Only the first missing visible speed is reported: posted, then charged, then
                // actual.
                if (isPostedVisible && !posted.HasValue)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfPostedSpeed), memberNames);
                }
                else if (isChargedVisible && !charged.HasValue)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfChargedSpeed), memberNames);
                }
                else if (isActualVisible && !actual.HasValue)
                {
                    yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfActualSpeed), memberNames);
                }
            }
        } // ValidateSpeedingFields()

		/// <summary>
		/// Validates the ActualSpeed input
		/// </summary>
		/// <param name="memberNames">The names of the set of members where validation results, if any, should be reported.</param>
		/// <returns>
		/// A collection of <see cref="ValidationResult"/> objects where each object represents a failed validation.
		/// </returns>
		protected IEnumerable<ValidationResult> ValidateActualSpeed(IEnumerable<string> memberNames)
		{
			if (HasSpeedingViolation && IsActuallyVisibleActualSpeed)
			{
				Violation firstSpeedingViolation = GetFirstSpeedingViolation();
				if (firstSpeedingViolation != null && firstSpeedingViolation.Ordinance != null)
				{
					if (Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers.TicketModule.IsSpeeding(firstSpeedingViolation.Ordinance))
					{
						int? actual = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
                        string speedOfActualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Input.ControlText;

                        // Only negative speeds are rejected. A value of 0 passes even though the
                        // message asks for a value greater than 0.
                        if (actual == null || !actual.HasValue)
						{
							yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfActualSpeed), memberNames);
						}
						else if( actual.Value < 0)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, speedOfActualSpeed), memberNames);
                        }
					}
				}
			}
		} // ValidateActualSpeed()

        /// <summary>
        /// Validates the Charged Speed input
        /// </summary>
        /// <param name="memberNames">The names of the set of members where validation results, if any, should be reported.</param>
        /// <returns>
        /// A collection of <see cref="ValidationResult"/> objects where each object represents a failed validation.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidateChargedSpeed(IEnumerable<string> memberNames)
        {
            if (HasSpeedingViolation && IsActuallyVisibleChargedSpeed)
            {
                Violation firstSpeedingViolation = GetFirstSpeedingViolation();
                if (firstSpeedingViolation != null && firstSpeedingViolation.Ordinance != null)
                {
                    if (Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers.TicketModule.IsSpeeding(firstSpeedingViolation.Ordinance))
                    {
                        int? charged = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
                        string speedOfChargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Input.ControlText;

                        if (charged == null || !charged.HasValue)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfChargedSpeed), memberNames);
                        }
                        else if (charged.Value < 0)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, speedOfChargedSpeed), memberNames);
                        }
                    }
                }
            }
        } // ValidateChargedSpeed()

        /// <summary>
        /// Validates the PostedSpeed input
        /// </summary>
        /// <param name="memberNames">The names of the set of members where validation results, if any, should be reported.</param>
        /// <returns>
        /// A collection of <see cref="ValidationResult"/> objects where each object represents a failed validation.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidatePostedSpeed(IEnumerable<string> memberNames)
        {
            if (HasSpeedingViolation && IsActuallyVisiblePostedSpeed)
            {
                Violation firstSpeedingViolation = GetFirstSpeedingViolation();
                if (firstSpeedingViolation != null && firstSpeedingViolation.Ordinance != null)
                {
                    if (Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers.TicketModule.IsSpeeding(firstSpeedingViolation.Ordinance))
                    {
                        int? posted = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
                        string speedOfPostedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Input.ControlText;

                        if (posted == null || !posted.HasValue)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE, speedOfPostedSpeed), memberNames);
                        }
                        else if (posted.Value < 0)
                        {
                            yield return new ValidationResult(string.Format(VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO, speedOfPostedSpeed), memberNames);
                        }
                    }
                }
            }
        } // ValidatePostedSpeed()

        /// <summary>
        /// Validates the "At Or Near Street Name"
        /// </summary>
        /// <param name="checkValue">The value passed for the URI</param>
        /// <param name="memberNames">The names of the set of members where validation results, if any, should be reported.</param>
        /// <returns>
        /// A collection of <see cref="ValidationResult"/> objects where each object represents a failed validation.
        /// </returns>
        protected IEnumerable<ValidationResult> ValidateAtOrNearStreetName(string checkValue, IEnumerable<string> memberNames)
        {
            bool isStreetNameRequired = IncidentInputs.AtOrNear.Name.IsRequired;
            string streetName = IncidentInputs.AtOrNear.Name.Value ?? string.Empty;
            string streetFieldName = IncidentInputs.AtOrNear.Name.Input.Description;

            // If the street name is required, it must be entered.
            if( isStreetNameRequired == true && string.IsNullOrEmpty(streetName) == true )
            {
                // Checks are not exclusive. An empty required name also fails the 1-100 length
                // pattern, so two messages are returned.
                yield return new ValidationResult("You must enter a value for the \"" + streetFieldName + "\" field.", memberNames);
            }

            // If invalid Value is entered then return an error.
            if( streetName.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE, StringComparison.CurrentCultureIgnoreCase) == true
                || streetName.Equals(VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE2, StringComparison.CurrentCultureIgnoreCase) == true )
            {
                // Value is invalid.
                yield return new ValidationResult("The \"" + streetFieldName + "\" field is not valid.", memberNames);
            }

            // If the "Free Form"/Reg Ex Field can be invalid
            bool regularExpressionMatch = Regex.IsMatch(streetName, Module.VALIDATE_ATORNEAR_STREET_NAME_REG_EX_STRING);

            if( regularExpressionMatch == false )
            {
                yield return new ValidationResult("The \"" + streetFieldName + "\" field is not valid.", memberNames);
            }
        } // ValidateAtOrNearStreetName()
        #endregion

        #region Court Evaluations - DISTRICT vs MUNICIPAL
        /// <summary>
        /// Represents the IParameter that is the Court Type (TypeCt) value "MUNICIPAL".
        /// </summary>
        protected IParameter MunicipalCourtTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(Module.COURT_TYPE_PARAMETER_CATEGORY, Module.MUNICIPAL_COURT_TYPE_KEY);
            } // get
        } // MunicipalCourtTypeParameter()

        /// <summary>
        /// Represents the IParameter that is the Court Type (TypeCt) value "DISTRICT".
        /// </summary>
        protected IParameter DistrictCourtTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(Module.COURT_TYPE_PARAMETER_CATEGORY, Module.DISTRICT_COURT_TYPE_KEY);
            } // get
        } // DistrictCourtTypeParameter()
        
        /// <summary>
        /// Represents the IParameter that is the Court Type (TypeCt) value "JUVENILE".
        /// </summary>
        protected IParameter JuvenileCourtTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(Module.COURT_TYPE_PARAMETER_CATEGORY, Module.JUVENILE_COURT_TYPE_KEY);
            }
        } // JuvenileCourtTypeParameter

        /// <summary>
        /// Represents the IParameter that is the Court Type (TypeCt) value "MISDEMEANOR".
        /// </summary>
        protected IParameter MisdemeanorCourtTypeParameter
        {
            get
            {
                return ParameterCache.Default.Lookup(Module.COURT_TYPE_PARAMETER_CATEGORY, Module.MISDEMEANOR_COURT_TYPE_KEY);
            }
        } // MisdemeanorCourtType

        /// <summary>
        /// Gets the default court.
        /// </summary>
        /// <value>The default court.</value>
        protected override ICourt DefaultCourt
        {
            get
            {
                ICourt result;
                // If no municipal court exists, the first cached court is used, or null when the
                // cache is empty.
                if (!TryGetMunicipalCourt(out result))
                {
                    result = CourtCache.Default.FirstOrDefault();
                }

                return result;
            } // get
        } // DefaultCourt()

        /// <summary>
        /// Determines if the selected court type is the municipal court type.
        /// </summary>
        /// <returns>True if the user selected that the defendant will appear in municipal court</returns>
        protected bool UseMunicipalCourt([CanBeNull] Violation value)
        {
            bool result = false;

            // Determine whether or not the Violation is still in the "UI" phase.  Where if it is, then
            // whatever the checkbox isChecked exclusively determines the court's selection.
            if (value != null)
            {
                if (value.Ordinance != null)
                {
                    // A checked District box alone does not exclude municipal. Any non-warning
                    // municipal violation also makes this true.
                    result = (IsSelectedCourtTypeMunicipalCourt() || IsOrdinanceMunicipalCourt(value.Ordinance)
                    // MULTIPLE VIOLATIONS DECISION LOGIC
                    // "Any Violation" is the default!
                     || AreAnyViolationsMunicipalCourt());
                }
            }
            else
            {
                // MULTIPLE VIOLATIONS DECISION LOGIC
                // "Any Violation" is the default!
                result = IsSelectedCourtTypeMunicipalCourt() || AreAnyViolationsMunicipalCourt();
            }

            return result;
        } // UseMunicipalCourt()

        /// <summary>
        /// Determines if the selected court type is the district court type.
        /// </summary>
        /// <returns>True if the user selected that the defendant will appear in district court</returns>
        protected bool UseDistrictCourt([CanBeNull] Violation value)
        {
            bool result = false;

            // Determine whether or not the Violation is still in the "UI" phase.  Where if it is, then
            // whatever the checkbox isChecked exclusively determines the court's selection.
            if (value != null)
            {
                if (value.Ordinance != null)
                {
                    result = (IsSelectedCourtTypeDistrictCourt() || IsOrdinanceDistrictCourt(value.Ordinance)
                    // MULTIPLE VIOLATIONS DECISON LOGIC
                    // "Any Violation is the default!
                        || AreAnyViolationsDistrictCourt());
                }
            }
            else
            {
                // MULTIPLE VIOLATIONS DECISON LOGIC
                // "Any Violation is the default!
                result = (IsSelectedCourtTypeDistrictCourt() || AreAnyViolationsDistrictCourt());
            }

            return result;
        }

        /// <summary>
        /// Attempts to get a court from the Violation passed.
        /// </summary>
        /// <param name="value">Represents the Violation.</param>
        /// <param name="result">Is populated if there is a valid court that can be acquired.</param>
        /// <returns>If there is a valid court that can be acquired based off of the Violation.</returns>
        public override bool TryGetCourt([CanBeNull] Violation value, out ICourt result)
        {
            bool success = false;
            result = null;

            if (value != null)
            {
                if (value.Ordinance != null)
                {
                    bool useMunicipalCourt = UseMunicipalCourt(value);
                    bool useDistrictCourt = UseDistrictCourt(value);
                    // District wins whenever it applies, even if municipal also applies.
                    if (useDistrictCourt == true)
                    {
                        success = TryGetDistrictCourt(out result);
                    }
                    else // municipal is true or false both are considered municipal
                    {
                        success = TryGetMunicipalCourt(out result);
                    }
                }
                else
                {
                    // Return municipal which will be default court when value is null.
                    success = TryGetMunicipalCourt(out result);
                } // if Ordinance == null
            }
            else
            {
                // Return municipal which will be default court when value is null.
                success = TryGetMunicipalCourt(out result);
            } // if - value == null

            return success;
        } // TryGetCourt()

        /// <summary>
        /// Attempts to get a CourtDate -from the Court rules- for the given court from the Violation passed.
        /// </summary>
        /// <param name="value">Represents the Violation.</param>
        /// <param name="court">Represents the court.</param>
        /// <param name="result">Is populated if there is a valid court date that can be acquired.</param>
        /// <returns>If there is a valid court date that can be acquired based off of the Violation.</returns>
		protected override bool TryGetCourtDate(Violation value, ICourt court, out DateTime result)
        {
            bool success = false;
            result = default(DateTime);

            if ( value != null && court != null )
            {
                if( (value.IsWarning ?? false) == false )
                {
                    // defaults to the next available court date
                    // if some, "see" if there is a earlier set date, else,
                    // "making" it the new court date, "see" if we have some
                    // violations that are marked "DistrictCourt/ MunicipalCourt
                    // and if each has a new court date, chose the earliest
                    // of the two.

                    DateTime testDate = default(DateTime);
                    bool anyNextDayType = AreAnyViolationsNextDayAppearance();
                    bool calcDateTested = HasCourtDateBeenCalculated(value, court, out testDate);

                    // Date has been "calculated" logic except when a Next Day Appearance has been selected, and we are not in printing.
                    if( IncidentInputs.Violation.CourtDateDropDown.IsActuallyVisible() == true )
                    {
                        // If The Visible Form Element is the drop list, simply show it's SelectedItem()
                        success = IncidentInputs.Violation.CourtDateDropDown.TryGetValue(null, out result);
                    }
                    else if (IncidentInputs.CourtDate.IsActuallyVisible() == true)
                    {
                        success = IncidentInputs.CourtDate.TryGetValue(null, out result);
                    }
                    else if (AnyNextDayAppearanceTickets == anyNextDayType
                            && calcDateTested != false
                            && testDate != default(DateTime))
                    {
                        // The algorithm is more efficiently expressed when the state of the display
                        // is unchanged.  The display changes reflect a change to the finding of next day appearance ticket

                        // Use the tested "was calculated" value.
                        result = testDate;
                        success = calcDateTested;
                    }
                    else
                    {
                        // Test for the IncidentDateTime
                        DateTime incidentDatetime;
                        if (this.IncidentInputs.IncidentDateTime.TryGetValue(null, out incidentDatetime))
                        {
                            // Otherwise, grab the "next available court date" value for the given Court/CourtType.
                            DateTime? testCourtDate = null;
                            if (anyNextDayType == true)
                            {
                                // Force the "next" available court date the next business day from the IncidentDateTime
                                testCourtDate = court.GetNextAvailableCourtDate(incidentDatetime.AddDays(1), false, false);
                            }
                            else
                            {
                                testCourtDate = court.GetNextAvailableCourtDate(incidentDatetime);
                            }

                            // always use the next available court date, for now, but eventually validate the "next" court date.
                            if (testCourtDate != null && testCourtDate.HasValue == true
                                && testCourtDate.Value != default(DateTime))
                            {
                                // Update the court date to this non-null value
                                result = testCourtDate.Value;
                                success = true;

                                // Record the newly calculated court date, if it hasn't been calculated yet, and a Next Day
                                // appearance hasn't changed.
                                SetCourtDateCalculatedInformation(anyNextDayType, success, result);
                            }
                        }
                    } // else
                } // if value.IsWarning == false
            }//if value != null

            // Show the Court Date
            ShowCourtDateInformation(success, result, false);

            return success;
        } // TryGetCourtDate()

        /// <summary>
        /// Clears the Court Date Calculated Information.
        /// </summary>
        protected void ClearCourtDateCalculatedInformation()
        {
            SetCourtDateCalculatedInformation(false, false, default(DateTime));
        }

        /// <summary>
        /// Sets the Court Date Calculated Information.
        /// </summary>
        /// <param name="anyNextDayAppearanceTickets">Represents whether any next day appearance tickets were found.</param>
        /// <param name="courtDateHasBeenCalculated">Represents whether the court date has been calculated.</param>
        /// <param name="courtDateCalculated">Represents the calculated court date.</param>
        protected void SetCourtDateCalculatedInformation(bool anyNextDayAppearanceTickets, bool courtDateHasBeenCalculated, DateTime courtDateCalculated)
        {
            AnyNextDayAppearanceTickets = anyNextDayAppearanceTickets;
            CourtDateHasBeenCalculated = courtDateHasBeenCalculated;
            CourtDateCalculated = courtDateCalculated;
        }

        /// <summary>
        /// Validates the "Court Date Calcualted" value.  Values are valid if they have been calculated from the
        /// show court date logic, or if the Violation -in this case, being a Ticket (row)- has a Court Date of value
        /// attached to the Ticket object (db row).
        /// </summary>
        /// <param name="value">Represents the violation (DataFramework.Ticket)</param>
        /// <param name="court">Represents the court to have a court date calculated should it need one.</param>
        /// <param name="result">The court date, if one has been calculated.</param>
        /// <returns>Indicates whether the court date has been calcualted.</returns>
        protected bool HasCourtDateBeenCalculated(Violation value, ICourt court, out DateTime result)
        {
            bool success = false;
            result = default(DateTime);

 		    // value is dereferenced here, so a null violation throws.
 		    Ticket ticket = value.Ticket;
			
            // Should the calculated court date, be calculated, then use it.
			if (CourtDateHasBeenCalculated == true && CourtDateCalculated != default(DateTime))
            {
                // Set the field to calculate the value
                result = CourtDateCalculated;
                success = CourtDateHasBeenCalculated;
            }
            else if (ticket != null && ticket.CourtDate.HasValue == true && ticket.CourtDate.Value != default(DateTime))
            {
                // Display the Court Date
                result = ticket.CourtDate.Value;
                success = true;
            }
            return success;
        } // HasCourtDateBeenCalculated()

        /// <summary>
        /// Gets the "Show Court Date" control and formats the value being diaplyed.
        /// </summary>
        /// <param name="dataObject">The incident.</param>
        protected void ShowCourtDateInformation(Incident dataObject, bool showControlOnly)
        {
            bool courtDateTimeExists = false;
            DateTime courtDateTime = default(DateTime);

            bool anyViolations = Violations.Any();

            // Date has been "calculated" to else
            if( CourtDateHasBeenCalculated == true && CourtDateCalculated != default(DateTime) )
            {
                if (anyViolations)
                {
                    courtDateTime = CourtDateCalculated;
                    courtDateTimeExists = CourtDateHasBeenCalculated;
                }
                else
                {
                    // When the last violation is removed, the cached court date is dropped, so the
                    // display hides.
                    ClearCourtDateCalculatedInformation();
                }
            }
            else if (dataObject != null)
            {
                if( dataObject.Tickets != null && dataObject.Tickets.Any() == true)
                {
                    // passed incident has teh required CourtDate
                    foreach (Ticket ticket in dataObject.Tickets)
                    {
                        // With several tickets, the last one that has an ordinance and a court
                        // date wins.
                        if( ticket.OrdinanceSafe != null)
                        {
                            if (ticket.CourtDate != null && ticket.CourtDate.HasValue
                                && ticket.CourtDate.Value != default(DateTime))
                            {
                                courtDateTimeExists = true;
                                courtDateTime = ticket.CourtDate.Value;
                            } // if - CourtDate exists
                        } // if - has OrdinanceSafe
                    } // foreach test - CourtDate-used to display
                } // if - mod->do->Tickets valid
            } // else
            
            // Show the Court Date
            ShowCourtDateInformation(courtDateTimeExists, courtDateTime, showControlOnly);
        } // ShowCourtDateInformation()

        /// <summary>
        /// Formats the "Show Court Date" Control as requested.
        /// </summary>
        /// <param name="courtDateTimeExists">Represents a flag that there was a good value for paramter courtDateTime.</param>
        /// <param name="courtDateTime">Represents the known display date.</param>
        protected void ShowCourtDateInformation(bool courtDateTimeExists, DateTime courtDateTime, bool showControlOnly)
        {
            // When showControlOnly is true, the control is made visible without rewriting its
            // text.
            if (courtDateTimeExists == true && showControlOnly == true)
            {
                IncidentInputs.Violation.ShowCourtDate.IsVisible = true;
                IncidentInputs.Violation.ShowCourtDate.IsEditable = false;
            }
            else if (courtDateTimeExists && courtDateTime != default(DateTime))
            {
                IncidentInputs.Violation.ShowCourtDate.Value = courtDateTime.ToString(ShowCourtDateFormatStringDateOnly);
                IncidentInputs.Violation.ShowCourtDate.IsVisible = true;
                IncidentInputs.Violation.ShowCourtDate.IsEditable = false;
            }
            else
            {
                IncidentInputs.Violation.ShowCourtDate.Value = string.Empty;
                IncidentInputs.Violation.ShowCourtDate.IsVisible = false;
                IncidentInputs.Violation.ShowCourtDate.IsEditable = false;
            }
        } // ShowCourtDateInformation()

        /// <summary>
        /// Determines whether the specified court is a district court.
        /// </summary>
        /// <param name="value">The court to validate.</param>
        /// <returns><c>true</c> if the Court is valid as a district type; <c>false</c> otherwise.</returns>
        protected bool IsCourtDistrict([NotNull] ICourt value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // This uses parameter Equals instead of the case-insensitive key comparison used for
            // ordinances.
            return (value.CourtType != null && value.CourtType.Equals(DistrictCourtTypeParameter));
        } // IsCourtDistrict()

        /// <summary>
        /// Determines whether the specified court is a juvenile.
        /// </summary>
        /// <param name="value">The court to validate.</param>
        /// <returns><c>true</c> if the Court is valid as a juvenile type; <c>false</c> otherwise.</returns>
        protected bool IsCourtJuvenile([NotNull] ICourt value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return (value.CourtType != null && value.CourtType.Equals(JuvenileCourtTypeParameter));
        } // IsCourtJuvenile()

        /// <summary>
        /// Determines whether the specified court is a municipal court.
        /// </summary>
        /// <param name="value">The court to validate.</param>
        /// <returns><c>true</c> if the Court is valid as a municipal court; <c>false</c> otherwise.</returns>
        protected bool IsCourtMunicipal([NotNull] ICourt value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return (value.CourtType != null && value.CourtType.Equals(MunicipalCourtTypeParameter));
        } // IsCourtMunicipal()

        /// <summary>
        /// Determines whether the specified court is a misdemeanor.
        /// </summary>
        /// <param name="value">The court to validate.</param>
        /// <returns><c>true</c> if the Court is valid as a misdemeanor court; <c>false</c> otherwise.</returns>
        protected bool IsCourtMisdemeanor([NotNull] ICourt value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return (value.CourtType != null && value.CourtType.Equals(MisdemeanorCourtTypeParameter));
        } // IsCourtMisdemeanor()

        /// <summary>
        /// Determines whether the specified ICourt is a non district court or not.
        /// </summary>
        /// <param name="value">The ICourt to validate.</param>
        /// <returns><c>true</c> if the ICourt is valid as a non district type; <c>false</c> otherwise.</returns>
        protected bool IsCourtNonDistrict(ICourt value)
        {
            return !IsCourtDistrict(value);
        } // IsCourtNonDistrict

        /// <summary>
        /// Attempts to get a court based on the CourtType Key
        /// </summary>
        /// <param name="key">Key of the CourtType</param>
        /// <param name="result">Court based on the CourtType</param>
        /// <returns>True if court found</returns>
        public bool TryGetCourt(string key, out ICourt result)
        {
            // Set to null
            result = null;
            try
            {
                // The first court of the type is taken. Lookup failures are logged and turned into
                // false.
                result = CourtCache.Default.Lookup(key).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Log.AddNormal(Module.COURT_NOT_FOUND_EXCEPTION_MESSAGE, key, ex.Message);
            }
            return (result != null);
        } // TryGetCourt

        /// <summary>
        /// Tries to get a district court.
        /// </summary>
        /// <param name="result">The district court.</param>
        /// <returns><c>true</c> if the court was acquired; otherwise, <c>false</c>.</returns>
        protected bool TryGetDistrictCourt(out ICourt result)
        {
            return TryGetCourt(Module.DISTRICT_COURT_TYPE_KEY, out result);
        } // TryGetDistrictCourt()

        /// <summary>
        /// Tries to get a juvenile court.
        /// </summary>
        /// <param name="result">The juvenile court.</param>
        /// <returns><c>true</c> if the court was acquired; otherwise, <c>false</c>.</returns>
        protected bool TryGetJuvenileCourt(out ICourt result)
        {
            return TryGetCourt(Module.JUVENILE_COURT_TYPE_KEY, out result);
        } // TryGetJuvenileCourt()

        /// <summary>
        /// Tries to get a misdemeanor court.
        /// </summary>
        /// <param name="result">The misdemeanor court.</param>
        /// <returns><c>true</c> if the court was acquired; otherwise, <c>false</c>.</returns>
        protected bool TryGetMisdemeanorCourt(out ICourt result)
        {
            return TryGetCourt(Module.MISDEMEANOR_COURT_TYPE_KEY, out result);
        } // TryGetMisdemeanorCourt()

        /// <summary>
        /// Tries to get a municipal court.
        /// </summary>
        /// <param name="result">The municipal court.</param>
        /// <returns><c>true</c> if the court was acquired; otherwise, <c>false</c>.</returns>
        protected bool TryGetMunicipalCourt(out ICourt result)
        {
            return TryGetCourt(Module.MUNICIPAL_COURT_TYPE_KEY, out result);
        } // TryGetMunicipalCourt()

        /// <summary>
        /// Determines if a court exists for the passed court type.
        /// </summary>
        /// <param name="courtType">The court type to search for</param>
        /// <returns>True if court of the passed court type exists, otherwise false</returns>
        protected bool DoesCourtExistForCourtType(string courtType)
        {
            // A court with a null CourtType throws here.
            return (from court in CourtCache.Default
                    where court.CourtType.Key.Equals(courtType, StringComparison.CurrentCultureIgnoreCase)
                    select court).Any();
        } // DoesCourtExistForCourtType()
        #endregion
	}
}
