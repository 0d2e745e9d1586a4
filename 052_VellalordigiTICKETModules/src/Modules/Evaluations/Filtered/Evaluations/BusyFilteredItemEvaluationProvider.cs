/*
 * Builds a BusyFilteredItemEvaluation from a filtered item collection and an item value type, and
 * reports success only when both inputs are non-null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations
{
    public class BusyFilteredItemEvaluationProvider : IEvaluationProvider<FilteredItemCollection, Type>
    {
        #region IAssociatedItemProvider<FilteredItemCollection,Type,IEvaluation> Members

        public bool TryGetItem(FilteredItemCollection value, Type evaluationItemValueType, out IEvaluation result)
        {
            // A null collection or null type gives a null result and false instead of an
            // exception.
            result = (value == null || evaluationItemValueType == null)
                         ? null
                         : new BusyFilteredItemEvaluation(evaluationItemValueType, value);
            return result != null;
        }

        #endregion
    }
}
