/*
 * Provides two abstract WPF IValueConverter bases that translate between evaluation items and
 * target values. The one-parameter form passes values through unchanged, swapping null for a
 * configured no-match value and back again. The three-parameter form converts in two hops through
 * an intermediate TTemp: Convert goes from item to TTemp to target value, and ConvertBack goes
 * from target value to TTemp and then picks an item by testing each entry of EvaluationItems with
 * IsMatch. Subclasses supply IsMatch and the three abstract TryGetValue overloads, and the
 * properties are set only by the constructors.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters
{
    public abstract class EvaluationItemToTargetConverterBase< TBothValue > : IValueConverter
    {
        #region Interface IValueConverter
        #region Implemented Members

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes the no-match value; any other value must already be a TBothValue, or
            // the cast throws InvalidCastException.
            return value == null ? NoMatchingEvaluationValue : (TBothValue)value;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TBothValue result;
            // The no-match value is treated like null, so converting it back yields
            // default(TBothValue) rather than the value itself.
            if (value == null || Equals(value, NoMatchingEvaluationValue))
            {
                result = default(TBothValue);
            }
            else
            {
                result = (TBothValue)value;
            }
            return result;
        }

        #endregion
        #endregion

        protected EvaluationItemToTargetConverterBase(
            [NotNull] IEvaluation evaluation,
            [NotNull] EvaluationTarget target,
            TBothValue noMatchingEvaluationValue)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (evaluation == null)
            {
                throw new ArgumentNullException("evaluation");
            }
            Target = target;
            Evaluation = evaluation;
            NoMatchingEvaluationValue = noMatchingEvaluationValue;
        }

        /// <summary>
        /// Uses default(TBothValue) as the no-match value, for example null for a reference type or
        /// 0 for int.
        /// </summary>
        protected EvaluationItemToTargetConverterBase([NotNull] IEvaluation evaluation, [NotNull] EvaluationTarget target)
            : this(evaluation, target, default(TBothValue))
        {
        }

        protected IEvaluation Evaluation { get; private set; }

        protected TBothValue NoMatchingEvaluationValue { get; private set; }

        protected EvaluationTarget Target { get; private set; }
    }

    public abstract class EvaluationItemToTargetConverterBase< TEvaluationItem,
                                                               TTemp,
                                                               TTargetValue > : IValueConverter
        where TEvaluationItem : IEvaluationItem
    {
        #region Interface IValueConverter
        #region Implemented Members

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TTargetValue result;
            TTemp temp;
            // Every hop must succeed and the intermediate must not be null; a null input or any
            // failed hop yields NoMatchingValue. The second call binds to the abstract
            // TTemp-to-TTargetValue overload because result is declared as TTargetValue.
            return value != null && TryGetValue( (TEvaluationItem)value, culture, out temp ) && !Equals( temp, null )
                   && TryGetValue( temp, culture, out result )
                   ? result
                   : NoMatchingValue;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TEvaluationItem result;
            TTemp temp;
            // Mirrors Convert in reverse: the second TryGetValue binds to the virtual matching
            // overload because result is a TEvaluationItem, and null, the no-match value or any
            // failed hop gives default(TEvaluationItem).
            return ( value == null || Equals( value, NoMatchingValue ) || !TryGetValue( (TTargetValue)value, culture, out temp )
                     || Equals( temp, null ) || !TryGetValue( temp, culture, out result ) )
                   ? default(TEvaluationItem)
                   : result;
        }

        #endregion
        #endregion

        protected EvaluationItemToTargetConverterBase(
            [NotNull] IEnumerable< TEvaluationItem > evaluationItems,
            [NotNull] EvaluationTarget target,
            TTargetValue noMatchingValue)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (evaluationItems == null)
            {
                throw new ArgumentNullException("evaluationItems");
            }
            Target = target;
            EvaluationItems = evaluationItems;
            NoMatchingValue = noMatchingValue;
        }

        protected EvaluationItemToTargetConverterBase(
            [NotNull] IEnumerable< TEvaluationItem > evaluationItems,
            [NotNull] EvaluationTarget target)
            : this(evaluationItems, target, default(TTargetValue))
        {
        }

        protected IEnumerable< TEvaluationItem > EvaluationItems { get; private set; }

        protected TTargetValue NoMatchingValue { get; private set; }

        protected EvaluationTarget Target { get; private set; }

        protected abstract bool IsMatch([NotNull] TTemp value, [NotNull] TEvaluationItem evaluationItem);

        /// <summary>
        /// Scans EvaluationItems in order and chooses by how many entries were collected: none
        /// gives default, one gives that entry, and several are handed to the fallback item, which
        /// then becomes the result.
        /// </summary>
        protected virtual bool TryGetValue(TTemp value, CultureInfo culture, out TEvaluationItem result)
        {
            var matchingItems = new List<TEvaluationItem>();
            IFallbackEvaluationItem<TEvaluationItem> fallbackEvaluationItem = null;
            foreach (var item in EvaluationItems)
            {
                // The first IFallbackEvaluationItem seen is added whether or not it matches,
                // because the successful assignment short-circuits IsMatch; later fallback items
                // are added only when IsMatch accepts them. Example: items A, F (fallback), B with
                // A and B matching collect [A, F, B].
                if (( fallbackEvaluationItem == null && ( fallbackEvaluationItem = item as IFallbackEvaluationItem< TEvaluationItem > ) != null ) || IsMatch(value, item))
                {
                    matchingItems.Add(item);
                }
            }
            switch (matchingItems.Count)
            {
            case 0:
                result = default(TEvaluationItem);
                break;
            // A fallback item collected on its own with no real match also lands here and is
            // returned as the single result.
            case 1:
                result = matchingItems[ 0 ];
                break;
            // Continuing the example, three entries make F receive [A, F, B] and be returned;
            // several entries with no fallback present throw instead.
            default:
                if (fallbackEvaluationItem == null)
                {
                    throw new InvalidOperationException("Unable to locate filtered value");
                }
                fallbackEvaluationItem.SetMatchingItems(matchingItems);
                result = (TEvaluationItem)fallbackEvaluationItem;
                break;
            }
            // Success means a non-default item was chosen, so an entry equal to
            // default(TEvaluationItem) also reports failure.
            return !Equals(result, default(TEvaluationItem));
        }

        /// <summary>
        /// These three overloads differ only in parameter and out types, so each call picks one by
        /// the declared type of its out variable.
        /// </summary>
        protected abstract bool TryGetValue([NotNull] TTemp value, CultureInfo culture, out TTargetValue result);

        protected abstract bool TryGetValue([NotNull] TTargetValue value, CultureInfo culture, out TTemp result);

        protected abstract bool TryGetValue([NotNull] TEvaluationItem value, CultureInfo culture, out TTemp result);
    }
}
