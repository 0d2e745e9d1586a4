/*
 * Shows validation errors on a single Windows Forms control by switching a border renderer on or
 * off and handing the errors to a tooltip handler. Construction moves setup onto the control's UI
 * thread, where the renderer and tooltip handler are created and the control's HandleDestroyed
 * event is hooked. Assigning a different error collection refreshes both. When the control's
 * handle is destroyed, the item raises Remove so its owner can drop it, and disposing unhooks the
 * event and releases the tooltip handler and renderer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.UserInterface.ControlValidation
{
    /// <summary>
    /// Manages the various actions required to display validation errors for a given control.
    /// </summary>
    internal class ControlValidationItem : Disposable
    {
        #region Fields

        private ControlBorderRenderer _ControlBorderRenderer;
        /// <summary>
        /// A cached delegate to the UI-thread initializer, which gives Control.Invoke a delegate
        /// instance to marshal. It is assigned before InitializeControlItem runs.
        /// </summary>
        private InitializeControlItemDelegate _InitializeControlItemDelegate;
        private IEnumerable<ValidationResult> _ValidationErrors;
        private ValidationToolTipHandler _ValidationToolTipHandler;

        #endregion Fields

        #region Delegates

        private delegate void InitializeControlItemDelegate(Control control);

        #endregion Delegates

        #region Events

        /// <summary>
        /// Raised when the control's handle is destroyed, but only if the handle already existed
        /// when this item was set up.
        /// </summary>
        public event EventHandler Remove;

        #endregion Events

        #region Properties

        public Control Control
        {
            get;
            private set;
        }

        public IEnumerable<ValidationResult> ValidationErrors
        {
            get
            {
                return _ValidationErrors;
            }
            set
            {
                // Compares references, not contents. A new collection holding the same errors
                // still refreshes the display, while changing the contents of the collection
                // already assigned does not.
                if (_ValidationErrors != value)
                {
                    _ValidationErrors = value;
                    OnValidationErrorsChanged(value);
                }
            }
        }

        #endregion Properties

        #region Constructors

        public ControlValidationItem(Control control)
        {
            // Must be set before InitializeControlItem runs, because that method may pass it to
            // Control.Invoke.
            _InitializeControlItemDelegate = InitializeControlItemUIThread;
            InitializeControlItem(control);
        }

        #endregion Constructors

        #region Methods

        private void AddEventHandlers(Control control)
        {
            // HandleDestroyed is hooked only when a handle exists. For a control that has no
            // handle yet, this item never raises Remove.
            if (control.IsHandleCreated)
            {
                control.HandleDestroyed += OnDestroyHandle;
            }
        }

        private void InitializeControlItem(Control control)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks until the initializer has run on the UI thread, so the constructor
                // returns with the renderer and tooltip handler in place.
                control.Invoke(_InitializeControlItemDelegate, control);
            }
            else
            {
                InitializeControlItemUIThread(control);
            }
        }

        private void InitializeControlItemUIThread(Control control)
        {
            Control = control;
            _ControlBorderRenderer = new ControlBorderRenderer(control)
            {
                BorderColor = ControlValidationProvider.ValidationBackColor,
                CornerRadius = 0f
            };
            _ValidationToolTipHandler = new ValidationToolTipHandler(control);
            AddEventHandlers(control);
            // Applies any errors already held, so the new renderer and tooltip handler start in
            // step with ValidationErrors.
            if (ValidationErrors != null && ValidationErrors.Any())
            {
                OnValidationErrorsChanged(ValidationErrors);
            }
        }

        private void OnDestroyHandle(object sender, EventArgs e)
        {
            OnRemove();
        }

        private void OnRemove()
        {
            // Copies the handler to a local, so a subscriber that detaches on another thread
            // cannot null it between the check and the call.
            EventHandler handler = Remove;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnValidationErrorsChanged(IEnumerable<ValidationResult> value)
        {
            // The null checks cover calls made before initialization or after Dispose has cleared
            // these fields. The border shows only for a non-null, non-empty collection: one error
            // turns it on, and an empty list turns it off.
            if (_ControlBorderRenderer != null)
            {
                if (value == null || !value.Any())
                {
                    _ControlBorderRenderer.RenderBorder = false;
                }
                else
                {
                    _ControlBorderRenderer.RenderBorder = true;
                }
            }
            if (_ValidationToolTipHandler != null)
            {
                _ValidationToolTipHandler.ValidationErrors = value;
            }
        }

        private void RemoveEventHandlers(Control control)
        {
            // Removing a handler that was never added has no effect, as happens when the handle
            // did not exist at setup.
            control.HandleDestroyed -= OnDestroyHandle;
        }

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs whether or not disposing is true. Clearing the fields afterwards makes
            // later error changes skip the renderer and tooltip handler.
            if (Control != null)
            {
                RemoveEventHandlers(Control);
            }
            if (_ValidationToolTipHandler != null)
            {
                _ValidationToolTipHandler.Dispose();
                _ValidationToolTipHandler = null;
            }
            if (_ControlBorderRenderer != null)
            {
                _ControlBorderRenderer.ReleaseHandle();
                _ControlBorderRenderer = null;
            }

            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
