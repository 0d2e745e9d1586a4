using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	///	Extension methods for <see cref="ICourtDateRule"/>
	/// </summary>
	public static class CourtDateRuleExtends
	{
		/// <summary>
		/// These arrays are shared by every rule through GetWorkDaysBitArray.
		/// </summary>
		internal static readonly BitArray FiveDayWorkWeekBitArray = GetFiveDayWorkWeekBitArray();
		internal static readonly BitArray SevenDayWorkWeekBitArray = new BitArray(7, true);

		internal const DaysOfWeek FIVE_DAY_WORK_WEEK = DaysOfWeek.Monday | DaysOfWeek.Tuesday | DaysOfWeek.Wednesday | DaysOfWeek.Thursday | DaysOfWeek.Friday;
		internal const DaysOfWeek SEVEN_DAY_WORK_WEEK = FIVE_DAY_WORK_WEEK | DaysOfWeek.Saturday | DaysOfWeek.Sunday;

		/// <summary>
		/// Returns an enumerator that enumerates currt dates to the specified rule
		/// </summary>
		/// <param name="source">Court date rule</param>
		/// <returns></returns>
		public static IEnumerator<DateTime> CreateEnumerator([NotNull] this ICourtDateRule source)
		{
#pragma warning disable 618
			return CourtDateRuleEnumerator.Create(source);
#pragma warning restore 618
		}

		/// <summary>
		/// Retuns all court dates from the specified rule between specified start and end dates
		/// </summary>
		/// <param name="source">Court date rule</param>		
		/// <returns></returns>
		public static IEnumerable<DateTime> GetCourtDates([NotNull] this ICourtDateRule source)
		{
			// This check runs on the first MoveNext and not at the call, because the method is an
			// iterator.
			if (source == null) throw new ArgumentNullException("source");

			using (IEnumerator<DateTime> enumerator = source.CreateEnumerator())
			{
				while (enumerator.MoveNext())
					yield return enumerator.Current;
			}
		}

		internal static RangeBase<DateTime> GetDateRange([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");
			// Both ends are required; an open-ended rule has no range.
			if (!source.StartDate.HasValue) throw new ArgumentException("StartDate is null");
			if (!source.EndDate.HasValue) throw new ArgumentException("EndDate is null");

			// The range ends at the time of day on the end day, so a sitting on the last day falls
			// inside it.
			return new RangeBase<DateTime>(source.GetStartDay(), source.GetEndDay().Add(source.TimeOfDay));
		}

		internal static DateTime GetStartDay([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (!source.StartDate.HasValue) throw new ArgumentException("StartDate is null");

			return source.StartDate.Value.Date;
		}

		internal static DateTime GetEndDay([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (!source.EndDate.HasValue) throw new ArgumentException("EndDate is null");

			return source.EndDate.Value.Date;
		}

		internal static int GetDay([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetValue(source.Day, "Day");
		}

		internal static DaysOfWeek GetDaysOfWeek([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetValue(source.DaysOfWeek, "DaysOfWeek");
		}

		internal static BitArray GetDaysOfWeekBitArray([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			DaysOfWeek enabledDays = source.GetDaysOfWeek();
			// Bit index follows DayOfWeek order, where 0 is Sunday and 6 is Saturday. This matches
			// the work-week arrays.
			return new BitArray(new[] { (enabledDays & DaysOfWeek.Sunday) == DaysOfWeek.Sunday, (enabledDays & DaysOfWeek.Monday) == DaysOfWeek.Monday, (enabledDays & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday, (enabledDays & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday, (enabledDays & DaysOfWeek.Thursday) == DaysOfWeek.Thursday, (enabledDays & DaysOfWeek.Friday) == DaysOfWeek.Friday, (enabledDays & DaysOfWeek.Saturday) == DaysOfWeek.Saturday });
		}

		internal static string GetDescription([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			string description;

			switch (source.Recurrence.GetValueOrDefault())
			{
				case Recurrence.None:
					// A non-recurring rule with Docket 0 is described as a non-working day.
					description = (source.Docket == 0) ? "Non-working " : "Only ";
					break;

				case Recurrence.Daily:
					switch (source.GetPatternDaily())
					{
						case PatternDaily.Every:
							int day = source.GetDay();
							description = (day != 1) ? string.Format(CultureInfo.InvariantCulture, "Every {0} days ", day) : "Every day ";
							break;

						case PatternDaily.Weekdays:
							description = "Every weekday ";
							break;

						default:
							throw new InvalidOperationException();
					}
					break;

				case Recurrence.Weekly:
				{
					int w = source.GetWeek();
					DaysOfWeek daysOfWeek = source.GetDaysOfWeek();

					description = (w != 1) ? string.Format(CultureInfo.InvariantCulture, "Every {0} weeks on {1} ", w, daysOfWeek) : string.Format(CultureInfo.InvariantCulture, "Every week on {0} ", daysOfWeek);
					break;
				}

				case Recurrence.Monthly:
				{
					int m = source.GetMonth();

					switch (source.GetPatternMonthly())
					{
						case PatternMonthly.Day_X_of_Every_Y_Month:
						{
							int d = source.GetDay();
							string ordinalSuffix = d.ToOrdinalSuffix();

							description = (m != 1) ? string.Format(CultureInfo.InvariantCulture, "Every {0} months on the {1}{2} ", m, d, ordinalSuffix) : string.Format(CultureInfo.InvariantCulture, "Every month on the {0}{1} ", d, ordinalSuffix);
							break;
						}
						case PatternMonthly.The_X_of_Every_Y_Month:
						{
							WeekOfMonth weekOfMonth = source.GetWeekOfMonth();
							DaysOfWeek daysOfWeek = source.GetDaysOfWeek();
							description = (m != 1) ? string.Format(CultureInfo.InvariantCulture, "The {0} {1} of every {2} month ", weekOfMonth, daysOfWeek, m) : string.Format(CultureInfo.InvariantCulture, "The {0} {1} of every month ", weekOfMonth, daysOfWeek);
							break;
						}
						default:
							throw new InvalidOperationException();
					}
					break;
				}
				default:
					throw new InvalidOperationException();
			}

			TimeSpan time = source.TimeOfDay;

			// The start and end days are written with the "d" format under the invariant culture,
			// giving month/day/year. Minutes are padded to two digits, for example 9:05.
			description += string.Format(CultureInfo.InvariantCulture, "at {0}:{1:D2}, from {2:d} to {3:d}", time.Hours, time.Minutes, source.GetStartDay(), source.GetEndDay());

			return description;
		}

		/// <summary>
		/// Gets all rules for the given day
		/// </summary>
		/// <param name="rules">Court date rules</param>
		/// <param name="day">Day</param>
		/// <returns></returns>
		public static IEnumerable<ICourtDateRule> GetRulesForDay(this IEnumerable<ICourtDateRule> rules, DateTime day)
		{
			// Only the calendar day is compared; any time on the argument is ignored.
			day = day.Date;

			// No extra rules and no dockets are passed in, so only the given rules are considered.
			using (IEnumerator<CourtDateAndRule> enumerator = new CourtDateAndRuleEnumerator(rules, new ICourtDateRule[0], Enumerator<CourtDocket>.Empty))
			{
				while (enumerator.MoveNext())
				{
					CourtDateAndRule rule = enumerator.Current;
					if (rule == null) throw new InvalidOperationException();

					DateTime dt = rule.Date.Date;
					// The enumerator yields dates in ascending order across all rules. The loop
					// stops at the first later day, so rules that occur after the day are not read
					// any further.
					if (dt == day)
						yield return rule.Rule;
					else if (dt > day)
						break;
				}
			}
		}

		private static TEnum GetEnum<TEnum>(int value)
			where TEnum : struct
		{
			// Enum.IsDefined checks for an exact defined value, so a combination of flags that has
			// no name of its own would be rejected.
			if (!Enum.IsDefined(typeof(TEnum), value))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid {0} value '{1}'", typeof(TEnum).Name, value));

			return (TEnum)Enum.ToObject(typeof(TEnum), value);
		}

		private static BitArray GetFiveDayWorkWeekBitArray()
		{
			var bitArray = new BitArray(7, true);
			// Indexes 0 and 6 are Sunday and Saturday in DayOfWeek order, so this clears the
			// weekend.
			bitArray[0] = bitArray[6] = false;

			return bitArray;
		}

		/// <summary>
		/// Creates an object that can help determine how to modify the specified court rule, based on the specified court date
		/// </summary>
		/// <param name="source">Court rule</param>
		/// <param name="courtDate">Court date</param>
		/// <param name="isSingleInstance">Determines whether the modification is for a single instance of the rule, or to the entire rule, when rule is recurring</param>
		/// <returns></returns>
		public static ModifyCourtDateRuleInfo GetModifyCourtDateRuleInfo([NotNull] this ICourtDateRule source, DateTime courtDate, bool isSingleInstance)
		{
			if (source == null) throw new ArgumentNullException("source");

			ModifyCourtDateRuleInfo modifyCourtDateRuleInfo;
			if (source.IsRecurring)
			{
				modifyCourtDateRuleInfo = isSingleInstance
					? GetModifyCourtDateRuleInfoEditSingle(source, courtDate)
					: GetModifyCourtDateRuleInfoEditSeries(source, courtDate);
			}
			else
			{
				// A non-recurring rule is never split. A clone is returned so that the caller
				// edits a copy and not the source.
				var clone = source.Clone();
				modifyCourtDateRuleInfo = new ModifyCourtDateRuleInfo(clone, new ICourtDateRule[0]);
			}
			return modifyCourtDateRuleInfo;
		}

		private static ModifyCourtDateRuleInfo GetModifyCourtDateRuleInfoEditSeries(ICourtDateRule rule, DateTime courtDateTime)
		{
			if (rule == null) throw new ArgumentNullException("rule");
			if (!rule.IsRecurring) throw new ArgumentOutOfRangeException("rule", "Rule is not recurring");

			DateTime startDate = courtDateTime.Date;

			var changedRules = new List<ICourtDateRule>();
			var courtDateRuleToEdit = (CourtDateRule)rule.Clone();
			// The series now starts on the day of the chosen sitting, and its time comes from
			// courtDateTime.
			courtDateRuleToEdit.StartDate = startDate;
			courtDateRuleToEdit.Time = courtDateTime;

			// need to check if there were previous times before the court date, if there were, create a new rule for them
			DateTime lastCourtDateTime;
			// An edit to the series applies from the chosen sitting onwards. Earlier sittings are
			// split off into a copy that ends on the day of the last one before it.
			if (TryGetLastCourtDateTimeBefore(rule, courtDateTime, out lastCourtDateTime))
			{
				// created new rule using previous dates
				var oldDates = (CourtDateRule)rule.Clone();
				oldDates.EndDate = lastCourtDateTime.Date;
				changedRules.Add(oldDates);

				// reset rule here, if the new dates cross any previous dates, the new court date will be part of the new rule any way
				// the old rule will on court on the previous dates.
				courtDateRuleToEdit.CourtDateRuleId = 0;
			}

			return new ModifyCourtDateRuleInfo(courtDateRuleToEdit, changedRules.ToArray());
		}

		private static ModifyCourtDateRuleInfo GetModifyCourtDateRuleInfoEditSingle(ICourtDateRule rule, DateTime courtDateTime)
		{
			if (rule == null) throw new ArgumentNullException("rule");
			if (!rule.IsRecurring) throw new ArgumentOutOfRangeException("rule", "Rule is not recurring");

			var changedRules = new List<ICourtDateRule>();
			DateTime startDate = courtDateTime.Date;

			// turn the existing rule into a the single instance of the edited court date
			var courtDateRuleToEdit = (CourtDateRule)rule.Clone();
			// The edited sitting becomes a one-day, non-recurring rule. Start and end are both the
			// court day, with the time carried by Time.
			courtDateRuleToEdit.StartDate = courtDateRuleToEdit.EndDate = startDate;
			courtDateRuleToEdit.Time = courtDateTime;
			courtDateRuleToEdit.Recurrence = Recurrence.None;
			// Every recurrence field is cleared so that a stale pattern cannot be read from a rule
			// whose Recurrence is None.
			courtDateRuleToEdit.Pattern = null;
			courtDateRuleToEdit.Day = null;
			courtDateRuleToEdit.Month = null;
			courtDateRuleToEdit.Week = null;
			courtDateRuleToEdit.DaysOfWeek = null;
			courtDateRuleToEdit.WeekOfMonth = null;

			// need to check if there were previous times before the court date, if there were, create a new rule for them
			DateTime lastCourtDateTime;
			// Sittings before the edited one stay in a copy of the original rule that ends on the
			// day of the last earlier sitting. For example, a daily rule from the 1st to the 10th,
			// edited on the 5th, becomes 1st–4th (old), 5th (edited) and 6th–10th (new).
			if (TryGetLastCourtDateTimeBefore(rule, courtDateTime, out lastCourtDateTime))
			{
				// create new rule using previous dates
				var oldDates = (CourtDateRule)rule.Clone();
				oldDates.EndDate = lastCourtDateTime.Date;
				changedRules.Add(oldDates);

				// reset rule here, if the new dates cross any previous dates, the new court dates will be part of the new rule any way
				// the old rule will on court on the previous dates.
				courtDateRuleToEdit.CourtDateRuleId = 0;
			}

			DateTime firstCourtDateTime;
			if (TryGetFirstCourtDateTimeAfter(rule, courtDateTime, out firstCourtDateTime))
			{
				// create new rule using next dates
				var newDates = (CourtDateRule)rule.Clone();
				// The rule for the later sittings is always new, so it never takes an existing id.
				newDates.CourtDateRuleId = 0;
				// Only the start moves; the end date and the pattern are inherited from the
				// original rule.
				newDates.StartDate = firstCourtDateTime.Date;
				changedRules.Add(newDates);
			}

			return new ModifyCourtDateRuleInfo(courtDateRuleToEdit, changedRules.ToArray());
		}

		internal static int GetMonth([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetValue(source.Month, "Month");
		}

		internal static PatternDaily GetPatternDaily([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetEnum<PatternDaily>(GetValue(source.Pattern, "Pattern"));
		}

		internal static PatternMonthly GetPatternMonthly([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetEnum<PatternMonthly>(GetValue(source.Pattern, "Pattern"));
		}

		private static T GetValue<T>(T? value, string name)
			where T : struct
		{
			if (value == null) throw new ArgumentException(name + " is null");
			// A zero or default value counts as missing, the same as null. For example, a Day,
			// Week or Month of 0 is rejected here.
			if (value.Value.Equals(default(T))) throw new ArgumentException(name + " is empty");

			return value.Value;
		}

		internal static int GetWeek([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetValue(source.Week, "Week");
		}

		internal static WeekOfMonth GetWeekOfMonth([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return GetValue(source.WeekOfMonth, "WeekOfMonth");
		}

		internal static DaysOfWeek GetWorkDays([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			return source.Is5DayWeek ? FIVE_DAY_WORK_WEEK : SEVEN_DAY_WORK_WEEK;
		}

		internal static BitArray GetWorkDaysBitArray([NotNull] this ICourtDateRule source)
		{
			if (source == null) throw new ArgumentNullException("source");

			// The shared static arrays are returned, not copies. A caller that writes to the
			// result changes them for every rule.
			return source.Is5DayWeek ? FiveDayWorkWeekBitArray : SevenDayWorkWeekBitArray;
		}

		private static bool TryGetFirstCourtDateTimeAfter(ICourtDateRule rule, DateTime courtDateTime, out DateTime result)
		{
			if (rule == null) throw new ArgumentNullException("rule");
			if (!rule.IsRecurring) throw new ArgumentOutOfRangeException("rule", "Rule is not recurring");

			result = DateTime.MinValue;

			IEnumerable<DateTime> courtDates = rule.GetCourtDates();

			foreach (DateTime day in courtDates)
			{
				// The date and time of day are split and joined again, so the value compared is
				// the full timestamp and not just the day.
				DateTime dateTime = day.Date.Add(day.TimeOfDay);
				// Strictly later only: the edited sitting itself never becomes the start of the
				// following rule.
				if (dateTime > courtDateTime)
				{
					result = dateTime;
					break;
				}
			}

			return result != DateTime.MinValue;
		}

		private static bool TryGetLastCourtDateTimeBefore(ICourtDateRule rule, DateTime courtDateTime, out DateTime result)
		{
			if (rule == null) throw new ArgumentNullException("rule");
			if (!rule.IsRecurring) throw new ArgumentOutOfRangeException("rule", "Rule is not recurring");

			result = DateTime.MinValue;

			IEnumerable<DateTime> courtDates = rule.GetCourtDates();

			foreach (DateTime day in courtDates)
			{
				// Court dates are generated in ascending order, so the first one at or after
				// courtDateTime ends the scan and result keeps the latest earlier date. A date
				// equal to courtDateTime is not counted as before it.
				DateTime dateTime = day.Date.Add(day.TimeOfDay);
				if (dateTime >= courtDateTime)
					break;

				result = dateTime;
			}

			// DateTime.MinValue doubles as the not-found marker, so a rule whose only earlier date
			// is DateTime.MinValue would report false.
			return result != DateTime.MinValue;
		}
	}

	/// <summary>
	/// Data class to inform a caller how they should modify the specified court rule
	/// </summary>
	public class ModifyCourtDateRuleInfo
	{
		/// <summary>
		/// Rules that need to be modified, in addition to the Modify Court Date Rule, due to the change
		/// </summary>
		public ICourtDateRule[] ChangedRules { get; private set; }

		/// <summary>
		/// Court rule that needs to modified by the caller
		/// </summary>
		public ICourtDateRule ModifyRule { get; private set; }

		/// <summary>
		/// Initialises a new instance of the ModifyCourtDateRuleInfo class
		/// </summary>
		/// <param name="modifyRule">Modify court date rule</param>
		/// <param name="changedRules">Changed court date rules</param>
		public ModifyCourtDateRuleInfo(ICourtDateRule modifyRule, ICourtDateRule[] changedRules)
		{
			this.ModifyRule = modifyRule;
			this.ChangedRules = changedRules;
		}
	}
}
