/*
 * Scores scofflaw defendant records against an incident's defendant to flag repeat offenders.
 * CanSearch allows a search only when the defendant can be identified either by first name, last
 * name and birth date, or by a real licence number and state. GetMatchType gives one point for
 * each of those two routes that agrees with a record, so zero, one or two points become None,
 * Probable or Exact. DecorateMatches then sets the interaction status on the results, and
 * GetColumns lays out the grid. The TryGet helpers treat null, empty and sentinel strings such as
 * "NONE" or "NA" as having no value.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls;
using System.Linq;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw
{
	/// <summary>Scofflaw implementation for defendants that have previously been cited/warned.</summary>
	/// <remarks>This controller is used on the mobile modules that need to search for defendants that have been warned/cited.</remarks>
	internal class ScofflawDefendantController : ScofflawControllerBase<Incident, ScofflawDefendant>
	{
		#region :: Constants ::

		/// <summary>
		/// Licence-state placeholders that count as no state, compared ignoring case, so "na" or
		/// "Other" are rejected.
		/// </summary>
		private static readonly string[] _EmptyDlStateValues = { "NA", "OTHER" };
		/// <summary>
		/// Licence-number placeholders that count as no number, so "No DL" fails TryGetDlNumber.
		/// </summary>
		private static readonly string[] _EmptyDlValues = { "NONE", "NO DL" };

		#endregion
		#region :: Methods ::

		protected override ViewContext GetViewContext()
		{
			return ViewContext.Empty;
		}

		/// <summary>
		/// Columns 0 to 4 are Summary columns describing the person. Columns 5 to 8 are Detail
		/// columns, one set per prior ticket.
		/// </summary>
		protected override IEnumerable<ScofflawGridColumn> GetColumns(IEnumerable<IScofflawResult<ScofflawDefendant>> value)
		{
			yield return new ScofflawGridColumn("FirstName", "First Name", 0, ScofflawGridColumnType.Summary) { Width = 120 };
			yield return new ScofflawGridColumn("LastName", "Last Name", 1, ScofflawGridColumnType.Summary) { Width = 120 };
			yield return new ScofflawGridColumn("DOB", "DOB", "{0:MM/dd/yyyy}", 2, ScofflawGridColumnType.Summary) { Width = 120 };
			yield return new ScofflawGridColumn("DLState", "DL State", 3, ScofflawGridColumnType.Summary) { Width = 120 };
			yield return new ScofflawGridColumn("DLNumber", "DL #", 4, ScofflawGridColumnType.Summary) { Width = 120 };

			yield return new ScofflawGridColumn("TicketDate", "Date", "{0:MM/dd/yyyy}", 5, ScofflawGridColumnType.Detail) { Width = 120 };
			yield return new ScofflawGridColumn("OrdinanceName", "Statute", 6, ScofflawGridColumnType.Detail) { Width = 120 };
			yield return new ScofflawGridColumn("OrdinanceDescription", "Description", 7, ScofflawGridColumnType.Detail) { Width = 120 };
			yield return new ScofflawGridColumn("IsWarning", "Type", 8, ScofflawGridColumnType.Detail) { Width = 120 };
		}

		protected override IEnumerable<IScofflawResult<ScofflawDefendant>> DecorateMatches([NotNull] Incident value, IEnumerable<IScofflawResult<ScofflawDefendant>> items, IDictionary<string, object> additionalData)
		{
			// Reuses the sequence if it is already an array, otherwise enumerates it once, so the
			// objects whose Status is set below are the same ones returned.
			IScofflawResult<ScofflawDefendant>[] matches = (items as IScofflawResult<ScofflawDefendant>[] ?? items.ToArray());
			foreach (IScofflawResult<ScofflawDefendant> parent in matches)
			{
				if (parent.Type == MatchType.Exact)
				{
					// Only Exact parents are forced to Required; Probable parents keep whatever
					// status they already had.
					parent.Status = InteractionStatuses.Required;
				}
				// Each parent enumerates its child results, the individual prior tickets shown in
				// the Detail columns.
				IScofflawResult<ScofflawDefendant>[] childMatches = parent.ToArray<IScofflawResult<ScofflawDefendant>>();
				for (int i = 0; i < childMatches.Length; i++)
				{
					IScofflawResult<ScofflawDefendant> child = childMatches[i];
					// A child whose IsWarning text is "Warning" in any letter case is marked
					// Completed; every other child keeps its status.
					if (child.Value.IsWarning.Equals("Warning", StringComparison.InvariantCultureIgnoreCase))
					{
						child.Status = InteractionStatuses.Completed;
					}
				}
			}
			return matches;
		}

		protected override IEqualityComparer<ScofflawDefendant> CondenseComparer
		{
			get { return ScofflawDefendantComparer.Default; }
		}

		protected override string ViewCaption
		{
			get { return "Repeat Offender"; }
		}

		/// <summary>
		/// For example, a defendant whose licence number is "NO DL" but who has a first name, last
		/// name and birth date still returns true through the name route.
		/// </summary>
		public override bool CanSearch([NotNull] Incident value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			bool result = false;
			if (RecordsExist)
			{
				Defendant defendant = value.Defendant;
				if (defendant != null)
				{
					string junk;
					DateTime date;
					// The licence state is read from its Key here, so a state with only Text set
					// fails the licence route.
					result = ((TryGetNonEmptyValue(defendant.LastName, out junk) && TryGetNonEmptyValue(defendant.FirstName, out junk) && TryGetNonEmptyValue(defendant.DateOfBirth, out date)) ||
						(TryGetDlNumber(defendant.DLNumber, out junk) && TryGetDlState(defendant.DLState, true, out junk)));
				}
			}
			return result;
		}

		protected override MatchType GetMatchType(Incident value, ScofflawDefendant scofflaw, IDictionary<string, object> additionalData)
		{
			MatchType result = MatchType.None;
			Defendant defendant = value.Defendant;
			if (defendant != null)
			{
				int matchCount = 0;
				string driverLicenseNumber, comparitorDriverLicenseNumber;
				// The state is examined only after both licence numbers are real and equal
				// ignoring case.
				if (TryGetDlNumber(scofflaw.DLNumber, out driverLicenseNumber) &&
					TryGetDlNumber(defendant.DLNumber, out comparitorDriverLicenseNumber) &&
					driverLicenseNumber.Equals(comparitorDriverLicenseNumber, StringComparison.OrdinalIgnoreCase))
				{
					string driverLicenseState, comparitorDriverLicenseState;
					// The scofflaw state may equal either the defendant state's Key or its Text.
					// If the scofflaw state is missing or a placeholder, driverLicenseState stays
					// null and the second String.Equals also fails.
					if ((TryGetDlState(scofflaw.DLState, out driverLicenseState) && TryGetDlState(defendant.DLState, true, out comparitorDriverLicenseState) && driverLicenseState.Equals(comparitorDriverLicenseState, StringComparison.OrdinalIgnoreCase)) ||
						(TryGetDlState(defendant.DLState, false, out comparitorDriverLicenseState) && String.Equals(driverLicenseState, comparitorDriverLicenseState, StringComparison.OrdinalIgnoreCase)))
					{
						matchCount++;
					}
				}

				string lastName, comparitorLastName;
				string firstName, comparitorFirstName;
				DateTime dateOfBirth, comparitorDateOfBirth;
				// Names are compared ignoring case and birth dates by the date part only, so
				// differing times of day still match.
				if (TryGetNonEmptyValue(scofflaw.LastName, out lastName) && TryGetNonEmptyValue(defendant.LastName, out comparitorLastName) && lastName.Equals(comparitorLastName, StringComparison.OrdinalIgnoreCase) &&
					TryGetNonEmptyValue(scofflaw.FirstName, out firstName) && TryGetNonEmptyValue(defendant.FirstName, out comparitorFirstName) && firstName.Equals(comparitorFirstName, StringComparison.OrdinalIgnoreCase) &&
					TryGetNonEmptyValue(scofflaw.DOB, out dateOfBirth) && TryGetNonEmptyValue(defendant.DateOfBirth, out comparitorDateOfBirth) && dateOfBirth.Date == comparitorDateOfBirth.Date)
				{
					matchCount++;
				}

				// For example, a matching licence and state with a different first name gives 1,
				// which is Probable. Agreement on both routes gives 2, which is Exact.
				switch (matchCount)
				{
					case 0:
						result = MatchType.None;
						break;
					case 1:
						result = MatchType.Probable;
						break;
					case 2:
						result = MatchType.Exact;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Passes null additionalData; the override never reads it.
		/// </summary>
		internal MatchType GetMatchType(Incident value, ScofflawDefendant scofflaw)
		{
			return GetMatchType(value, scofflaw, null);
		}

		protected override bool TryGetMatchSelectTemplate(Incident value, IDictionary<string, object> additionalData, out ScofflawDefendant result)
		{
			// A blank template is produced for any non-null incident, so false is returned only
			// when value is null.
			result = (value != null ? new ScofflawDefendant() : null);
			return (result != null);
		}

		private static bool TryGetDlNumber(string value, out string result)
		{
			return TryGetNonEmptyValue(value, out result) && (!_EmptyDlValues.Contains(result, StringComparer.OrdinalIgnoreCase));
		}

		/// <summary>
		/// getKey selects the parameter's Key when true and its Text when false.
		/// </summary>
		private static bool TryGetDlState(IParameter value, bool getKey, out string result)
		{
			return TryGetNonEmptyValue(value, getKey, out result) && (!_EmptyDlStateValues.Contains(result, StringComparer.OrdinalIgnoreCase));
		}

		private static bool TryGetDlState(string value, out string result)
		{
			return TryGetNonEmptyValue(value, out result) && (!_EmptyDlStateValues.Contains(result, StringComparer.OrdinalIgnoreCase));
		}

		private static bool TryGetNonEmptyValue(string value, out string result)
		{
			// An empty string becomes null, but whitespace still counts as a value.
			result = (String.IsNullOrEmpty(value) ? null : value);
			return (result != null);
		}

		private static bool TryGetNonEmptyValue(IParameter value, bool getKey, out string result)
		{
			if (getKey)
			{
				result = (value == null || String.IsNullOrEmpty(value.Key) ? null : value.Key);
			}
			else
			{
				result = (value == null || String.IsNullOrEmpty(value.Text) ? null : value.Text);
			}
			return (result != null);
		}

		/// <summary>
		/// Unwraps a nullable value; with no value, result gets default(T) and false is returned.
		/// </summary>
		private static bool TryGetNonEmptyValue<T>(T? value, out T result)
			where T : struct
		{
			if (value.HasValue == false)
			{
				result = default(T);
				return false;
			}
			result = value.Value;
			return true;
		}

		#endregion
	}
}
