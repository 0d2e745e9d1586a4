/*
 * Walks a rule's court dates at a fixed step of GetDay() days, handing that step to the
 * incrementing base enumerator.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators {
	internal class DailyEveryCourtDateRuleEnumerator : IncrementingCourtDateRuleEnumerator {
		/// <summary>
		/// A day value of 3 becomes a TimeSpan of three days.
		/// </summary>
		public DailyEveryCourtDateRuleEnumerator( [NotNull] ICourtDateRule rule ) : base( rule, TimeSpan.FromDays( rule.GetDay() ) ) {
		}
	}
}
