/*
 * Binds a text control to an evaluation of distinct values. Display always shows the control's
 * current text. Typed text is turned back into a distinct value by collecting the ids of every
 * item the comparer matches.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using Vellalor.digiTICKET.Modules.Utils.Evaluations;
using Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues;
using Vellalor.digiTICKET.Controls;

namespace Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.EvaulationBuilders.EvaluationBindingConverters {
    internal class TextEvaluationBindingConverter : IValueConverter, IValueConverterAndParameter {
        private readonly INormalizedControl _Control;
        private readonly IComparer _ValueComparer;
        private readonly IEvaluation<IDistinctValue> _Evaluation;

        public TextEvaluationBindingConverter(INormalizedControl control, IComparer valueComparer, IEvaluation<IDistinctValue> evaluation) {
            _Control = control;
            _ValueComparer = valueComparer;
            _Evaluation = evaluation;
        }

        /// <summary>
        /// The cast throws if the binding supplies anything other than an IDistinctValue or null.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return GetDisplayValue((IDistinctValue)value, culture);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return GetDistinctValue((string)value, culture);
        }

        /// <summary>
        /// The converter is its own converter and needs no parameter.
        /// </summary>
        public IValueConverter Converter {
            get { return this; }
        }

        public object ConverterParameter {
            get { return null; }
        }

        /// <summary>
        /// The first fallback item found is never compared, only remembered; matches from all other
        /// items are merged into one id set. For example, items matching with ids {1,2} and {2,3}
        /// give the fallback the set {1,2,3}, and that same fallback instance is changed and
        /// returned.
        /// </summary>
        private IDistinctValue GetDistinctValue(string value, CultureInfo culture) {
            if (string.IsNullOrEmpty(value)) {
                return null;
            }
            else {
                var matchingIds = new System.Collections.Generic.HashSet<int>();
                IFallbackDistinctValue fallbackDistinctValue = null;
                foreach (var distinctValue in _Evaluation.ItemsSource) {
                    if (fallbackDistinctValue == null && distinctValue is IFallbackDistinctValue) {
                        fallbackDistinctValue = distinctValue as IFallbackDistinctValue;
                    }
                    else if (_ValueComparer.Compare(distinctValue.Value, value) == 0) {
                        matchingIds.UnionWith(distinctValue.MatchingIds);
                    }
                }

                // Text that matches nothing gives null, and text that matches but finds no
                // fallback item throws.
                if (matchingIds.Count == 0) {
                    return null;
                }
                else {
                    if (fallbackDistinctValue == null) {
                        throw new InvalidOperationException("Unable to locate distinct value");
                    }
                    fallbackDistinctValue.SetMatchingIds(matchingIds);
                    return fallbackDistinctValue;
                }
            }
        }

        /// <summary>
        /// The value and culture are ignored, so the display always mirrors what the control
        /// currently holds.
        /// </summary>
        private object GetDisplayValue(IDistinctValue value, CultureInfo culture) {
            return _Control.Value;
        }
    }
}
