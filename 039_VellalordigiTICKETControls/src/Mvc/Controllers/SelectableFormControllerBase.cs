/*
 * Holds one selected child controller and loads an initial one lazily on first read. A three-value
 * state (none, setting, set) runs that load at most once, lets an earlier explicit assignment skip
 * it, and silences change events while it runs. Each change parents the new controller to this
 * one, raises the typed and untyped change events, and then disposes the replaced controller.
 * Disposing this controller clears the selection, so the last child is disposed as well.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public abstract class SelectableFormControllerBase<TController, TView>
      : FormControllerBase<TView>, ISelectableController<TController>
        where TController : INestedController
        where TView : FormViewBase
    {
        #region Constants

        private const int STATE_NONE = 0;

        private const int STATE_SET = 2;

        private const int STATE_SETTING = 1;

        #endregion

        #region Fields

        /// <summary>
        /// Holds STATE_NONE, STATE_SETTING or STATE_SET; it only moves forward and is always
        /// changed atomically.
        /// </summary>
        private int _InitialControllerState;

        private TController _SelectedController;

        /// <summary>
        /// Backs the explicit interface event, which is raised alongside the typed event with the
        /// same controller.
        /// </summary>
        private EventHandler<ValueChangedEventArgs<INestedController>> _SelectedControllerChanged;

        private EventHandler<ValueChangedEventArgs<TController>> _SelectedControllerValueChanged;

        #endregion

        #region Events

        event EventHandler<ValueChangedEventArgs<INestedController>> ISelectableController.SelectedControllerChanged
        {
            add { _SelectedControllerChanged += value; }
            remove { _SelectedControllerChanged -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The interface setter casts to TController, so a controller of another type throws
        /// InvalidCastException.
        /// </summary>
        INestedController ISelectableController.SelectedController
        {
            get { return (INestedController)SelectedController; }
            set { SelectedController = ((TController)(value)); }
        }

        public event EventHandler<ValueChangedEventArgs<TController>> SelectedControllerChanged
        {
            add { _SelectedControllerValueChanged += value; }
            remove { _SelectedControllerValueChanged -= value; }
        }

        /// <summary>
        ///     Gets or sets the selected controller for this <see cref="SelectableFormControllerBase{TController, TView}" /> instance.
        /// </summary>
        /// <value>
        ///     The selected controller.
        /// </value>
        public TController SelectedController
        {
            get
            {
                EnsureSelectedController();
                return _SelectedController;
            }
            set
            {
                // An explicit assignment before the first read means the initial controller is never loaded.
                Interlocked.CompareExchange(ref _InitialControllerState, STATE_SET, STATE_NONE);

                // Compares references, so reassigning the same instance raises nothing and does
                // not dispose it.
                if (!ReferenceEquals(_SelectedController, value)) {
                    var oldValue = _SelectedController;
                    _SelectedController = value;
                    OnSelectedControllerChanged(oldValue, value);
                }
            }
        }

        #endregion

        #region Methods

        protected abstract TController GetInitiallySelectedController();

        private void EnsureSelectedController()
        {
            EnsureNotDisposed();
            // Only the caller that moves the state from none to setting loads the initial
            // controller; later reads, and reads after an explicit assignment, go straight to the
            // field.
            if (Interlocked.CompareExchange(ref _InitialControllerState, STATE_SETTING, STATE_NONE) == STATE_NONE) {
                EnsureNotDisposing();
                try {
                    // Goes through the setter, so the initial controller is parented like any
                    // other, but OnSelectedControllerChanged sees the setting state and raises no
                    // events.
                    SelectedController = GetInitiallySelectedController();
                }
                finally {
                    // Set in finally so that a throwing GetInitiallySelectedController still ends
                    // in the set state and is not retried.
                    Interlocked.Exchange(ref _InitialControllerState, STATE_SET);
                }
            }
        }

        /// <summary>
        /// Called when [selected controller changed].
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnSelectedControllerChanged(TController oldValue, TController newValue)
        {
            // Order matters: the new controller gets its parent before handlers run, and the old
            // one is disposed only after they have seen the change.
            if (!Equals(newValue, default(TController))) {
                newValue.SetParent(this);
            }
            OnSelectedControllerChanged(newValue);
            if (!Equals(oldValue, default(TController))) {
                oldValue.Dispose();
            }
        }

        protected virtual void OnSelectedControllerChanged(TController value)
        {
            // Events are skipped while the controller reports ControllerDisposeBegin and during
            // the initial load.
            if ((!IsControllerState(ControllerStates.ControllerDisposeBegin)) && (_InitialControllerState != STATE_SETTING)) {
                // Copying the delegate to a local keeps a concurrent unsubscribe between the null
                // check and the call from making it null.
                var selectedControllerValueChanged = _SelectedControllerValueChanged;
                if (selectedControllerValueChanged != null) {
                    selectedControllerValueChanged(this, new ValueChangedEventArgs<TController>(value));
                }

                var selectedControllerChanged = _SelectedControllerChanged;
                if (selectedControllerChanged != null) {
                    selectedControllerChanged(this, new ValueChangedEventArgs<INestedController>(value));
                }
            }
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources;
        ///     <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the selection disposes the current child through
            // OnSelectedControllerChanged and moves the state to set, so no initial controller is
            // loaded afterwards.
            SelectedController = default(TController);
            base.Dispose(disposing);
        }

        #endregion
    }
}
