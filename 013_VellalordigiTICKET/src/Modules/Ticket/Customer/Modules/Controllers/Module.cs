using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager;
using Vellalor.digiTICKET.Modules.Ticket.Modules;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
	/// <summary>
	/// Customer Module Implementation
	/// </summary>
	public class Module : Pellavel.Modules.Controllers.Module
	{
		private const string INCIDENT_NUMBER_FORMAT_CATEGORY = "IncidentNumberFormat";

		private const string INCIDENT_NUMBER_FORMAT_KEY = "CurrentFormat";

		// VALIDATION constants
		private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE = "NA";
		private const string VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE2 = "N/A";
		private const string VALIDATE_ATORNEAR_STREET_NAME_REG_EX_STRING = "(^.{1,100}$)";

		private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE = "Please enter a valid value in the '{0}' Speed field.";
		private const string VALIDATION_TEXT_FORMAT_SPEED_VALID_VALUE_GREATER_THAN_ZERO = "Please enter a valid value greater than 0 in the '{0}' Speed field.";

		#region Member Variables + Ctor

		/// <summary>
		/// _PossibleCourtDates
		/// </summary>
		List<DateTime> _PossibleCourtDates;

		/// <summary>
		/// Parameters
		/// </summary>
		protected BelraVioParameters Parameters = new BelraVioParameters();

		/// <summary>
		/// Ctor
		/// </summary>
		public Module(BelraVioTicketModuleManager module) : base(module)
		{ }
		#endregion

		/// <summary>
		/// Gets the customer module manager.
		/// </summary>
		public new BelraVioTicketModuleManager ModuleManager
		{
			get { return (BelraVioTicketModuleManager)base.ModuleManager; }
		}

		/// <summary>
		/// Gets the customer incident inputs.
		/// </summary>
		public new IncidentInputCollectionBelraVio IncidentInputs
		{
			get { return (IncidentInputCollectionBelraVio)base.IncidentInputs; }
		}

		/// <summary>
		/// Creates the customer incident input collection.
		/// </summary>
		/// <param name="controller">The input elements controller.</param>
		/// <returns>The incident input collection.</returns>
		protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
		{
			return new IncidentInputCollectionBelraVio(controller);
		}

		/// <summary>
		/// Gets the no dl number check keys.
		/// </summary>
		/// <value>The no dl number check keys.</value>
		protected override IEnumerable<string> NoDlNumberCheckValues
		{
			// Reuses the "NA" constant together with the other no-DL spellings that mark a license
			// number as absent.
			get { return new[] { VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE, "NO DL", "NONE" }; }
		}

		/// <summary>
		/// Gets the no tag number check keys.
		/// </summary>
		/// <value>The no tag number check keys.</value>
		protected override IEnumerable<string> NoTagNumberCheckValues
		{
			get
			{
				return new[] { "NO TAG", "TEMP TAG", "PAPER TAG", "NONE" };
			}
		}

		/// <summary>
		/// UDF No Tag Number Check Tag State
		/// </summary>
		protected IInputInfo<IParameter> NoTagNumberCheckTagState
		{
			get { return IncidentInputs.Vehicle.Tag.State; }
		}

		/// <summary>
		/// UDF No Tag Number Required Fields
		/// </summary>
		protected override IEnumerable<IInputInfo> NoTagNumberRequiredFields
		{
			get { return new List<IInputInfo> {IncidentInputs.Vehicle.Tag.State}; }
		}

		/// <summary>
		/// UDF No Dl Number Required Fields
		/// </summary>
		protected override IEnumerable<IInputInfo> NoDlNumberRequiredFields
		{
			get { return IncidentInputs.DriverLicense.State.GetDescendantsAndSelf().Concat(new IInputInfo[] { IncidentInputs.DriverLicense.Class }); }
		}

		/// <summary>
		/// UDF No Dl State Required Fields
		/// </summary>
		protected override IEnumerable<IInputInfo> NoDlStateRequiredFields
		{
			get { return IncidentInputs.DriverLicense.Class; }
		}

		/// <summary>
		/// Handled trigger names return null. Any other name defers to the base module and returns
		/// its result.
		/// </summary>
		protected override string TriggerFired(string method, string oldValue, string newValue)
		{
			string result = null;

			switch (method)
			{
				case "VehicleInvolved":
					TriggerVehicleInvolved(method, oldValue, newValue);
					break;
				case "DLInfoSet":
					TriggerDLInfoSet(oldValue, newValue);
					break;
				case "DLClassSet":
					TriggerDLClassSet(oldValue, newValue);
					break;
				case "SetLidarVisible":
					TriggerSetLidarVisible();
					break;

				default:
					result = base.TriggerFired(method, oldValue, newValue);
					break;
			}

			return result;
		}

		/// <summary>
		/// Defines the logic for the Vehicle Involved Input Trigger
		/// </summary>
		/// <param name="method">The trigger name: VehicleInvolved</param>
		/// <param name="oldValue">The previously checked state of the control.</param>
		/// <param name="newValue">The currently checked state of the control.</param>
		protected void TriggerVehicleInvolved(string method, string oldValue, string newValue)
		{
			bool oldState = BooleanValueOfString(oldValue);
			bool newState = BooleanValueOfString(newValue);
			// The base handler runs before the customer-specific tag-state handling, and its
			// result is not used.
			string result = base.TriggerFired(method, oldValue, newValue);

			// The tag state is only touched on a real transition. Repeated triggers with the same
			// checked state leave any value the officer chose in place.
			if (oldState != newState)
			{
				if (oldState && !newState)
				{
					try
					{
						// The value is cleared before the N/A state is set. Both calls are
						// best-effort: a failure leaves the previous value and is swallowed so the
						// trigger never breaks input.
						this.IncidentInputs.Vehicle.Tag.State.ClearValue();
						//- Vehicle Involved is True and checkbox is unchecked
						this.IncidentInputs.Vehicle.Tag.State.TrySetValue(null, StatesValueNA.Key);
					}
					catch { /* Ignored */ }
				}
				else if (!oldState && newState)
				{
					//- Vehicle Involved is False and checkbox is checked
					try
					{
						this.IncidentInputs.Vehicle.Tag.State.TrySetValue(null, this.IncidentInputs.Vehicle.Tag.State.Input.DefaultValue);
					}
					catch { /* Ignored */ }
				}
			}
		}

		/// <summary>
		/// Defines the logic for the DL Info Set Input Trigger
		/// </summary>
		/// <param name="oldValue">The previous value.</param>
		/// <param name="newValue">The current value.</param>
		protected void TriggerDLInfoSet(string oldValue, string newValue)
		{
			IParameter oldDlStateParam;
			IncidentInputs.DriverLicense.State.TryGetValue(null, out oldDlStateParam);
			// Parking tickets never require driver license fields. The number and state checks
			// below apply only when parking is not checked.
			bool isParkingChecked = IsParkingChecked;
			bool isNoDlNumberChecked = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value);
			bool isNoDlStateChecked = oldDlStateParam != null && NoDlStateCheckValues.Contains(oldDlStateParam.Key);
			bool isOldNoDlState = !string.IsNullOrEmpty(oldValue) && NoDlStateCheckValues.Contains(oldValue);


			if (isParkingChecked)
			{
				foreach (IInputInfo inputinfo in NoDlNumberRequiredFields)
				{
					inputinfo.IsRequired = false;
				}

			}
			else
			{
				if (isNoDlNumberChecked)
				{
					foreach (IInputInfo inputinfo in NoDlNumberRequiredFields)
					{
						inputinfo.IsRequired = false;
					}

					// The no-DL state is forced only when the previous state was not already a
					// no-DL value, so a chosen no-DL state is kept.
					if (!isOldNoDlState)
					{
						IncidentInputs.DriverLicense.State.Value = NoDlNumberStateValue;
					}

				}
				else
				{
					// With a real DL number, all fields except Class become required. Class is
					// required only when the state is not a no-DL value.
					foreach (IInputInfo inputinfo in NoDlNumberRequiredFields.Except(NoDlStateRequiredFields))
					{
						inputinfo.IsRequired = true;
					}

					foreach (IInputInfo inputinfo in NoDlStateRequiredFields)
					{
						inputinfo.IsRequired = !isNoDlStateChecked;
					}

					// When moving away from a no-DL state, the default defendant state is restored
					// so that the field does not keep a no-DL placeholder.
					if (isOldNoDlState)
					{
						IncidentInputs.DriverLicense.State.Value = ParameterCache.Default.Lookup("States", DefaultDefendantDlState);
					}
				}
			}
		}

		/// <summary>
		/// Trigger handler for DL Class set.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected void TriggerDLClassSet(string oldValue, string newValue)
		{
			// An empty value on either side is an initial load or a clear, not a change between
			// state kinds, so the class is left alone.
			if (string.IsNullOrEmpty(oldValue) || string.IsNullOrEmpty(newValue))
				return;

			bool isOldNoDlState = NoDlStateCheckValues.Contains(oldValue);
			bool isNewNoDlState = NoDlStateCheckValues.Contains(newValue);

			// Only a switch between a normal state and a no-DL state changes the class. A change
			// within the same kind keeps the officer's class.
			if (!isOldNoDlState && isNewNoDlState)
			{
				IncidentInputs.DriverLicense.Class.Value = DefaultDefendantDlClassParking;
			}
			else if (isOldNoDlState && !isNewNoDlState)
			{
				IncidentInputs.DriverLicense.Class.Value = DefaultDefendantDlClass;
			}
		}

		#region Evaluations
		/// <summary>
		/// Add an At Or Near type filter based on an IParameter.
		/// We don't have the At Or Near control anymore
		/// </summary>
		/// <param name="type">The type parameter.</param>
		/// <param name="collection">The collection.</param>
		protected override void AddAtOrNearEvaluations(IParameter type, AtOrNearEvaluationCollectionProvider collection)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			if (collection == null)
				throw new ArgumentNullException("collection");


			var segmentFilter = new AtOrNearItemProvider(AtOrNearItemType.Name, this.AtOrNearType, IncidentInputs.AtOrNear.Name);
			collection.Add(segmentFilter);
		}

		#endregion

		#region Readonly Variables and properties
		protected IParameter StatesValueNA
		{
			get { return ParameterCache.Default.Lookup("States", VALIDATE_ATORNEAR_STREET_NAME_INVALID_VALUE); }
		}

		/// <summary>
		/// Gets the first available court dates based on incidentdatetime and bond schedule settings,
		/// limited to the display count of the selected court.
		/// UDF.
		/// </summary>
		protected override IEnumerable<DateTime> PossibleCourtDates
		{
			get
			{
				try
				{
					// Dates are cut to the display count configured for the selected court. Any
					// load failure becomes an InvalidOperationException, and the original
					// exception is not kept.
					List<DateTime> dates = GetPossibleCourtDates(SelectedCourt)
												.Take(GetCourtDateDropDownDisplayCountByExternalId(SelectedCourt.ExternalId))
												.ToList();
					_PossibleCourtDates = dates;
				}
				catch
				{
					throw new InvalidOperationException("Error: Could not load Default Court Dates");
				}
				// The last loaded list is also cached in the field, but each read reloads it.
				return _PossibleCourtDates;
			}
		}
		
		/// <summary>
		/// Gets the possible values that may be displayed to the user inside in an editable input control.
		/// </summary>
		/// <param name="method">The method argument.</param>
		/// <returns>The possible values.</returns>
		protected override IEnumerable GetPossibleValues(string method)
		{
			switch (method)
			{
				case "GetPossibleCourtDates":
					return PossibleCourtDates;
				case "GetPossibleRadarNumbers":
					return this.GetPossibleRadarNumbers();
				default:
					return base.GetPossibleValues(method);
			}
		}

		/// <summary>
		/// Gets the format string of the court date edit control
		/// </summary>
		/// <returns>A format string.</returns>
		protected override string GetCourtDatePossibleValues()
		{
			return "%GetPossibleCourtDates%";
		}

		/// <summary>
		/// Determine appropriate court event dates
		/// </summary>
		/// <param name="selectedCourt">court for case</param>
		/// <param name="maxLeadDays">From bond schedule, the max lead days to enable</param>
		/// <param name="calculatedDateOffset">Calculated date offset from Parameter Id</param>
		/// <returns>A list of possible court date</returns>
		/// <exception cref="ArgumentNullException">If selectedCourt null</exception>
		protected override IEnumerable<DateTime> GetPossibleCourtDates(ICourt selectedCourt, int maxLeadDays, TimeSpan calculatedDateOffset)
		{
			if (selectedCourt == null) { throw new ArgumentNullException("selectedCourt"); }

			// A court with no lead days configured is treated as zero, so events from the offense
			// date itself qualify.
			int leadDays = selectedCourt.LeadDays ?? 0;
			DateTime offenseDate = this.DataObject.CreateDate.Value;
			// Lead days count working days when the court uses a five-day week, otherwise calendar
			// days. The time part is dropped so that every court event on that day qualifies.
			DateTime firstAvailableDate = selectedCourt.IsLead5DayWeek ?? false
											  ? offenseDate.AddWorkdays(leadDays).Date
											  : offenseDate.AddDays(leadDays).Date;
			// An upper bound applies only when the bond schedule allows more lead days than the
			// court's own minimum. Otherwise every later court date is offered.
			DateTime? lastAvailableDate = maxLeadDays > leadDays
				? (selectedCourt.IsLead5DayWeek ?? false ? offenseDate.AddWorkdays(maxLeadDays) : offenseDate.AddDays(maxLeadDays)).Date
				: (DateTime?)null;
			bool eventExists = false;

			foreach (DateTime courtEvent in
				selectedCourt.GetAvailableCourtDates().Where(x => x >= firstAvailableDate && (lastAvailableDate == null || x <= lastAvailableDate)))
			{
				eventExists = true;

				// The calculated offset moves each court date onto its session time. For example,
				// a date at midnight plus 9 hours yields 09:00 on that day.
				DateTime retValue = courtEvent.Add(calculatedDateOffset);

				yield return retValue;
			}
			// If no event falls inside the window, the first event on or after the earliest date
			// is offered instead. The list is therefore empty only when the court has no event at
			// all from that date onward.
			if (!eventExists)
			{
				DateTime result;
				if (selectedCourt.GetAvailableCourtDates().TryGetFirst(x => x >= firstAvailableDate, out result))
				{
					var retValue = result.Add(calculatedDateOffset);
					yield return retValue;
				}
			}
		}

		#endregion

		#region Parkingless
		/// <summary>
		/// Gets the default court.
		/// </summary>
		/// <value>The default court.</value>
		/// <exception cref="InvalidOperationException">Unable to determine default court.</exception>
		protected override ICourt DefaultCourt
		{
			get
			{
				// The municipal court is preferred. Failing that, the first cached court is used.
				// An empty court cache throws.
				ICourt defCourt = CourtCache.Default
						.FirstOrDefault(x => x.ExternalId == Parameters.CourtTypes.Municipal.Key)
						?? CourtCache.Default.FirstOrDefault();
				if (defCourt == null)
				{
					throw new InvalidOperationException("Unable to determine default court");
				}
				return defCourt;
			}
		}
		/// <summary>
		/// Gets the parking court.
		/// </summary>
		/// <value>The parking court.</value>
		protected virtual ICourt ParkingCourt
		{
			get { return CourtCache.Default.FirstOrDefault(x => x.CourtTypeParameterId.Equals(Parameters.CourtTypes.Parking.ParameterId)); }
		}
		/// <summary>
		/// Gets the first date available in the checked court.
		/// </summary>
		protected override bool TryGetCourtDate(Violation value, ICourt court, out DateTime result)
				{
					bool success = false;
					result = default(DateTime);
					if (value != null && court != null && (!value.IsWarning.GetValueOrDefault()))
						{
							// When the drop-down is visible, the officer's choice is used as is.
							// Otherwise the court's next date after the incident time is computed.
							// Warnings never get a court date.
							if (IncidentInputs.Violation.CourtDateDropDown.IsActuallyVisible())
						{
										  success = IncidentInputs.Violation.CourtDateDropDown.TryGetValue(null, out result);
								}
							else
						{
							DateTime incidentDateTime;
							if (IncidentInputs.IncidentDateTime.TryGetValue(null, out incidentDateTime))
								{
										  var courtDate = court.GetNextAvailableCourtDate(incidentDateTime);

										  // A default DateTime returned by the court counts as no
										  // date.
										  if (courtDate != null && courtDate.HasValue && courtDate.Value != default(DateTime))
											{
												 result = courtDate.Value;
												 success = true;
											}
									  }
							}
					}
					return success;
				}

		/// <summary>
		/// Determines whether [is ordinance valid] [the specified value].
		/// </summary>
		/// <param name="value">The ordinance value.</param>
		/// <returns>true if [is ordinance valid] [the specified value]; otherwise, false.</returns>
		protected override bool IsOrdinanceValid(IOrdinance value)
		{
			var result = false;
			// An ordinance is valid only for the court type of the selected court. Any missing
			// piece makes it invalid.
			if (value == null || value.CourtType == null || SelectedCourt == null || Parameters.CourtTypes.Parking == null)
				return result;

			result = SelectedCourt.CourtTypeParameterId == value.CourtType.ParameterId;

			return result;
		}

		/// <summary>
		/// Determines whether [is ordinance parking court] [the specified value].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> if [is ordinance parking court] [the specified value]; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">value</exception>
		protected bool IsOrdinanceParkingCourt([NotNull]IOrdinance value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			return (value.CourtType != null && Parameters.CourtTypes.Parking != null && value.CourtType.Key.Equals(Parameters.CourtTypes.Parking.Key, StringComparison.CurrentCultureIgnoreCase));
		}

		/// <summary>
		/// Determines whether [is ordinance municipal court] [the specified value].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> if [is ordinance municipal court] [the specified value]; otherwise, <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">value</exception>
		protected bool IsOrdinanceMunicipalCourt([NotNull]IOrdinance value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			return (value.CourtType != null && MunicipalCourtTypeParameter != null && value.CourtType.Key.Equals(MunicipalCourtTypeParameter.Key, StringComparison.CurrentCultureIgnoreCase));
		}

		protected bool IsOrdinanceIsMustAppear([NotNull]IOrdinance value)
		{
			if (value == null)
				throw new ArgumentNullException("value: Ordinance");
			// The must-appear parameters are always null in this module, so these checks always
			// return false here.
			return (value.Category1 != null && OrdinanceMustAppearParameter != null && value.Category1.Key.Equals(OrdinanceMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
		}
		protected bool IsOrdinanceIsNotMustAppear([NotNull]IOrdinance value)
		{
			if (value == null)
				throw new ArgumentNullException("value: Ordinance");
			return (value.Category1 != null && OrdinanceNotMustAppearParameter != null && value.Category1.Key.Equals(OrdinanceNotMustAppearParameter.Key, StringComparison.OrdinalIgnoreCase));
		}

		#endregion


		/// <summary>
		/// Opens the specified incident.
		/// </summary>
		/// <param name="value">The incident.</param>
		/// <param name="isNew">if set to <c>true</c> [is new].</param>
		protected override void Open(Incident value, bool isNew)
		{
			base.Open(value, isNew);
		}

		/// <summary>
		/// Returns the fine for the violation, adding the crash fine adjustment
		/// for editable moving violations with personal injury.
		/// </summary>
		/// <param name="violation">The violation</param>
		/// <returns>The fine amount.</returns>
		protected override decimal? GetFine([NotNull] Violation violation)
		{
			if (violation == null)
				throw new ArgumentNullException("violation");

			decimal? fine = base.GetFine(violation);
			
			// The crash surcharge is added only to moving violations on personal-injury incidents,
			// and never to read-only violations. A null base fine stays null.
			if (IncidentInputs.IsPersonalInjury.Value && this.IsMovingViolation(violation) && !violation.IsReadOnly)
			{
				fine = fine + FineAdjustmentCrashValue;
			}

			return fine;
		}
		
		protected override bool IsMovingViolation(Violation violation)
		{
			// An ordinance with no traffic flag counts as non-moving.
			return violation.Ordinance.IsTraffic.HasValue ? violation.Ordinance.IsTraffic.Value : false;
		}

		/// <summary>
		/// The speeding chart column: HEAVY for a commercial vehicle, else AUTO.
		/// </summary>
		protected override string LookupTableColumnValue(Violation violation)
		{
			return DataObject.Vehicle != null && (DataObject.Vehicle.IsCommercial ?? false) ? "HEAVY" : "AUTO";
		}

		/// <summary>
		/// Gets the Seatbelt fine adjustment amount.
		/// </summary>
		/// <value>The Seatbelt fine adjustment amount; otherwise, zero (0).</value>
		/// <exception cref="ValidationException">Could not parse value to decimal.</exception>
		protected override decimal FineAdjustmentSeatBeltValue
		{
			get
			{
				decimal fineAdjustment = 0.0M;

				if (Parameters.FineAdjustments.Seatbelt != null)
				{
					// A missing parameter means no adjustment (zero), but text that is present and
					// not numeric throws a ValidationException rather than silently charging
					// nothing.
					if (!decimal.TryParse(Parameters.FineAdjustments.Seatbelt.Text, out fineAdjustment))
					{
						throw new ValidationException("Could not parse value to decimal.");
					}
				}

				return fineAdjustment;
			}
		}
		/// <summary>
		/// Gets the Crash fine adjustment amount.
		/// </summary>
		/// <value>The Crash fine adjustment amount; otherwise, zero (0).</value>
		/// <exception cref="ValidationException">Could not parse value to decimal.</exception>
		protected virtual decimal FineAdjustmentCrashValue
		{
			get
			{
				decimal fineAdjustment = 0.0M;

				if (Parameters.FineAdjustments.Crash != null)
				{
					// The same rule applies to the crash surcharge: missing means zero, and
					// unparseable text throws.
					if (!decimal.TryParse(Parameters.FineAdjustments.Crash.Text, out fineAdjustment))
					{
						throw new ValidationException("Could not parse value to decimal.");
					}
				}

				return fineAdjustment;
			}
		}

		/// <summary>
		/// UDF - Whether or not we can delete a ticket processed by this customer module
		/// </summary>
		protected override bool CanDelete
		{
			get
			{
				// A ticket can be deleted only until it has been printed.
				return !this.HasPrinted;
			}
		}

		/// <summary>
		/// Parameter mapping specifying that this address is most likely the location where the incident occured, but we could not find the exact location.
		/// </summary>
		public override IParameter DefaultAtOrNearTypeParameter
		{
			get { return Parameters.AtOrNearTypes.Address; }
		}

		/// <summary>
		/// Allows the At Or Near travel direction to default to the last atornear travel direction
		/// when the module is started or reset.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <returns>The default value.</returns>
		protected override string GetDefaultValue(string method)
		{
			switch (method)
			{
				case "PreviousAtOrNearTravelDirection":
					return this.GetPreviousAtOrNearTravelDirection();
				default:
					return base.GetDefaultValue(method);
			}
		}

		/// <summary>
		/// Populates the Court Date display so that it displays the proper number of courtdates for a given bondschedule
		/// and court
		/// </summary>
		protected override void TriggerUpdateCourtDates()
		{
			base.TriggerUpdateCourtDates();
			this.SelectDefaultCourtDateDropDownValue();
		}

		/// <summary>
		/// Mod to display the correct number of court dates in the court date DropDown, and select a default value
		/// when appropriate.
		/// </summary>
		protected override void TriggerSetCourtDateDropDownVisible()
		{
			base.TriggerSetCourtDateDropDownVisible();
			this.SelectDefaultCourtDateDropDownValue();
		}
		/// <summary>
		/// Sets the lidar visible.
		/// </summary>
		protected void TriggerSetLidarVisible()
		{
			bool lidar = false;
			bool isSpeeding = this.IsSpeeding();
			// Radar number and distance fields are shown only for speeding violations determined
			// by LIDAR, matched case-insensitively. In every other case they are hidden.
			if (IncidentInputs.Violation.Speeding.SpeedDetermination != null
				&& IncidentInputs.Violation.Speeding.SpeedDetermination.Value != null
				&& IncidentInputs.Violation.Speeding.SpeedDetermination.Value.Key.Equals("LIDAR", StringComparison.CurrentCultureIgnoreCase))
			{
				if (isSpeeding)
				{
					lidar = true;
				}
			}
			// Inputs that are not on the form are skipped.
			if (IncidentInputs.Violation.Speeding.RadarNumber != null && IncidentInputs.Violation.Speeding.RadarNumber.Input != null)
			{
				IncidentInputs.Violation.Speeding.RadarNumber.IsVisible = lidar;
			}
			if (IncidentInputs.Violation.Speeding.SpeedDeterminationDistance != null && IncidentInputs.Violation.Speeding.SpeedDeterminationDistance.Input != null)
			{
				IncidentInputs.Violation.Speeding.SpeedDeterminationDistance.IsVisible = lidar;
			}
		}

		/// <summary>
		/// Set the SelectedCourthearing date equal to the first display courtdate
		/// </summary>
		protected void SelectDefaultCourtDateDropDownValue()
		{
			int courtDatesDropDownItemCount = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().Count();
			if (courtDatesDropDownItemCount > 0)
			{
				object firstIndice = IncidentInputs.Violation.CourtDateDropDown.ItemsSource.Cast<object>().First();
				if (firstIndice is DateTime)
				{
					// The first date is picked only when nothing is selected yet, so an officer's
					// choice survives refreshes of the list.
					if (IncidentInputs.Violation.CourtDateDropDown.Exists && !IncidentInputs.Violation.CourtDateDropDown.Value.HasValue)
					{
						IncidentInputs.Violation.CourtDateDropDown.TrySetValue(null, firstIndice);
					}
				}
			}
		}

		#region Unexplained Overrides

		/// <summary>
		/// Gets the previous at or near travel direction from the previous incident, if set.
		/// </summary>
		/// <returns>The previous at or near travel direction.</returns>
		protected string GetPreviousAtOrNearTravelDirection()
		{
			string result = null;
			// Each step is null-checked, so the first incident of a session and an empty direction
			// both yield null.
			if (PreviousIncident != null
				&& PreviousIncident.AtOrNear != null
				&& !string.IsNullOrEmpty(PreviousIncident.AtOrNear.TravelDirection))
			{
				result = PreviousIncident.AtOrNear.TravelDirection;
			}
			return result;
		}

		/// <summary>
		/// Gets the elements that should be locked based on the current actions.
		/// </summary>
		/// <param name="moduleStates">The module states.</param>
		/// <param name="lockableElements">The lockable elements.</param>
		/// <returns>The input elements that should be locked.</returns>
		protected override IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
		{
			HashSet<IInputElement> result = new HashSet<IInputElement>();

			// Once an incident is set, court type, violation lists, warning and grant inputs, and
			// the statute lookup button are locked. The set removes duplicates.
			if (moduleStates.HasFlag(ModuleStates.IncidentSet))
			{
				List<IInputElement> element = new List<IInputElement>()
														{
																  IncidentInputs.CourtType.Input,
																  IncidentInputs.Violation.Violations.Input,
																  IncidentInputs.Violation.CommonList.Input,
																  IncidentInputs.Violation.IsWarning.Input,
																  IncidentInputs.Violation.IsGrant.Input,
																  IncidentInputs.Violation.GrantType.Input
														};
				result.AddRange(element);

				// Statute Lookup Button
				var buttons = lockableElements.Where(x => x.Name == "btnStatuteLookup");
				result.AddRange(buttons);
			}
            return result.AsReadOnlyCollection();
		}

		/// <summary>
		/// This method returns the page after the current page.
		/// </summary>
		/// <param name="page">The page argument</param>
		/// <returns>The page.</returns>
		/// <exception cref="ArgumentNullException">page</exception>
		protected override Page GetNextPage([NotNull] Page page)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}

            var pages = VisiblePages;
			var index = pages.IndexOf(page);
            // The last visible page has no next page and returns null. A page that is not visible
            // gives index -1, so the first visible page is returned.
            return index < pages.Count - 1 ? pages[index + 1] : null;
        }

		/// <summary>
		/// Allows the customer io module to validate its input.
		/// </summary>
		/// <remarks>
		/// This method is called when the page has loaded its value.
		/// The <see cref="Module.IncidentInputs"/> can be used on read and write.
		/// Any callers of <see cref="Module.ValidationResults"/> will be out of synch and will need to be rebound to the value after this method completes.
		/// </remarks>
		/// <param name="method">The name of the caller method.</param>
		/// <param name="checkValue">The value of the parameter.</param>
		/// <param name="memberNames">The names of the member we are checking.</param>
		protected override IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
		{
			return base.Validate(method, checkValue, memberNames);
		}

		/// <summary>
		/// Gets a string representing the format
		/// </summary>
		public override string IncidentNumberFormat
		{
			// The incident number is formed from two parts joined by a hyphen.
			get { return "{0}-{1}"; }
		}
		#endregion

		#region Unused Parameter Overrides

		protected override IEnumerable<string> RequiredCustomLookupTableTypeKeys
		{
			get { return new List<string>(); }
		}

		protected override IParameter OrdinanceIsMovingParameter
		{
			get { return null; }
		}

		protected override IParameter OrdinanceIsNotMovingParameter
		{
			get { return null; }
		}

		protected override IParameter OrdinanceMustAppearParameter
		{
			get { return null; }
		}

		protected override IParameter OrdinanceNotMustAppearParameter
		{
			get { return null; }
		}

		protected override IParameter OrdinanceIsOverweightParameter
		{
			get { return null; }
		}

		protected override IParameter OrdinanceIsNotOverweightParameter
		{
			get { return null; }
		}

		protected override IEnumerable<IParameter> OrdinanceCustomLookupChartParameters
		{
			get { return null; }
		}

		protected override IParameter OrdinanceNoSpeedingChartParameter
		{
			get { return null; }
		}

		protected override IEnumerable<IParameter> OrdinanceBondScheduleParameters
		{
			get { return null; }
		}

		protected override IParameter OrdinanceBondScheduleNaParameter
		{
			get { return null; }
		}

		protected override IParameter IncidentMustAppearParameter
		{
			get { return null; }
		}

		protected override IParameter IncidentNotMustAppearParameter
		{
			get { return null; }
		}

		protected override IEnumerable<IParameter> TicketSpeedZoneParameters
		{
			get { return null; }
		}

		protected override IParameter TicketSpeedZoneOtherParameter
		{
			get { return null; }
		}

		protected override IParameter TicketMustAppearParameter
		{
			get { return null; }
		}

		protected override IParameter TicketNotMustAppearParameter
		{
			get { return null; }
		}

		#endregion

		/// <summary>
		/// Given a string value, return whether it is "true", "yes" or "1" (case-insensitive).
		/// </summary>
		/// <param name="value"></param>
		/// <returns>True if value is true, yes or 1</returns>
		protected bool BooleanValueOfString(string value)
		{
			bool result = false;
			// Matching is case-insensitive. Null, empty, and any other text give false.
			if (!string.IsNullOrEmpty(value) && (string.Compare(value, "true", true) == 0 || string.Compare(value, "yes", true) == 0 || string.Compare(value, "1", true) == 0))
			{
				result = true;
			}
			return result;
		}

		#region PossibleRadarNumbers

		/// <summary>
		/// Builds the radar unit numbers offered in the editable drop-down, as strings. Bounds come
		/// from the RadarNumber parameter category. Any missing or bad bound shows a warning and
		/// falls back to 1..30, so this always returns a list rather than throwing.
		/// </summary>
		protected IEnumerable<string> GetPossibleRadarNumbers()
		{
			int defaultMin = 1;
			int defaultMax = 30;
			IEnumerable<int> rangeList;
			int max;
			int min;
			if (Parameters.RadarNumber.Exists)
			{

				// A missing parameter and unparseable text are handled the same way: the officer
				// is warned once and the default is used. A failed TryParse leaves min at zero, so
				// the reassignment that follows is required.
				if (Parameters.RadarNumber.Minimum == null || !int.TryParse(Parameters.RadarNumber.Minimum.Text, out min))
				{
					MessageHandler.ShowWarning(string.Format("Parameter {0} is missing or invalid, using default value.\nPlease report this issue to your administrator.", Parameters.RadarNumber.Minimum != null ? Parameters.RadarNumber.Minimum.Key : "Minimum"), "Parameter Error");
					min = defaultMin;
				}
				if (Parameters.RadarNumber.Maximum == null || !int.TryParse(Parameters.RadarNumber.Maximum.Text, out max))
				{
					MessageHandler.ShowWarning(string.Format("Parameter {0} is missing or invalid, using default value.\nPlease report this issue to your administrator.", Parameters.RadarNumber.Maximum != null ? Parameters.RadarNumber.Maximum.Key : "Maximum"), "Parameter Error");
					max = defaultMax;
				}

				// Equal bounds are accepted and give a single radar number. Only a reversed pair
				// falls back to the defaults.
				if (max < min)
				{
					MessageHandler.ShowWarning(string.Format("Invalid {0} parameters: Maximum is not greater than Minimum, using default values.\nPlease report this issue to your administrator.", Parameters.RadarNumber.Category), "Parameter Error");
					rangeList = Enumerable.Range(defaultMin, defaultMax);
				}
				else
				{
					// Enumerable.Range takes a start and a count, not an end, so max is turned
					// into an inclusive count here. For example, min 5 and max 12 give a count of
					// 8, producing 5 through 12.
					max = max - min + 1;
					rangeList = Enumerable.Range(min, max);
				}
			}
			else
			{
				MessageHandler.ShowWarning(string.Format("Parameter category {0} not found, using default values.\nPlease report this issue to your administrator.", Parameters.RadarNumber.Category), "Parameter Error");
				// With the defaults this is a count of 30 starting at 1, so the list runs 1
				// through 30.
				rangeList = Enumerable.Range(defaultMin, defaultMax - defaultMin + 1);
			}
			return rangeList.Select(x => x.ToString());
		}
		#endregion

	}
}
