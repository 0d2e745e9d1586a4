/*
 * Steps through a court date rule one day at a time, handing the base class the five-day work-week
 * bit array from CourtDateRuleExtends.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
	internal class DailyWeekDaysCourtDateRuleEnumerator : IncrementingCourtDateRuleEnumerator
	{
		public DailyWeekDaysCourtDateRuleEnumerator([NotNull] ICourtDateRule rule)
			: base(rule, TimeSpan.FromDays(1), CourtDateRuleExtends.FiveDayWorkWeekBitArray)
		{
		}
	}
}
