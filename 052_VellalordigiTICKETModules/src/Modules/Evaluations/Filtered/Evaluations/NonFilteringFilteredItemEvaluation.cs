/*
 * An evaluation that never filters: IsValid is always true, and the Filter of its item collection
 * is set to null at construction and on every filter request, ignoring the ids passed in.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations {
    using System;
    using System.Collections.Generic;

    public class NonFilteringFilteredItemEvaluation : FilteredItemEvaluation {
        public override bool IsValid => true;

        public NonFilteringFilteredItemEvaluation(Type evaluationItemValueType, FilteredItemCollection filteredItems) : base(evaluationItemValueType, filteredItems) {
            filteredItems.Filter = null;
        }

        protected override void OnSetFilter(IEnumerable<int> ids) {
            FilteredItems.Filter = null;
        }
    }
}
