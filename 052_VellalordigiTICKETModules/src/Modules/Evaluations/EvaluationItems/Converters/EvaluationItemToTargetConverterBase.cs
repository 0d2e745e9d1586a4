/*
 * Base for WPF value converters that map between evaluation items and target values. Convert hands
 * a non-null item to the subclass's TryGetValue to derive its target value. ConvertBack scans
 * EvaluationItems with the subclass's IsMatch and returns the one matching item, or, when several
 * match, a fallback item that is given all the matches. When nothing is found, Convert yields
 * NoMatchingValue and ConvertBack yields the default item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters
{
    public abstract class EvaluationItemToTargetConverterBase<TEvaluationItem, TTargetValue> : System.Windows.Data.IValueConverter where TEvaluationItem : IEvaluationItem
    {
        private IEnumerable<TEvaluationItem> _EvaluationItems;
        private TTargetValue _NoMatchingValue;
        private EvaluationTarget _Target;

        protected IEnumerable<TEvaluationItem> EvaluationItems
        {
            get { return _EvaluationItems; }
            private set { _EvaluationItems = value; }
        }

        protected TTargetValue NoMatchingValue
        {
            get { return _NoMatchingValue; }
            private set { _NoMatchingValue = value; }
        }

        protected EvaluationTarget Target
        {
            get { return _Target; }
            private set { _Target = value; }
        }

        protected abstract Boolean IsMatch([NotNull] TTargetValue targetValue, [NotNull] TEvaluationItem evaluationItem);

        protected abstract Boolean TryGetValue([CanBeNull] TEvaluationItem value, CultureInfo culture, out TTargetValue result);

        /// <summary>
        /// Both arguments are required. The item sequence is kept as given and enumerated again on
        /// each ConvertBack.
        /// </summary>
        protected EvaluationItemToTargetConverterBase([NotNull] IEnumerable<TEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target, TTargetValue noMatchingValue)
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

        /// <summary>
        /// NoMatchingValue becomes default(TTargetValue), for example null for a reference type.
        /// </summary>
        protected EvaluationItemToTargetConverterBase([NotNull] IEnumerable<TEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target)
			: this(evaluationItems, target, default(TTargetValue))
        {
        }

        #region IValueConverter

        /// <summary>
        ///  This contains the way the value is converting from the evualuation item to the target value 
        /// </summary>
        /// <param name="value"></param>  
        /// <returns>returns noMatchingValue if value is null</returns> 
        public virtual Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            TTargetValue targetValue;
            // Null input, or a TryGetValue that fails, yields NoMatchingValue. A non-null value
            // that is not a TEvaluationItem throws InvalidCastException at the cast.
            return value != null && TryGetValue((TEvaluationItem)value, culture, out targetValue) ? targetValue : NoMatchingValue;
        }

        public virtual Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            TEvaluationItem result;
            // A value equal to NoMatchingValue maps back to the default item without any search.
            return value != null && !Equals(value, NoMatchingValue) && TryGetValue((TTargetValue)value, culture, out result) ? result : default(TEvaluationItem);
        }

        #endregion

        protected virtual Boolean TryGetValue([CanBeNull] TTargetValue value, CultureInfo culture, out TEvaluationItem result)
        {
            var filtered = new List<TEvaluationItem>();
            IFallbackEvaluationItem<TEvaluationItem> fallback = null;

            foreach (var evaluationItem in EvaluationItems)
            {
                // The first item that is an IFallbackEvaluationItem is captured and skipped,
                // whatever its position, and any later fallback item is tested with IsMatch like
                // the rest. A null value skips every item, so nothing is matched.
                if ((fallback == null && (fallback = evaluationItem as IFallbackEvaluationItem<TEvaluationItem>) != null) || Equals(value, null) || !IsMatch(value, evaluationItem))
                {
                    continue;
                }

                filtered.Add(evaluationItem);
            }

            switch (filtered.Count)
            {
                case 0:
                    result = default(TEvaluationItem);
                    break;
                case 1:
                    result = filtered[0];
                    break;
                // Example: items [F, A, B], with F the fallback and A and B matching, give
                // filtered [A, B]. F receives both through SetMatchingItems and is returned in
                // their place. With several matches and no fallback, the call throws.
                default:
                    Debug.Assert(fallback != null);
                    if (fallback == null)
                    {
                        throw new InvalidOperationException("Unable to locate filtered value");
                    }

                    fallback.SetMatchingItems(filtered);
                    result = (TEvaluationItem)(Object)fallback;
                    break;
            }

            // When TTargetValue is a reference type its default is null, so this returns false
            // exactly when result is null.
            return !Equals(result, default(TTargetValue));
        }
    }
}
