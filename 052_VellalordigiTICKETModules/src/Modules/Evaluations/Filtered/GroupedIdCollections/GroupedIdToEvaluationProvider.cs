/*
 * Adapts a grouped id collection into a bound evaluation for a control of type TTarget. The
 * descriptor given at construction answers the descriptor members, each through a protected
 * virtual property a subclass may override. Each read of EvaluationProvider builds a fresh nested
 * provider from the subclass's Name and IncludeFallbackValue and the descriptor's ValueType. That
 * provider wraps a collection into a FilteredItemCollection and hands it, with the value type, to
 * whatever EvalProvider holds at lookup time. The control is resolved through the subclass's
 * TargetProvider.
 */
using System;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.Evaluations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections {
    /// <summary>
    /// Provides an <see cref="IEvaluation"/> from an <see cref="IGroupedIdCollection"/>.
    /// </summary>
    public abstract class GroupedIdToEvaluationProvider<TTarget> : BoundEvaluationProvider<IGroupedIdCollection>, IGroupedIdCollectionDescriptor {
        /// <summary>
        /// Set once and non-null after construction; every descriptor member below reads from it
        /// unless a subclass overrides the matching property.
        /// </summary>
        private readonly IGroupedIdCollectionDescriptor _CollectionDescriptor;
        private IEvaluationProvider<FilteredItemCollection, Type> _EvalProvider;

        protected GroupedIdToEvaluationProvider([NotNull] IGroupedIdCollectionDescriptor collectionDescriptor, [NotNull]TTarget target)
            : base(target) {
            // -- preconditions
            if(collectionDescriptor == null) {
                throw new ArgumentNullException("collectionDescriptor");
            }

            // -- init member(s)
            _CollectionDescriptor = collectionDescriptor;
            // Starts as a FilteredItemEvaluationProvider; assigning EvalProvider later changes
            // what subsequent lookups use.
            EvalProvider = new FilteredItemEvaluationProvider();
        }

        private IEvaluationProvider<FilteredItemCollection, Type> GetEvalProvider() {
            // -- this will accept changes in the FilterProvider and an renewed initialisation phase
            return EvalProvider;
        }

        #region IFilteredIdCollection delegation
        /// <summary>
        /// The explicit interface members route to the protected virtual properties, so callers
        /// going through IGroupedIdCollectionDescriptor see any subclass override.
        /// </summary>
        System.Collections.IComparer IGroupedIdCollectionDescriptor.Comparer {
            get {
                return Comparer;
            }
        }

        /// <summary>
        /// Returns an indication whether the content is encrypted.
        /// </summary>
        protected virtual bool ContentIsEncrypted {
            get {
                return _CollectionDescriptor.ContentIsEncrypted;
            }
        }

        bool IGroupedIdCollectionDescriptor.ContentIsEncrypted {
            get {
                return ContentIsEncrypted;
            }
        }

        /// <summary>
        /// Gets the <see cref="IGroupedIdCollection"/>'s comparer.
        /// </summary>
        protected virtual System.Collections.IComparer Comparer {
            get {
                return _CollectionDescriptor.Comparer;
            }
        }

        /// <summary>
        /// Gets the <see cref="IGroupedIdCollection"/>'s descriptor file.
        /// </summary>
        protected virtual System.IO.FileInfo File {
            get {
                return _CollectionDescriptor.File;
            }
        }

        System.IO.FileInfo IGroupedIdCollectionDescriptor.File {
            get {
                return File;
            }
        }

        /// <summary>
        /// Gets the value type of the <see cref="IGroupedIdCollection"/>.
        /// </summary>
        protected virtual Type ValueType {
            get {
                return _CollectionDescriptor.ValueType;
            }
        }

        Type IGroupedIdCollectionDescriptor.ValueType {
            get {
                return ValueType;
            }
        }
        #endregion

        #region provider implementation
        /// <summary>Provides the <see cref="IEvaluation"/> from an <see cref="IGroupedIdCollection"/>.</summary>
        private class GroupedIdCollectionEvaluationProvider : IEvaluationProvider<IGroupedIdCollection>, IAssociatedItemProvider<IGroupedIdCollection, IEvaluation>, IAssociatedItemProvider<IEvaluation>, IAssociatedItemProvider {
            /// <summary>
            /// Captured at construction, so a later change to the descriptor's ValueType shows only
            /// in providers built afterwards, that is, on a later read of EvaluationProvider.
            /// </summary>
            private readonly Type _EvaluationItemValueType;
            private bool _IncludeFallbackValue;
            private string _Name;
            /// <summary>
            /// Wraps the outer GetEvalProvider method; invoking it reads EvalProvider at lookup
            /// time rather than when this provider was created.
            /// </summary>
            private WeakFunc<IEvaluationProvider<FilteredItemCollection, Type>> _WeakGetGroupedIdProvider;

            public GroupedIdCollectionEvaluationProvider(string name, Type evaluationItemValueType, bool includeFallbackValue, [NotNull]Func<IEvaluationProvider<FilteredItemCollection, Type>> getGroupedIdProviderMethod) {
                // -- precondition(s)
                if(getGroupedIdProviderMethod == null) {
                    throw new ArgumentNullException("getGroupedIdProviderMethod");
                }

                // -- init member(s)
                _Name = name;
                _EvaluationItemValueType = evaluationItemValueType;
                _IncludeFallbackValue = includeFallbackValue;
                _WeakGetGroupedIdProvider = new WeakFunc<IEvaluationProvider<FilteredItemCollection, Type>>(getGroupedIdProviderMethod);
            }

            #region Implementation of IAssociatedItemProvider

            bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
                // The cast throws for a value that is not an IGroupedIdCollection; a null value
                // passes the cast, reaches TryGetItem and returns false.
                return (result = (TryGetItem((IGroupedIdCollection)value, out var item) ? item : null)) != null;
            }

            bool IAssociatedItemProvider<IEvaluation>.TryGetItem(object value, out IEvaluation result) {
                return TryGetItem((IGroupedIdCollection)value, out result);
            }

            public bool TryGetItem(IGroupedIdCollection value, out IEvaluation result) {
                result = null;
                if(value != null) {
                    // A new FilteredItemCollection is built on every lookup, so nothing is cached
                    // between calls for the same collection.
                    var groupedItems = new FilteredItemCollection(this._Name, value, this._IncludeFallbackValue);
                    var groupedIdProvider = this._WeakGetGroupedIdProvider.Invoke();
                    // The cast requires the current EvalProvider to also implement the
                    // three-argument associated-item interface; the stored value type is passed
                    // alongside the grouped items.
                    if(((IAssociatedItemProvider<FilteredItemCollection, Type, IEvaluation>)groupedIdProvider).TryGetItem(groupedItems, this._EvaluationItemValueType, out IEvaluation evaluation)) {
                        result = evaluation;
                    }
                }
                return result != null;
            }
            #endregion
        }
        #endregion

        protected sealed override IEvaluationProvider<IGroupedIdCollection> EvaluationProvider {
            get {
                // ValueType is read through the interface so an override of the protected
                // ValueType applies; GetEvalProvider is passed as a method, not as its current
                // result.
                return new GroupedIdCollectionEvaluationProvider(Name, ((IGroupedIdCollectionDescriptor)this).ValueType, IncludeFallbackValue, GetEvalProvider);
            }
        }

        protected sealed override IEvaluationTargetProvider EvaluationTargetProvider {
            get {
                // The typed target provider is handed to the base class as the untyped
                // IEvaluationTargetProvider, which the base class queries with the weakly held
                // control.
                return TargetProvider;
            }
        }

        public IEvaluationProvider<FilteredItemCollection, Type> EvalProvider {
            get {
                return _EvalProvider;
            }
            set {
                _EvalProvider = value;
            }
        }

        protected abstract bool IncludeFallbackValue { get; }

        protected abstract string Name { get; }

        protected abstract IEvaluationTargetProvider<TTarget> TargetProvider { get; }
    }
}
