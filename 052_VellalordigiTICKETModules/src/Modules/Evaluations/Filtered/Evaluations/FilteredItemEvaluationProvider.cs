namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations
{
    using System;

    using Vellalor.digiTICKET.Utilities.Providers;

    /// <summary>
    ///     Represents a provider which will return an <see cref="IEvaluation" /> object for a provided
    ///     <see cref="Object" /> typed instance and a specified <see cref="Type" /> which is a non-
    ///     <see langword="null" /> value and can be assigned the <see cref="FilteredItemCollection.ValueType" />.
    /// </summary>
    public class FilteredItemEvaluationProvider : AssociatedItemProviderBase<FilteredItemCollection, Type, IEvaluation>,
                                                  IEvaluationProvider<FilteredItemCollection, Type>
    {
        /// <summary>
        ///     Gets an <see cref="IEvaluation" /> created from the specified parameters.
        /// </summary>
        protected override bool TryGetValue(FilteredItemCollection value, Type evaluationItemValueType, out IEvaluation result)
        {
            // Either argument being null produces no evaluation and a false return rather than an
            // exception.
            result = value != null && evaluationItemValueType != null
                         ? new FilteredItemEvaluation(evaluationItemValueType, value)
                         : null;

            return result != null;
        }
    }
}
