/*
 * Checks whether an integer falls inside the number ranges held by an evaluation item, and
 * converts between the target's string value and Int32 for the inherited converter base. The
 * string-to-number direction always reads the evaluation target, never the item that is passed in.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Parsing;

    public class EvaluationItemToNumberRangeConverter
        : EvaluationItemToTargetConverterBase<IEvaluationItem, Int32, String>
    {
        public EvaluationItemToNumberRangeConverter(
            [NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target)
            : base(evaluationItems, target)
        {
        }

        public EvaluationItemToNumberRangeConverter(
            [NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target, String noMatchingValues)
            : base(evaluationItems, target, noMatchingValues)
        {
        }

        /// <summary>
        /// The item's Value must be a NumberRangeCollection, or the cast throws
        /// InvalidCastException. The result is whatever Contains reports for the value.
        /// </summary>
        protected override bool IsMatch(Int32 value, IEvaluationItem evaluationItem)
        {
            if (evaluationItem == null)
            {
                throw new ArgumentNullException("evaluationItem");
            }

            NumberRangeCollection numberRanges = (NumberRangeCollection)evaluationItem.Value;

            return numberRanges.Contains(value);
        }

        /// <summary>
        /// The culture argument is ignored, and parsing goes through the shared Parse helper, so
        /// the result does not vary by culture here.
        /// </summary>
        protected override bool TryGetValue(String value, CultureInfo culture, out Int32 result)
        {
            return Parse.TryParse(value, out result);
        }

        /// <summary>
        /// The item argument is unused: the target's Value is cast to String, which throws if it
        /// holds another type. So every item yields the same number.
        /// </summary>
        protected override bool TryGetValue(IEvaluationItem value, CultureInfo culture, out Int32 result)
        {
            return TryGetValue((String)this.Target.Value, culture, out result);
        }

        protected override bool TryGetValue(Int32 value, CultureInfo culture, out String result)
        {
            // Always succeeds; for example 42 becomes "42".
            result = value.ToString();

            return true;
        }
    }
}
