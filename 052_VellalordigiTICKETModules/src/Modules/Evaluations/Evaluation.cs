/*
 * Evaluations form a singly linked chain in which each one reacts to the selection made in the one
 * before it. Add on one evaluation sets the child's parent, and an Evaluation child stores that
 * parent as Previous and subscribes to its SelectedItemChanged, so a selection upstream reaches
 * the abstract OnPreviousSelectedItemChanged downstream. Initialization runs once and lazily, on
 * the first change of Next or Previous. An ItemsSource assigned before then is only flagged, and
 * the refresh is replayed after Initialize. Refreshing the items source may auto-select an item,
 * clear a stale selection, or re-announce a selection that is still valid.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Events;

    public abstract class Evaluation : Disposable, IEvaluation, IChildOf<IEvaluation>
    {
        #region Enums

        /// <summary>
        /// None lasts until the first link change, Initializing lasts while the abstract Initialize
        /// runs, and Initialized follows. InitializeInternal throws unless the state is None, so
        /// the sequence runs at most once per instance.
        /// </summary>
        private enum EvaluationState
        {
            None = 0,
            Initializing = 1,
            Initialized = 2
        }

        #endregion

        #region Fields

        private IEnumerable _ItemsSource;

        /// <summary>
        /// Set when ItemsSource changes while the state is still None. InitializeInternal then
        /// replays the refresh, and any refresh that runs after initialization has started clears
        /// the flag.
        /// </summary>
        private bool _NeedRefreshItemsSource;

        private IEvaluation _Next;

        private IEvaluation _Previous;

        private IEvaluationItem _SelectedItem;

        private EvaluationState _State;

        #endregion

        #region Events

        public event EventHandler<ValueChangedEventArgs<IEvaluationItem>> SelectedItemChanged;

        #endregion

        #region Properties

        public abstract Type EvaluationItemType { get; }

        public abstract Type EvaluationItemValueType { get; }

        public abstract bool IsValid { get; }

        public abstract string Name { get; }

        public IEnumerable ItemsSource
        {
            [DebuggerStepThrough]
            get { return _ItemsSource; }

            set
            {
                // The comparison is by reference: assigning the same collection instance again
                // does not refresh, even if its contents changed. A different instance with equal
                // contents does refresh.
                if (object.ReferenceEquals(_ItemsSource, value) == false)
                {
                    var oldValue = _ItemsSource;
                    _ItemsSource = value;
                    OnItemsSourceChanged(oldValue, value);
                }
            }
        }

        public IEvaluation Next
        {
            [DebuggerStepThrough]
            get { return _Next; }

            private set
            {
                if (_Next != value)
                {
                    var oldValue = _Next;
                    _Next = value;
                    OnNextChanged(oldValue, value);
                }
            }
        }

        public IEvaluation Previous
        {
            [DebuggerStepThrough]
            get { return _Previous; }

            private set
            {
                if (_Previous != value)
                {
                    var oldValue = _Previous;
                    _Previous = value;
                    OnPreviousChanged(oldValue, value);
                }
            }
        }

        public IEvaluationItem SelectedItem
        {
            [DebuggerStepThrough]
            get { return _SelectedItem; }

            set
            {
                // object.Equals is used here, so assigning an equal but distinct item raises no
                // SelectedItemChanged.
                if (object.Equals(_SelectedItem, value) == false)
                {
                    var oldValue = _SelectedItem;
                    _SelectedItem = value;
                    OnSelectedItemChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// True at the head of the chain, where there is no Previous.
        /// </summary>
        protected bool PreviousIsValid
        {
            [DebuggerStepThrough]
            get { return Previous == null || Previous.IsValid; }
        }

        #endregion

        #region Public Methods

        public void Add(IEvaluation evaluation)
        {
            if (evaluation == null)
            {
                throw new ArgumentNullException("evaluation");
            }

            // Only one successor is allowed, so the current Next must be removed before another is
            // added.
            if (Next != null)
            {
                throw new InvalidOperationException();
            }

            // The child is parented first, so it subscribes to this evaluation, and may
            // initialize, before this evaluation's OnNextChanged can run its own initialization.
            evaluation.SetParent(this);

            Next = evaluation;
        }

        public bool Remove(IEvaluation evaluation)
        {
            if (evaluation == null)
            {
                throw new ArgumentNullException("evaluation");
            }

            bool result = false;

            // The check is by reference. If the argument is not the current Next, nothing changes
            // and false is returned.
            if (Next == evaluation)
            {
                // Clearing the child's parent makes an Evaluation child unsubscribe from this
                // evaluation's SelectedItemChanged through its OnPreviousChanged.
                Next.SetParent(null);
                Next = null;
                result = true;
            }

            return result;
        }

        #endregion

        #region Private Methods

        private void InitializeInternal()
        {
            if (_State != EvaluationState.None)
            {
                throw new InvalidOperationException("Evaluation already initialized");
            }

            // The state is set before Initialize runs, so link changes made inside Initialize do
            // not re-enter. ItemsSource refreshes triggered during Initialize run immediately
            // instead of being deferred.
            _State = EvaluationState.Initializing;

            Initialize();

            if (_NeedRefreshItemsSource)
            {
                // This replays the refresh using the current field value, which is the latest
                // ItemsSource assigned before initialization.
                RefreshItemsSource(_ItemsSource);
            }

            _State = EvaluationState.Initialized;
        }

        #endregion

        #region Protected Methods

        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            RefreshItemsSource(newValue);
        }

        protected virtual void OnNextChanged(IEvaluation oldValue, IEvaluation newValue)
        {
            if (_State == EvaluationState.None)
            {
                InitializeInternal();
            }
        }

        protected virtual void OnOnlyOneItemInItemsSource(IEvaluationItem item)
        {
            SelectedItem = item;
        }

        /// <summary>
        /// On the first link change the evaluation initializes instead of forwarding. On later
        /// re-links it forwards the new predecessor's current SelectedItem, or null when unlinked,
        /// before swapping the event subscription from the old predecessor to the new one.
        /// </summary>
        protected virtual void OnPreviousChanged(IEvaluation oldValue, IEvaluation newValue)
        {
            if (_State == EvaluationState.None)
            {
                InitializeInternal();
            }
            else
            {
                OnPreviousSelectedItemChanged(newValue != null ? newValue.SelectedItem : null);
            }

            if (oldValue != null)
            {
                oldValue.SelectedItemChanged -= OnPreviousSelectedItemChanged;
            }

            if (newValue != null)
            {
                newValue.SelectedItemChanged += OnPreviousSelectedItemChanged;
            }
        }

        /// <summary>
        /// Unwraps the event argument's Value and passes it to the abstract overload.
        /// </summary>
        protected virtual void OnPreviousSelectedItemChanged(object sender,
                                                             [NotNullAttribute] ValueChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            OnPreviousSelectedItemChanged(e.Value);
        }

        protected virtual void OnSelectedItemChanged(IEvaluationItem oldValue, IEvaluationItem newValue)
        {
            var eventHandler = SelectedItemChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new ValueChangedEventArgs<IEvaluationItem>(newValue));
            }
        }

        protected virtual void OnSelectedItemNoLongerInItemsSource()
        {
            this.SelectedItem = null;
        }

        /// <summary>
        /// Before initialization this only sets the flag. With a null source, any selection is
        /// cleared. When GetTryGetSingle succeeds with a non-fallback item, that item is offered
        /// through OnOnlyOneItemInItemsSource; for example, a source whose only item is A makes A
        /// the selection. Otherwise an existing selection is cleared if it is a fallback item or is
        /// absent from the new source, and it is re-announced if it is still present.
        /// </summary>
        protected virtual void RefreshItemsSource(IEnumerable value)
        {
            IEvaluationItem item = null;

            if (_State == EvaluationState.None)
            {
                _NeedRefreshItemsSource = true;
            }
            else
            {
                if (value == null)
                {
                    if (_SelectedItem != null)
                    {
                        this.OnSelectedItemNoLongerInItemsSource();
                    }
                }
                else if (value.GetTryGetSingle(ref item) && (item is IFallbackEvaluationItem) == false)
                {
                    OnOnlyOneItemInItemsSource(item);
                }
                else if (_SelectedItem != null)
                {
                    if (_SelectedItem is IFallbackEvaluationItem)
                    {
                        this.OnSelectedItemNoLongerInItemsSource();
                    }
                    else if (value.GetContains(_SelectedItem) == false)
                    {
                        this.OnSelectedItemNoLongerInItemsSource();
                    }
                    else
                    {
                        // Raises SelectedItemChanged with the unchanged item so that subscribers,
                        // such as the next evaluation, re-evaluate against the new source.
                        OnSelectedItemChanged(_SelectedItem, _SelectedItem);
                    }
                }

                _NeedRefreshItemsSource = false;
            }
        }

        protected abstract void Initialize();

        protected virtual void SetParent(IEvaluation parent)
        {
            if (Previous != parent)
            {
                Previous = parent;
            }
        }

        protected abstract void OnPreviousSelectedItemChanged(object value);

        #endregion

        #region Disposable Overrides

        /// <summary>
        /// Unsubscribing from the predecessor stops it from holding a delegate to this disposed
        /// instance. Fields are written directly rather than through the properties, so no change
        /// hooks, initialization or events run during disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Previous != null)
            {
                _Previous.SelectedItemChanged -= OnPreviousSelectedItemChanged;
                _Previous = null;
            }

            this.SelectedItemChanged = null;
            _SelectedItem = null;
            _ItemsSource = null;
            _Next = null;

            base.Dispose(disposing);
        }

        #endregion

        #region IChildOf<IEvaluation> Members

        /// <summary>
        /// Routes the interface call to the virtual SetParent, which subclasses can override.
        /// </summary>
        void IChildOf<IEvaluation>.SetParent(IEvaluation parent)
        {
            SetParent(parent);
        }

        #endregion
    }
}
