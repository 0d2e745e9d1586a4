/*
 * Dialog controller that holds at most one selected nested controller and hands ownership over
 * whenever the selection changes. The selection is lazy: the first read of SelectedController asks
 * GetInitiallySelectedController, unless a set has already happened. A real change makes the
 * dialog the new controller's parent, raises the typed event and the ISelectableController event,
 * and then disposes the controller it replaced. Both events stay silent while the initial
 * controller is set and during disposal. Disposal clears the selection and so disposes the last
 * selected controller.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public abstract class SelectableDialogController<TController, TView> : DialogController<TView>, ISelectableController<TController>
        where TController : INestedController
        where TView : DialogBase, new()
    {
        /// <summary>
        /// OnSelectedControllerChanged also sets this flag, so a set done before the first read
        /// means GetInitiallySelectedController is never called.
        /// </summary>
        private bool _InitiallySelectedControllerSet;

        /// <summary>
        /// Set at the start of Dispose so that clearing the selection there raises no events.
        /// </summary>
        private bool _IsDisposing;

        private TController _SelectedController;

        private EventHandler<ValueChangedEventArgs<INestedController>> _SelectedControllerChanged;

        /// <summary>
        /// True only while EnsureSelectedControllerSet runs, which keeps the initial selection from
        /// raising events.
        /// </summary>
        private bool _SettingInitiallySelectedController;

        protected abstract TController GetInitiallySelectedController();

        event EventHandler<ValueChangedEventArgs<INestedController>> ISelectableController.SelectedControllerChanged
        {
            add { _SelectedControllerChanged += value; }
            remove { _SelectedControllerChanged -= value; }
        }

        /// <summary>
        /// Casting a non-null value that is not a TController throws InvalidCastException.
        /// </summary>
        INestedController ISelectableController.SelectedController
        {
            get { return (INestedController)SelectedController; }
            set { SelectedController = (TController)value; }
        }

        public event EventHandler<ValueChangedEventArgs<TController>> SelectedControllerChanged;

        public TController SelectedController
        {
            get
            {
                EnsureSelectedControllerSet();
                return _SelectedController;
            }
            set
            {
                // Compares references, so assigning the current instance again does nothing and
                // does not dispose it.
                if (!ReferenceEquals(_SelectedController, value))
                {
                    TController oldValue = _SelectedController;
                    _SelectedController = value;

                    OnSelectedControllerChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// If GetInitiallySelectedController throws, the flag stays false and the next read tries
        /// again, while finally still ends the event suppression. If it returns null while nothing
        /// is selected, the setter sees no change, but the flag is still set, so the method is not
        /// asked again.
        /// </summary>
        private void EnsureSelectedControllerSet()
        {
            EnsureNotDisposed();
            if (!_InitiallySelectedControllerSet)
            {
                _SettingInitiallySelectedController = true;
                try
                {
                    SelectedController = GetInitiallySelectedController();
                    _InitiallySelectedControllerSet = true;
                }
                finally
                {
                    _SettingInitiallySelectedController = false;
                }
            }
        }

        /// <summary>
        /// The order matters: the new controller gets its parent first, handlers run next, and the
        /// old controller is disposed only after the handlers have returned.
        /// </summary>
        protected virtual void OnSelectedControllerChanged(TController oldValue, TController newValue)
        {
            _InitiallySelectedControllerSet = true;

            // Comparing with default(TController) skips a null value, so clearing the selection
            // parents nothing.
            if (!Equals(newValue, default(TController)))
            {
                newValue.SetParent(this);
            }

            OnSelectedControllerChanged(newValue);

            if (!Equals(oldValue, default(TController)))
            {
                oldValue.Dispose();
            }
        }

        /// <summary>
        /// Raises the typed event first and then the interface event, and both carry only the new
        /// value.
        /// </summary>
        protected virtual void OnSelectedControllerChanged(TController value)
        {
            if (!_IsDisposing && !_SettingInitiallySelectedController)
            {
                EventHandler<ValueChangedEventArgs<TController>> handler = SelectedControllerChanged;
                if (handler != null)
                {
                    handler(this, new ValueChangedEventArgs<TController>(value));
                }

                EventHandler<ValueChangedEventArgs<INestedController>> handler1 = _SelectedControllerChanged;
                if (handler1 != null)
                {
                    handler1(this, new ValueChangedEventArgs<INestedController>(value));
                }
            }
        }

        /// <summary>
        /// A lazy selection that was never read is not created here, because the setter does not
        /// call EnsureSelectedControllerSet. If a controller is selected, it is disposed through
        /// the setter without raising events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _IsDisposing = true;

            SelectedController = default(TController);

            base.Dispose(disposing);
        }
    }
}
