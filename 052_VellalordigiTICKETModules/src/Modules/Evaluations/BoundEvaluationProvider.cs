/*
 * Wraps an evaluation for an item of type T together with the evaluation target of a weakly held
 * control, producing a BoundEvaluation. Subclasses supply the inner evaluation provider and the
 * target provider. TryGetItem asks the inner provider for the evaluation, then resolves the
 * still-living control through the target provider. It then picks a value converter and feeds
 * converted items into the target when the target accepts an items source.
 */
using System;
using System.Windows.Data;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Converters;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations {
    public abstract class BoundEvaluationProvider<T> : IEvaluationProvider<T>, IAssociatedItemProvider<T, IEvaluation>, IAssociatedItemProvider<IEvaluation>, IAssociatedItemProvider where T : class {
        /// <summary>
        /// Held weakly so this provider does not keep the control alive; once the control is
        /// collected, TryGetItem fails for every item.
        /// </summary>
        private WeakReference<object> _WeakInputTarget;
        private IEvaluationToTargetConverterProvider _EvaluationToTargetConverterProvider;

        protected BoundEvaluationProvider([NotNull] object target) {
            if(target == null) {
                throw new ArgumentNullException("target");
            }

            // -- init member(s)
            _WeakInputTarget = new WeakReference<object>(target);
            // The public setter can replace this default, and TryGetItem reads the property afresh
            // on each call.
            EvaluationToTargetConverterProvider = new DefaultEvaluationToTargetConverterProvider();
        }

        protected abstract IEvaluationProvider<T> EvaluationProvider { get; }

        #region Implementation of INeedsEvaluationTarget

        protected abstract IEvaluationTargetProvider EvaluationTargetProvider { get; }

        public IEvaluationToTargetConverterProvider EvaluationToTargetConverterProvider {
            get {
                return _EvaluationToTargetConverterProvider;
            }
            set {
                _EvaluationToTargetConverterProvider = value;
            }
        }

        #endregion

        #region Implementation of IAssociatedItemProvider

        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            // Non-generic entry point: the cast throws InvalidCastException for a non-T value
            // before TryGetItem's try block is reached; a failed lookup yields false with a null
            // result.
            return (result = (TryGetItem((T)value, out var item) ? item : null)) != null;
        }

        bool IAssociatedItemProvider<IEvaluation>.TryGetItem(object value, out IEvaluation result) {
            return TryGetItem((T)value, out result);
        }

        /// <summary>
        /// A null value returns false at once. Any failure in the chain (no evaluation, a collected
        /// control, no target) is thrown, passed to ExceptionHandler.Handle and turned into a false
        /// return.
        /// </summary>
        public bool TryGetItem(T value, out IEvaluation result) {
            result = null;
            if(value != null) {
                try {
                    if(((IAssociatedItemProvider<T, IEvaluation>)EvaluationProvider).TryGetItem(value, out IEvaluation evaluation) == false) {
                        throw new InvalidOperationException();
                    }
                    if(_WeakInputTarget.TryGetTarget(out var inputTarget) == false) {
                        throw new ObjectDisposedException("control");
                    }
                    if(EvaluationTargetProvider.TryGetItem(inputTarget, out EvaluationTarget evaluationTarget) == false) {
                        throw new InvalidOperationException();
                    }
                    // A missing converter is not an error: the BoundEvaluation is still built with
                    // a null converter, and the target's items source is left untouched.
                    if(EvaluationToTargetConverterProvider.TryGetItem(evaluation, evaluationTarget, out IValueConverter valueConverter)) {
                        if(evaluationTarget.SupportsItemsSource) {
                            evaluationTarget.ItemsSource = ConvertedItemsSource.Create(evaluation.ItemsSource, valueConverter, null);
                        }
                    } else {
                        valueConverter = null;
                    }
                    result = new BoundEvaluation(evaluation, evaluationTarget, valueConverter, null);
                } catch(Exception ex) {
                    ExceptionHandler.Handle(ex);
                    result = null;
                }
            }
            return result != null;
        }

        #endregion
    }
}
