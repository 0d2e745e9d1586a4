/*
 * Enumerates a court date rule with a single date: every request for a following date is answered
 * with DateTime.MaxValue.
 */
using System;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.CourtDateRuleEnumerators
{
    class SingleCourtDateRuleEnumerator : CourtDateRuleEnumerator
    {
        public SingleCourtDateRuleEnumerator([NotNull] ICourtDateRule rule) : base(rule) { }

        protected override DateTime GetNext(DateTime previous)
        {
            return DateTime.MaxValue;
        }
    }
}
