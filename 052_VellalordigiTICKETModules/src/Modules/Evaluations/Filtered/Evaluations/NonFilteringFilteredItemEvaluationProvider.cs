/*
 * Wraps a filtered item collection and a value type into a NonFilteringFilteredItemEvaluation.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations
{
    using System;
    using Vellalor.digiTICKET.Utilities.Providers;

    public class NonFilteringFilteredItemEvaluationProvider
        : AssociatedItemProviderBase<FilteredItemCollection, Type, IEvaluation>, IEvaluationProvider<FilteredItemCollection, Type>
    {
        /// <summary>
        /// Only a null collection makes this return false with a null result; the type is passed
        /// through without checks.
        /// </summary>
        protected override Boolean TryGetValue(FilteredItemCollection value, Type evaluationItemValueType, out IEvaluation result)
        {
            result = value != null ? new NonFilteringFilteredItemEvaluation(evaluationItemValueType, value) : null;

            return result != null;
        }
    }
}
