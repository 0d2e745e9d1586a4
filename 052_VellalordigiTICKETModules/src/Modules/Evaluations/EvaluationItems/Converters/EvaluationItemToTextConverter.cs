/*
 * Matches evaluation items against a text target value and turns items into text for a generic
 * converter base that holds the items, an EvaluationTarget and an optional no-match value. IsMatch
 * compares the target text with an item's value, and TryGetValue renders an item as a string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters
{
    public class EvaluationItemToTextConverter : EvaluationItemToTargetConverterBase<IEvaluationItem, string>
    {
        public EvaluationItemToTextConverter([NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target)
            : base(evaluationItems, target)
        {
        }

        public EvaluationItemToTextConverter([NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target,
                                             string noMatchingValue)
            : base(evaluationItems, target, noMatchingValue)
        {
        }

        protected override bool IsMatch(string targetValue, IEvaluationItem evaluationItem)
        {
            if (evaluationItem == null)
            {
                throw new ArgumentNullException("evaluationItem");
            }
            // The static Equals compares by value, so a string target matches only a string Value
            // with the same text: a Value of int 5 does not match "5", and a null target matches a
            // null Value.
            return Equals(targetValue, evaluationItem.Value);
        }

        protected override bool TryGetValue(IEvaluationItem value, CultureInfo culture, out string result)
        {
            // Formatting a null Value gives an empty string, so any non-null item succeeds and
            // only a null item returns false.
            result = value != null ? string.Format("{0}", value.Value) : null;
            return result != null;
        }
    }
}
