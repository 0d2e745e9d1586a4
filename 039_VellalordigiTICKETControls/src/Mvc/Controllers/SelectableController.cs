/*
 * Controller that holds one selected nested controller, loaded lazily on the first read from
 * GetInitiallySelectedController. A three-state flag, changed with Interlocked, lets that load
 * happen at most once and lets an explicit assignment skip it. On each change, the new controller
 * is parented to this one, SelectedControllerChanged is raised unless the initial load is in
 * progress or disposal has begun, and the replaced controller is disposed. Disposing this
 * controller clears the selection, which disposes the current child.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public abstract class SelectableController : NestedController, ISelectableController
    {
        #region Constructors (2)

        protected SelectableController()
        {
        }

        protected SelectableController(
            [Vellalor.digiTICKET.Utilities.Annotations.NotNull] IController parent)
            : base(parent)
        {
        }

        #endregion Constructors

        #region Fields (4)

        /// <summary>
        /// Moves from NONE to SETTING on the first read and then to SET; any assignment moves it
        /// from NONE straight to SET.
        /// </summary>
        private int _InitialControllerState;
        private INestedController _SelectedController;

        private const int STATE_NONE = 0;
        private const int STATE_SETTING = 1;
        private const int STATE_SET = 2;

        #endregion Fields

        #region Events (1)

        public event EventHandler<ValueChangedEventArgs<INestedController>> SelectedControllerChanged;

        #endregion Events

        #region Properties (1)

        public INestedController SelectedController
        {
            [DebuggerStepThrough]
            [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Lazy load property")]
            get
            {
                EnsureSelectedController();
                return _SelectedController;
            }
            set
            {
                // An explicit assignment before the first read means the initial controller is never loaded.
                Interlocked.CompareExchange(ref _InitialControllerState, STATE_SET, STATE_NONE);

                // Compares by reference, so assigning the same instance again neither raises the
                // event nor disposes it.
                if (!ReferenceEquals(_SelectedController, value))
                {
                    INestedController oldValue = _SelectedController;
                    _SelectedController = value;
                    OnSelectedControllerChanged(oldValue, value);
                }
            }
        }

        #endregion Properties

        #region Methods (4)

        // Protected Methods (3) 

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "initial controller may depend on disposed fields")]
        protected virtual void OnSelectedControllerChanged(
            [CanBeNull] INestedController oldValue,
            [CanBeNull] INestedController newValue)
        {
            // The new controller is parented before the event fires, and the old one is disposed
            // only after the handlers have run, so handlers can still use it.
            if (newValue != null)
                newValue.SetParent(this);

            OnSelectedControllerChanged(newValue);

            if (oldValue != null)
                oldValue.Dispose();
        }

        [DebuggerStepThrough]
        protected virtual void OnSelectedControllerChanged(
            [CanBeNull] INestedController value)
        {
            // During the initial load the state is SETTING, so the first selection raises no
            // event; none is raised once disposal has begun either.
            if (!IsControllerState(ControllerStates.ControllerDisposeBegin) && _InitialControllerState != STATE_SETTING)
            {
                // Copying the delegate to a local means a handler removed between the null check
                // and the call cannot cause a null invocation.
                EventHandler<ValueChangedEventArgs<INestedController>> d = SelectedControllerChanged;
                if (d != null)
                    d.Invoke(this,
                            new ValueChangedEventArgs<INestedController>(value));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Assigning null disposes the current child through OnSelectedControllerChanged; if
            // the selection was never read, the setter moves the state to SET, so nothing is
            // loaded during disposal.
            SelectedController = null;

            base.Dispose(disposing);
        }

        // Private Methods (1) 

        [DebuggerStepThrough]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Initial controller may depend on disposed fields")]
        private void EnsureSelectedController()
        {
            EnsureNotDisposed();

            // Only the caller that moves the state from NONE to SETTING loads the initial
            // controller; every later read skips this block.
            if (0 == Interlocked.CompareExchange(ref _InitialControllerState, STATE_SETTING, STATE_NONE))
            {
                EnsureNotDisposing();

                try
                {
                    // Goes through the setter, whose CompareExchange does nothing here because the
                    // state is SETTING, not NONE.
                    SelectedController = GetInitiallySelectedController();
                }
                finally
                {
                    // The finally block ensures that a failed load still ends in SET, so
                    // GetInitiallySelectedController is not called again.
                    Interlocked.Exchange(ref _InitialControllerState, STATE_SET);
                }
            }
        }

        #endregion Methods

        #region Abstracts (1)
        /// <summary>
        /// Called at most once, on the first read of SelectedController when no assignment came
        /// before it; a null result leaves nothing selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        protected abstract INestedController GetInitiallySelectedController();

        #endregion Abstracts
    }
}
