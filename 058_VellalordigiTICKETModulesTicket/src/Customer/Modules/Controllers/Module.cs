/*
 * Runs a ticket-entry module for a single incident. It picks courts and court dates for
 * violations, answers named triggers from the input form, skips parent/guardian and post-signature
 * pages during navigation, decides which inputs lock after printing or completion, and copies form
 * data such as speeding details and officer-void status onto the tickets. The _CourtDateIsDirty
 * flag is shared between TryGetCourtDate, the SetCourtDateDirty trigger and UpdateDataObject, so a
 * saved ticket date is reused only after a save that no trigger has since marked dirty.
 * OnApplyDefaultValues must capture the manager's reissue at-or-near type before base defaults
 * run, because DefaultAtOrNearType reads it during that step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManagers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Modules.Controllers
{
	using Ticket = Vellalor.digiTICKET.Data.DataFramework.Ticket;

	public class Module : TicketModule
	{
		/// <summary>
		/// At-or-near type taken from the module manager for a reissue. When it is set,
		/// DefaultAtOrNearType returns its key instead of "ADD".
		/// </summary>
		private IParameter _ReissueAtOrNearType;
		/// <summary>
		/// Starts true so a fresh module works a court date out rather than reading one from the
		/// ticket. UpdateDataObject clears it and the SetCourtDateDirty trigger sets it again.
		/// </summary>
		private bool _CourtDateIsDirty = true;

		/// <summary>
		/// Page descriptions after which GetNextPage may jump over a parent/guardian page that
		/// follows, for non-juvenile defendants.
		/// </summary>
		private readonly String[] PAGES_BEFORE_PG_TAB = new[] { "Defendant", "License" };
		/// <summary>
		/// A page counts as a parent/guardian page when its PageDesc exactly equals one of these.
		/// </summary>
		private readonly String[] PG_TAB_DESCRIPTIONS = new[] { "ParentGuardian", "PG" };
		private const String TRAFFIC_COURT_TYPE_KEY = "TRAFFIC";
		private const String SUMMONS_COURT_TYPE_KEY = "SUMMONS";
		private const String JUVENILE_SUMMONS_COURT_TYPE_KEY = "JUVENILESUMMONS";

		/// <summary>
		/// Compared with ICourt.Area in GetMatchingCourt. The juvenile summons value is also
		/// compared with each violation's court type text in TriggerTogglePGRequired.
		/// </summary>
		private const String JUVENILE_TRAFFIC_COURT_AREA_IDENTIFIER = "JUVENILE TRAFFIC";
		private const String JUVENILE_SUMMONS_COURT_AREA_IDENTIFIER = "JUVENILE SUMMONS";

		protected const String FREEFORM_CUSTOMLOOKUP_KEY = @"FREEFORM";

		protected const String ProcessStatusCategory = @"ProcessStatuses";
		protected const String ProcessStatusOfficerVoidKey = @"OFFICER VOID";

		protected const String IncidentCategory4OfficerVoidCategory = @"IncidentCategories4";
		protected const String IncidentCategory4OfficerVoidTrueValue = @"YES";
		protected const String IncidentCategory4OfficerVoidFalseValue = @"NO";

		private const int NUMBER_OF_WITNESSES = 6;
		/// <summary>
		/// True as soon as a previous incident exists, even if it has no tickets.
		/// HasPreviousTickets additionally needs at least one ticket.
		/// </summary>
		private Boolean HasPreviousIncident { get { return PreviousIncident != null; } }

		private Boolean HasPreviousTickets { get { return HasPreviousIncident && PreviousIncident.Tickets != null && PreviousIncident.Tickets.Count > 0; } }

		protected override ICourt DefaultCourt
		{
			get
			{
				// Prefers the first cached court whose type key is "CIRCUIT" and otherwise falls
				// back to the first cached court. The exception is thrown only when the cache
				// yields no court at all.
				ICourt INLINE_RETURN = CourtCache.Default.FirstOrDefault(x => x.CourtType.Key.Equals(@"CIRCUIT")) ?? CourtCache.Default.FirstOrDefault();
				if (INLINE_RETURN == null)
				{
					throw new InvalidOperationException("Unable to determine default court");
				}
				return INLINE_RETURN;
			}
		}

		/// <summary>
		/// Maps the default-value names used by the form to values computed here. Any other name
		/// goes to the base module.
		/// </summary>
		protected override string GetDefaultValue(String method)
		{
			switch (method)
			{
				case "IncidentNumberMonth": return DefaultIncidentNumberMonth;
				case "IncidentNumberYear": return DefaultIncidentNumberYear;
				case "PreviousIncidentCategory1": return PreviousIncidentCategory(1);
				case "PreviousIncidentCategory2": return PreviousIncidentCategory(2);
				case "DefaultAtOrNearType": return DefaultAtOrNearType;
				default: return base.GetDefaultValue(method);
			}
		}
		/// <summary>
		/// Returns the key of the chosen category on the previous incident, or null when there is
		/// no previous incident or that category is unset. Numbers outside 1 to 5 throw only when a
		/// previous incident exists; without one, any number yields null.
		/// </summary>
		private string PreviousIncidentCategory(Int32 categoryNumber)
		{
			IParameter category = null;
			if (PreviousIncident != null)
			{
				switch (categoryNumber)
				{
					case 1: category = PreviousIncident.Category1; break;
					case 2: category = PreviousIncident.Category2; break;
					case 3: category = PreviousIncident.Category3; break;
					case 4: category = PreviousIncident.Category4; break;
					case 5: category = PreviousIncident.Category5; break;
					default: throw new NotSupportedException(String.Format(@"No IncidentCategory{0} exists.", categoryNumber));
				}
			}
			return HasPreviousIncident ? GetParameterKeyOrDefault(category) : null;
		}

		private static String DefaultIncidentNumberMonth
		{
			// Encodes the current month as a letter by offsetting from 'A'. For example, month 3
			// gives 'A' + 2 = 'C', and month 12 gives 'L'.
			get { return (((char)('A' + DateTime.Today.Month - 1))).ToString(); }
		}

		protected virtual String DefaultAtOrNearType
		{
			get { return _ReissueAtOrNearType != null ? _ReissueAtOrNearType.Key : @"ADD"; }
		}

		private static String DefaultIncidentNumberYear
		{
			// The "yy" format yields the last two digits of the current year, zero-padded, so a
			// year ending in 7 gives "07".
			get { return DateTime.Today.ToString(@"yy"); }
		}

		private static String GetParameterKeyOrDefault(IParameter value)
		{
			return value == null ? null : value.Key;
		}

		protected virtual String TrafficCourtTypeKey
		{
			get { return TRAFFIC_COURT_TYPE_KEY; }
		}

		protected virtual String SummonsCourtTypeKey
		{
			get { return SUMMONS_COURT_TYPE_KEY; }
		}

		protected virtual ICourt JuvenileSummonsCourt
		{
			// First court cached under the juvenile summons type. If the lookup yields no court,
			// First throws InvalidOperationException.
			get { return CourtCache.Default.Lookup(JUVENILE_SUMMONS_COURT_TYPE_KEY).First(); }
		}

		/// <summary>
		/// Juveniles whose court type is not juvenile summons get a court with area "JUVENILE
		/// TRAFFIC", falling back to area "JUVENILE". Juvenile summons picks area "JUVENILE
		/// SUMMONS", and adults get the first court with no area. Each branch returns null when
		/// nothing matches.
		/// </summary>
		protected override ICourt GetMatchingCourt(Violation value, IReadOnlyList<ICourt> courts)
		{
			if (IsJuvenile)
			{
				if (!CourtType.Key.Equals(JUVENILE_SUMMONS_COURT_TYPE_KEY))
				{
					return courts.FirstOrDefault(x => x.Area != null && x.Area.Equals(JUVENILE_TRAFFIC_COURT_AREA_IDENTIFIER))
						   ?? courts.FirstOrDefault(x => x.Area != null && x.Area.Equals(@"JUVENILE"));
				}
				return courts.FirstOrDefault(x => x.Area != null && x.Area.Equals(JUVENILE_SUMMONS_COURT_AREA_IDENTIFIER));
			}
			return courts.FirstOrDefault(x => String.IsNullOrEmpty(x.Area));
		}


		/// <summary>
		/// Returns false with a default date for a null violation or court, a warning, an arrest,
		/// or the juvenile summons court. Otherwise sources are tried in order: the saved ticket
		/// date when not dirty, the visible per-violation drop-down, the visible incident
		/// court-date field, and finally the court's next available date after the incident date.
		/// </summary>
		protected override Boolean TryGetCourtDate([NotNullAttribute] Violation value, ICourt court, out DateTime result)
		{
			Boolean rtnVal = false;
			result = default(DateTime);
			// A missing resolution counts as not arrested here.
			Boolean arrested = IncidentInputs.Resolution.Value != null && IncidentInputs.Resolution.Value.Key.Equals(@"ARRESTED");
			if (value != null && court != null && value.IsWarning != true && !arrested && !(court.Equals(JuvenileSummonsCourt)))
			{
				Ticket ticket = value.Ticket;
				if (ticket != null && (ticket.CourtDate != null && _CourtDateIsDirty == false))
				{
					result = ticket.CourtDate.Value;
					rtnVal = true;
				}
				else if (IncidentInputs.Violation.CourtDateDropDown.IsActuallyVisible())
				{
					rtnVal = IncidentInputs.Violation.CourtDateDropDown.TryGetValue((ITypeDescriptorContext)null, out result);
				}
				else if (IncidentInputs.CourtDate.IsActuallyVisible())
				{
					rtnVal = IncidentInputs.CourtDate.TryGetValue((ITypeDescriptorContext)null, out result);
				}
				else if (arrested || court.Equals(JuvenileSummonsCourt))
				{
					rtnVal = true;
				}
				else
				{
					DateTime incidentDate;
					// If the incident date cannot be read, rtnVal stays false and result stays
					// default.
					if (IncidentInputs.IncidentDateTime.TryGetValue((ITypeDescriptorContext)null, out incidentDate))
					{
						DateTime? nextDate = court.GetNextAvailableCourtDate(incidentDate);
						// A null next date becomes default(DateTime), which the next line treats
						// as failure. The method then returns false and leaves result at default.
						DateTime nextCourtDate = nextDate.HasValue ? nextDate.GetValueOrDefault() : default(DateTime);
						rtnVal = nextCourtDate != default(DateTime);
						result = rtnVal ? nextCourtDate : default(DateTime);
					}
				}
			}
			return rtnVal;
		}

		/// <summary>
		/// Inclusive on both ends: (5, 1, 5) is true and (6, 1, 5) is false.
		/// </summary>
		private static Boolean NumberIsWithin(Int32 num, Int32 lower, Int32 upper)
		{
			return (lower <= num && !(num > upper));
		}

		protected override IEnumerable<String> NoDlNumberCheckValues
		{
			// License numbers that mean no license was produced. TriggerDLInfoSet needs an exact,
			// case-sensitive match with one of them.
			get { return new[] { @"NO OLN", @"NO DL", @"NONE" }; }
		}

		/// <summary>
		/// Dispatches named form triggers. Handled names return null, and any other name returns
		/// whatever the base module returns. ViolationListChanged first updates editability, then
		/// parent/guardian requirements, then the court label. PrintAll and PrintTickets both
		/// print.
		/// </summary>
		protected override String TriggerFired(String method, String oldValue, String newValue)
		{
			String rtnVal = null;
			switch (method)
			{
				case @"ViolationListChanged":
					TriggerEnableDisableCourtTypeDropDowns();
					TriggerTogglePGRequired();
					SetCourtLabelText();
					break;
				case @"SetGrantTypes":
					TriggerSetGrantTypes(oldValue, newValue);
					break;
				case @"SetJuvenileCourtOptions":
					TriggerSetJuvenileCourtOptions();
					break;
				case @"AddViolation":
					TriggerAddViolation();
					break;
				case @"SetCourtDateDirty":
					TriggerSetCourtDateDirty();
					break;
				case @"SetCourtDate":
					TriggerSetCourtDate();
					break;
				case @"PrintAll":
				case @"PrintTickets":
					Print();
					break;
				case @"UpdateCourtTypes":
					TriggerUpdateCourtTypes();
					break;
				default:
					rtnVal = base.TriggerFired(method, oldValue, newValue);
					break;
			}
			return rtnVal;
		}

		protected override void TriggerDLInfoSet([NotNullAttribute] String checkValue)
		{
			// Base handling runs first, so the state and class set below take precedence over
			// anything it assigns.
			base.TriggerDLInfoSet(checkValue);

			var noDLNumber = NoDlNumberCheckValues.Contains(IncidentInputs.DriverLicense.Number.Value);
			// A no-license entry sets state and class to "NA". Any other number restores the
			// default state and the class input's default value.
			IncidentInputs.DriverLicense.State.Value = noDLNumber ? ParameterCache.Default.Lookup(@"States", @"NA") : ParameterCache.Default.Lookup(@"States", DefaultState);
			IncidentInputs.DriverLicense.Class.Value = noDLNumber ? @"NA" : IncidentInputs.DriverLicense.Class.Input.DefaultValue;
		}

		/// <summary>
		/// Resolution.Value must be set before this trigger runs, because its key is read without a
		/// null check.
		/// </summary>
		private void TriggerSetCourtDate()
		{
			Boolean arrested = (IncidentInputs.Resolution.Value).Key.Equals(@"ARRESTED");
			if (Violations.Any() && !arrested)
			{
				IncidentInputs.Violation.CourtDateDropDown.IsVisible = true;
				IncidentInputs.Violation.CourtDateDropDown.IsEditable = true;
				// With no ticket holding a court date yet, the date is computed from the selected
				// court type's court and the incident date. Otherwise the first ticket that has a
				// date supplies it. The drop-down is editable only while its value is set and is
				// read-only afterwards.
				Boolean hasSetCommas = DataObject.Tickets.Any(x => x.CourtDate != null);
				if (!hasSetCommas)
				{
					// First throws when no cached court has the selected court type key.
					ICourt court = CourtCache.Default.Lookup(IncidentInputs.Violation.CourtType.Value.Key).First();
					DateTime incidentDate;
					if (IncidentInputs.IncidentDateTime.TryGetValue((ITypeDescriptorContext)null, out incidentDate))
					{
						DateTime? date = court.GetNextAvailableCourtDate(incidentDate);
						// When the court offers no next date, default(DateTime) is passed to
						// TrySetValue.
						DateTime nextCourtDate = date != null ? date.GetValueOrDefault() : default(DateTime);
						IncidentInputs.Violation.CourtDateDropDown.TrySetValue((ITypeDescriptorContext)null, nextCourtDate);
					}
				}
				else
				{
					// The else branch ensures at least one ticket has a court date, so this index
					// is found.
					Int32 selectedDateIndex = DataObject.Tickets.IndexOf(x => x.CourtDate != null);
					IncidentInputs.Violation.CourtDateDropDown.Value = DataObject.Tickets[selectedDateIndex].CourtDate;
				}
				IncidentInputs.Violation.CourtDateDropDown.IsEditable = false;
			}
			else
			{
				IncidentInputs.Violation.CourtDateDropDown.IsVisible = false;
			}
		}

		/// <summary>
		/// Setting the flag makes TryGetCourtDate work the date out again instead of reusing the one
		/// stored on the ticket.
		/// </summary>
		private void TriggerSetCourtDateDirty()
		{
			_CourtDateIsDirty = true;
		}

		/// <summary>
		/// Strips "JUVENILE" from the selected value and lists the grant types whose key starts
		/// with the rest plus a hyphen. For example, "JUVENILE TRAFFIC" becomes "TRAFFIC" and
		/// matches keys such as "TRAFFIC-…". A null or empty value leaves the list unchanged, and
		/// oldValue is not read.
		/// </summary>
		private void TriggerSetGrantTypes(String oldValue, String newValue)
		{
			if ((newValue != null) && !String.IsNullOrEmpty(newValue))
			{
				IEnumerable<String> subsequentDescriptions;
				// The check ignores case, but Replace matches only the upper-case form.
				if (newValue.Contains(@"JUVENILE", StringComparison.CurrentCultureIgnoreCase))
				{
					newValue = newValue.Replace(@"JUVENILE", @"").Trim();
				}
				var compareValue = newValue;
				subsequentDescriptions = ParameterCache.Default.Lookup(@"GrantTypes").Where(x => x.Key.StartsWith(compareValue + @"-")).Select(y => y.Text);
				IncidentInputs.Violation.GrantType.ItemsSource = subsequentDescriptions;
			}
		}

		private void TriggerEnableDisableCourtTypeDropDowns()
		{
			// Court type and date of birth stay read-only while any violation exists and reopen
			// once the list is empty.
			Boolean enableBox = !Violations.Any();
			IncidentInputs.Violation.CourtType.IsEditable = enableBox;
			IncidentInputs.Defendant.DateOfBirth.IsEditable = enableBox;
		}

		private void SetCourtLabelText()
		{
			var haveViolations = Violations.Any();
			// Shows the first violation's court name with each "&" doubled, so "Traffic &
			// Misdemeanor" becomes "Traffic && Misdemeanor". With no violations, it shows a fixed
			// message.
			IncidentInputs.SelectedCourt.Input.ControlText = haveViolations ? String.Format(@"{0}", Violations.First().Court.Name.Replace(@"&", @"&&")) : String.Format(@"No violations added");
		}

		private void TriggerAddViolation()
		{
			ViolationsController.AddSelectedViolation();
		}
		private void TriggerSetJuvenileCourtOptions()
		{
			// For juveniles the court type is forced to TRAFFIC and kept read-only. Otherwise it
			// is editable only while no violation exists.
			var isJuvenile = IsJuvenile;
			if (isJuvenile)
			{
				var firstCourt = ParameterCache.Default.Lookup(@"CourtTypes", TRAFFIC_COURT_TYPE_KEY);
				IncidentInputs.Violation.CourtType.TrySetValue((ITypeDescriptorContext)null, firstCourt);
			}
			IncidentInputs.Violation.CourtType.IsEditable = (!Violations.Any() && !isJuvenile);
		}

		/// <summary>
		/// Swaps the court type list: the juvenile list omits SUMMONS and the adult list omits
		/// JUVENILESUMMONS. The value is cleared and then set to the first item of the new list, or
		/// null when the list is empty.
		/// </summary>
		private void TriggerUpdateCourtTypes()
		{
			IncidentInputs.Violation.CourtType.Input.ItemsSource = IsJuvenile ? GetJuvenileCourtTypes() : GetCourtTypes();
			IncidentInputs.Violation.CourtType.TrySetValue((ITypeDescriptorContext)null, (IParameter)null);
			IncidentInputs.Violation.CourtType.Value = IncidentInputs.Violation.CourtType.ItemsSource.GetAny() ?
				(IParameter)IncidentInputs.Violation.CourtType.ItemsSource.Cast<object>().First()
				: null;
		}

		private void TriggerTogglePGRequired()
		{
			// Parent/guardian inputs are required only when some violation's court type text is
			// "JUVENILE SUMMONS".
			var isRequired = Violations.Any(x => x.CourtType.Text.Equals(JUVENILE_SUMMONS_COURT_AREA_IDENTIFIER));
			IEnumerable subElements = IncidentInputs.Defendant.Parent.GetDescendantsAndSelf();
			foreach (IInputInfo childElement in subElements)
			{
				childElement.IsRequired = isRequired;
			}
			// Runs after the loop so that middle name and the same-address flag stay optional even
			// when the rest become required.
			IncidentInputs.Defendant.Parent.Name.Middle.IsRequired = false;
			IncidentInputs.Defendant.Parent.Address.IsSame.IsRequired = false;
		}

		/// <summary>
		/// Each set flag locks every lockable element except its own exceptions, and the results
		/// are unioned. An element exempted by one flag therefore stays locked if another set flag
		/// does not exempt it. With both print and complete flags set, the signature input is
		/// exempt only under printing and so stays locked.
		/// </summary>
		protected override IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
		{
			var newList = new HashSet<IInputElement>();
			if ((moduleStates & ModuleStates.LockedAfterPrinting) == ModuleStates.LockedAfterPrinting)
			{
				// Elements on pages after PrintPage remain unlocked under this flag, along with
				// the listed inputs.
				var allowedUnlockedElements = new List<IInputElement>(lockableElements.Where(x => x.Page > PrintPage))
				{
					IncidentInputs.Signature.Input,
					IncidentInputs.PhotoButton.Input,
					IncidentInputs.Resolution.Input,
					IncidentInputs.Printing.PrintButton.Input
				};

				newList.AddRange(lockableElements.Except(allowedUnlockedElements));
			}

			if ((moduleStates & ModuleStates.LockedAfterComplete) == ModuleStates.LockedAfterComplete)
			{
				var allowedUnlockedElements = new List<IInputElement>(lockableElements.Where(x => x.Page > PrintPage))
				{
					IncidentInputs.Comments.Input,
					IncidentInputs.VoiceNotesButton.Input,
					IncidentInputs.FinishButton.Input,
					IncidentInputs.Printing.PrintButton.Input
				};

				newList.AddRange(lockableElements.Except(allowedUnlockedElements));
			}

			if ((moduleStates & ModuleStates.ForceLock) == ModuleStates.ForceLock)
			{
				// Unlike the other two flags, ForceLock keeps no page-based exemptions, so only
				// these four inputs stay unlocked.
				var allowedUnlockedElements = new List<IInputElement>
				{
					IncidentInputs.Comments.Input,
					IncidentInputs.VoiceNotesButton.Input,
					IncidentInputs.FinishButton.Input,
					IncidentInputs.Printing.PrintButton.Input
				};

				newList.AddRange(lockableElements.Except(allowedUnlockedElements));
			}

			return newList.AsReadOnlyCollection();
		}

		protected override void OnSelectedPageChanged(Page oldValue, Page newValue)
		{
			base.OnSelectedPageChanged(oldValue, newValue);
			// Both casts require BaseCommand to be an EnableableCommand, otherwise
			// InvalidCastException is thrown.
			if (PrintCommand != null) {
				((EnableableCommand)PrintCommand.BaseCommand).IsEnabled = CanPrint; }
			if (DeleteCommand != null) {
				((EnableableCommand)DeleteCommand.BaseCommand).IsEnabled = CanDelete; }
			try
			{
				// Reaching CompletePage adds LockedAfterComplete to the existing state rather than
				// replacing it. Any exception raised while setting the state goes to
				// ExceptionHandler instead of leaving this method.
				if (newValue == CompletePage)
				{
					ModuleState = ModuleState | ModuleStates.LockedAfterComplete;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Runs lazily as an iterator. A move to a page before FinalizingPage validates every page
		/// before the target: with the target at index 3 and FinalizingPage at index 5, pages 0 to
		/// 2 are checked. A null target, or a target at or after FinalizingPage, yields no results.
		/// </summary>
		protected override IEnumerable<ValidationResult> ValidatePageChange(Page fromPage, Page toPage)
		{
			if (toPage != null)
			{
				var toPageIndex = Pages.IndexOf(toPage);
				var numberOfFinalPages = Pages.IndexOf(FinalizingPage);
				if (toPageIndex < numberOfFinalPages)
				{
					foreach (var result in Validate(Pages.Take(toPageIndex)))
					{
						yield return result;
					}
				}
			}
		}

		/// <summary>
		/// Each of these three properties repeats its cache lookup on every access rather than
		/// keeping the result.
		/// </summary>
		protected static IParameter officerVoidProcessStatus
		{
			get { return ParameterCache.Default.Lookup(ProcessStatusCategory, ProcessStatusOfficerVoidKey); }
		}
		protected static IParameter OfficerVoidTrueParameter
		{
			get { return ParameterCache.Default.Lookup(IncidentCategory4OfficerVoidCategory, IncidentCategory4OfficerVoidTrueValue); }
		}
		protected static IParameter OfficerVoidFalseParameter
		{
			get { return ParameterCache.Default.Lookup(IncidentCategory4OfficerVoidCategory, IncidentCategory4OfficerVoidFalseValue); }
		}

		/// <summary>
		/// Returns the court type selected on the form, or the default court's type when none can
		/// be read. DefaultCourt throws if the court cache is empty.
		/// </summary>
		protected IParameter CourtType
		{
			get
			{
				IParameter courtType;
				if (!IncidentInputs.Violation.CourtType.TryGetValue((ITypeDescriptorContext)null, out courtType))
				{
					courtType = DefaultCourt.CourtType;
				}
				return courtType;
			}
		}

		protected DorveTraTicketModuleManager DorveTraTicketModuleManager { get; private set; }

		/// <summary>
		/// The cast holds only because CreateIncidentInputCollection below builds this collection
		/// type.
		/// </summary>
		public new IncidentInputCollectionDorveTra IncidentInputs
		{
			get { return (IncidentInputCollectionDorveTra)base.IncidentInputs; }
		}

		public Module(DorveTraTicketModuleManager moduleManager) : base(moduleManager)
		{
			this.DorveTraTicketModuleManager = moduleManager;
		}

		protected override void OnApplyDefaultValues()
		{
			// Must be captured before base defaults run, because DefaultAtOrNearType reads it
			// during that step. Afterwards the manager's copy is cleared.
			_ReissueAtOrNearType = DorveTraTicketModuleManager.ReissueAtOrNearType;
			base.OnApplyDefaultValues();
			DorveTraTicketModuleManager.ClearReissueAtOrNearType();
		}
		/// <summary>
		/// Chooses providers by the collection's at-or-near type key, compared case-insensitively.
		/// "ADD" adds the four street parts. "INT" adds those four plus cross-street copies bound
		/// to the X inputs. "FREEFORM" adds only an unfiltered name. Any other key throws.
		/// </summary>
		protected override void AddAtOrNearEvaluations([NotNullAttribute] IParameter type, [NotNullAttribute] AtOrNearEvaluationCollectionProvider collection)
		{
			var correctAtOrNearType = collection.AtOrNearType.Key;
			if (String.Equals(correctAtOrNearType, @"ADD", StringComparison.CurrentCultureIgnoreCase))
			{
				var preDirection = new AtOrNearItemProvider(AtOrNearItemType.PreDirection, type, IncidentInputs.AtOrNear.PreDirection);
				var name = new AtOrNearItemProvider(AtOrNearItemType.Name, type, IncidentInputs.AtOrNear.Name);
				var suffix = new AtOrNearItemProvider(AtOrNearItemType.Suffix, type, IncidentInputs.AtOrNear.Suffix);
				var postDirection = new AtOrNearItemProvider(AtOrNearItemType.PostDirection, type, IncidentInputs.AtOrNear.PostDirection);
				collection.Add(preDirection);
				collection.Add(name);
				collection.Add(suffix);
				collection.Add(postDirection);
			}
			else if (String.Equals(correctAtOrNearType, @"INT", StringComparison.CurrentCultureIgnoreCase))
			{
				var preDirection = new AtOrNearItemProvider(AtOrNearItemType.PreDirection, type, IncidentInputs.AtOrNear.PreDirection);
				var name = new AtOrNearItemProvider(AtOrNearItemType.Name, type, IncidentInputs.AtOrNear.Name);
				var suffix = new AtOrNearItemProvider(AtOrNearItemType.Suffix, type, IncidentInputs.AtOrNear.Suffix);
				var postDirection = new AtOrNearItemProvider(AtOrNearItemType.PostDirection, type, IncidentInputs.AtOrNear.PostDirection);

				var xPreDirection = preDirection.CopyAs(AtOrNearItemType.XPreDirection, IncidentInputs.AtOrNear.XPreDirection);
				var xName = name.CopyAs(AtOrNearItemType.XName, IncidentInputs.AtOrNear.XName);

				collection.Add(preDirection);
				collection.Add(name);
				collection.Add(suffix);
				collection.Add(postDirection);
				// Only the cross-street pre-direction is switched to the non-filtering provider;
				// the other copies keep what CopyAs gives them.
				xPreDirection.EvalProvider = AtOrNearItemProvider.NonFilteringProvider;
				collection.Add(xPreDirection);
				collection.Add(xName);
				collection.Add(suffix.CopyAs(AtOrNearItemType.XSuffix, IncidentInputs.AtOrNear.XSuffix));
				collection.Add(postDirection.CopyAs(AtOrNearItemType.XPostDirection, IncidentInputs.AtOrNear.XPostDirection));
			}
			else if (String.Equals(correctAtOrNearType, FREEFORM_CUSTOMLOOKUP_KEY, StringComparison.CurrentCultureIgnoreCase))
			{
				var name = new AtOrNearItemProvider(AtOrNearItemType.Name, type, IncidentInputs.AtOrNear.Name);
				name.EvalProvider = AtOrNearItemProvider.NonFilteringProvider;
				collection.Add(name);
			}
			else
			{
				throw new NotSupportedException(String.Format("At or near type \"{0}\" not supported", correctAtOrNearType));
			}
		}
		protected override IncidentInputCollection CreateIncidentInputCollection(IInputElementsController controller)
		{
			if (controller == null)
			{
				throw new ArgumentNullException(@"controller");
			}

			return new IncidentInputCollectionDorveTra(controller);
		}

		protected override Page GetNextPage([NotNullAttribute] Page page)
		{
			if (page == null)
			{
				throw new ArgumentNullException(@"page");
			}
			Page rtnVal;
			// For non-juveniles on the Defendant or License page, when either of the next two
			// pages is a parent/guardian page, navigation recurses from the next page. For
			// example, Defendant → ParentGuardian → Vehicle returns Vehicle.
			if (PAGES_BEFORE_PG_TAB.Any(x => x.Equals(page.PageDesc)) && !(IsJuvenile) && PG_TAB_DESCRIPTIONS.Any(x => x.Equals(base.GetNextPage(page).PageDesc) || x.Equals(base.GetNextPage(base.GetNextPage(page)).PageDesc)))
			{
				rtnVal = GetNextPage(base.GetNextPage(page));
			}
			else
			{
				if (Violations.Any(x => x.Ordinance.CourtType.Key.Equals(SUMMONS_COURT_TYPE_KEY)) && page.PageDesc.StartsWith(@"Sig", StringComparison.OrdinalIgnoreCase))
				{
					// On a page whose description starts with "Sig" (any case), when any
					// violation's ordinance has the SUMMONS court type, the two pages after the
					// next are used. For Sig → A → B → C this returns C, skipping A and B.
					rtnVal = GetNextPage(GetNextPage(base.GetNextPage(page)));
				}
				else
				{
					rtnVal = base.GetNextPage(page);
				}
			}
			return rtnVal;
		}

		public override String IncidentNumberFormat
		{
			// Joins three parts with hyphens: parts "C", "07" and "15" format as "C-07-15".
			get { return @"{0}-{1}-{2}"; }
		}

		protected override TypeConverter GetTypeConverter(IInputElement element, Type targetType)
		{
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}
			if (targetType == null)
			{
				throw new ArgumentNullException(@"targetType");
			}
			TypeConverter rtnVal;
			// Converters are chosen by element name. The three incident-number boxes share one
			// format and differ only by part index. Parent/guardian fields map to PgDataPointEnum
			// slots, with height split into feet and inches. The officer-void checkbox maps true
			// and false to the YES and NO parameters.
			switch (element.Name)
			{
				case @"chkOfficerVoided": rtnVal = new BooleanParameterConverter(element, OfficerVoidTrueParameter, OfficerVoidFalseParameter); break;
				case @"txtIncidentNumber": rtnVal = new ThreePartIncidentNumberConverter(element, 0, IncidentNumberFormat, false); break;
				case @"txtIncidentNumber2": rtnVal = new ThreePartIncidentNumberConverter(element, 1, IncidentNumberFormat, true); break;
				case @"txtIncidentNumber3": rtnVal = new ThreePartIncidentNumberConverter(element, 2, IncidentNumberFormat, true); break;
				case @"ddlParentRace": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.Race); break;
				case @"txtParentHeightFeet": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.Height, FeetInchesPart.Feet); break;
				case @"txtParentHeightInches": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.Height, FeetInchesPart.Inches); break;
				case @"ddlParentEyeColor": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.EyeColor); break;
				case @"txtParentDLNumber": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.DLNumber); break;
				case @"ddlParentDLState": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.DLState); break;
				case @"cboParentDLClass": rtnVal = new PGAdditionalInfoConverter(element, (Int32)PgDataPointEnum.DLClass); break;
				default: rtnVal = base.GetTypeConverter(element, targetType); break;
			}
			return rtnVal;
		}

		protected override String GetUnboundValue([NotNullAttribute] String elementName)
		{
			if (elementName == null)
			{
				throw new ArgumentNullException(@"elementName");
			}
			String rtnVal;
			switch (elementName)
			{
				case @"ddlCourtType":
					{
						// Uses the first ticket's ordinance court type text, or the input's
						// default when that ticket has no ordinance. Tickets must contain at least
						// one entry.
						rtnVal = (DataObject.Tickets[0]).OrdinanceSafe == null ? IncidentInputs.Violation.CourtType.Input.DefaultValue : (DataObject.Tickets[0]).OrdinanceSafe.CourtType.Text;
						break;
					}
				default:
					{
						rtnVal = base.GetUnboundValue(elementName);
						break;
					}
			}
			return rtnVal;
		}

		protected override Boolean IsOrdinanceValid([NotNullAttribute] IOrdinance value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(@"value");
			}
			// Only ordinances whose court type key matches the selected court type, or the default
			// court's type, are accepted.
			return value.CourtType.Key.Equals(CourtType.Key);
		}

		protected override void UpdateDataObject(Incident dataObject)
		{
			base.UpdateDataObject(dataObject);
			// After a save, TryGetCourtDate reuses the stored ticket date until the
			// SetCourtDateDirty trigger marks it dirty again.
			_CourtDateIsDirty = false;
			if (IncidentInputs.OfficerVoided.Value)
			{
				// The first ticket's void comment is copied to every ticket, and each ticket gets
				// the OFFICER VOID status. First throws if there are no tickets.
				var voidComments = dataObject.Tickets.First().OtherViolationInfo1;
				dataObject.Tickets.ForEach(x => x.OtherViolationInfo1 = voidComments);
				dataObject.Tickets.ForEach(x => x.ProcessStatus = officerVoidProcessStatus);
			}
			else
			{
				// When not voided, both the comment and the process status are cleared on every
				// ticket.
				dataObject.Tickets.ForEach(x => x.OtherViolationInfo1 = null);
				dataObject.Tickets.ForEach(x => x.ProcessStatus = null);
			}
		}

		public override IViolationsController CreateViolationsController(IInputElement inputElement, IComparer<Violation> comparer)
		{
			return new ViolationsControllerDorveTra(this, inputElement, comparer);
		}

		protected override void UpdateTicketFromViolation([NotNullAttribute] Violation violation, [NotNullAttribute] Ticket ticket)
		{
			// Speeding fields are copied from the form only when IsSpeeding is true; a null or
			// false value clears them. This runs before the base update.
			if (violation.Ordinance.IsSpeeding == null || !violation.Ordinance.IsSpeeding.GetValueOrDefault())
			{
				ClearSpeedingFields(ticket);
			}
			else
			{
				PopulateSpeedingFields(ticket);
			}
			base.UpdateTicketFromViolation(violation, ticket);
		}

		private static void ClearSpeedingFields([NotNullAttribute] Ticket ticket)
		{
			ticket.ActualSpeed = null;
			ticket.ChargedSpeed = null;
			ticket.PostedSpeed = null;
			ticket.RadarNumber = null;
			ticket.SafeSpeed = null;
			ticket.SpeedDetermination = null;
		}

		private void PopulateSpeedingFields([NotNullAttribute] Ticket ticket)
		{
			ticket.ActualSpeed = IncidentInputs.Violation.Speeding.Speed.Actual.Value;
			ticket.ChargedSpeed = IncidentInputs.Violation.Speeding.Speed.Charged.Value;
			ticket.PostedSpeed = IncidentInputs.Violation.Speeding.Speed.Allowed.Value;
			ticket.RadarNumber = IncidentInputs.Violation.Speeding.RadarNumber.Value;
			ticket.SafeSpeed = IncidentInputs.Violation.Speeding.Speed.Safe.Value;
			ticket.SpeedDetermination = IncidentInputs.Violation.Speeding.SpeedDetermination.Value;
		}

		protected override void Open(Incident value, Boolean isNew)
		{
			base.Open(value, isNew);
		}

		protected override ILocalized<String> SignatureTextBold
		{
			get { return new Localized<String>(@"SIGNATURE IS NOT AN ADMISSION OF GUILT."); }
		}

		protected override ILocalized<String> SignatureTextNormal
		{
			get { return new Localized<String>(@"The undersigned authority further states that he has just and reasonable grounds to believe and does believe that the above committed the offense(s) herein set forth contrary to law of the State of Louisiana in such case made and provided and against the peace and dignity of the same."); }
		}

		protected override IEnumerable GetPossibleValues(String method)
		{
			switch (method)
			{
				// Except compares by equality, so each list drops just the one excluded court type
				// parameter.
				case @"CourtTypes": return GetCourtTypes();
				case @"JuvenileCourtTypes": return GetJuvenileCourtTypes();
				default: return base.GetPossibleValues(method);
			}
		}

		private IEnumerable<IParameter> GetCourtTypes()
		{
			return ParameterCache.Default.Lookup(@"CourtTypes").Except(new[] { ParameterCache.Default.Lookup(@"CourtTypes", JUVENILE_SUMMONS_COURT_TYPE_KEY) });
		}

		private IEnumerable<IParameter> GetJuvenileCourtTypes()
		{
			return ParameterCache.Default.Lookup(@"CourtTypes").Except(new[] { ParameterCache.Default.Lookup(@"CourtTypes", SUMMONS_COURT_TYPE_KEY) });
		}
	}
}
