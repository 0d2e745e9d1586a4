/*
 * Produces successive court dates by adding one fixed TimeSpan to the previous date. An optional
 * work-day BitArray is handed to CourtDateRuleEnumerator as given.
 */
using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
	abstract class IncrementingCourtDateRuleEnumerator : CourtDateRuleEnumerator
	{
		#region Private Fields

		readonly TimeSpan _IncrementAmount;

		#endregion

		#region Constructors: Protected

		protected IncrementingCourtDateRuleEnumerator([NotNull] ICourtDateRule rule, TimeSpan incrementAmount)
			: base(rule)
		{
			_IncrementAmount = incrementAmount;
		}

		protected IncrementingCourtDateRuleEnumerator([NotNull] ICourtDateRule rule, TimeSpan incrementAmount, BitArray validWorkDays)
			: base(rule, validWorkDays)
		{
			_IncrementAmount = incrementAmount;
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// With a one-day increment, a previous date on a Monday yields the Tuesday after it.
		/// </summary>
		protected override DateTime GetNext(DateTime previous)
		{
			return previous + _IncrementAmount;
		}

		#endregion
	}
}
