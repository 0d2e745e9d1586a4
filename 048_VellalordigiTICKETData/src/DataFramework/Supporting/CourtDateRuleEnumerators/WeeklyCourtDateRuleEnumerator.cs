/*
 * Steps a weekly court date rule one day at a time, over days that are in both the rule's days of
 * week and its work days, and jumps over skipped weeks after each Saturday.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
	class WeeklyCourtDateRuleEnumerator : IncrementingCourtDateRuleEnumerator
	{
		#region Private Fields

		private TimeSpan _WeeksMinus1Plus1Day;

		#endregion

		#region Constructors: Public

		public WeeklyCourtDateRuleEnumerator([NotNull] ICourtDateRule rule)
			: base(rule, TimeSpan.FromDays(1), rule.GetDaysOfWeekBitArray().And(rule.GetWorkDaysBitArray()))
		{
			if (rule == null)
				throw new ArgumentNullException("rule");
			// Week 1 gives 1 day, so Saturday steps to Sunday; week 2 gives 8 days, skipping one
			// whole week.
			_WeeksMinus1Plus1Day = TimeSpan.FromDays((rule.GetWeek() - 1) * 7 + 1);
		}

		#endregion

		#region Overriden Methods

		protected override DateTime GetNext(DateTime previous)
		{
			return previous.DayOfWeek == DayOfWeek.Saturday ? previous + _WeeksMinus1Plus1Day : base.GetNext(previous);
		}
		#endregion
	}
}
