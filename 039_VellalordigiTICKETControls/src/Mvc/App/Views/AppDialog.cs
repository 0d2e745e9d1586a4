/*
 * Full-screen application dialog that hosts one selected view inside a container panel that fills
 * the client area. Setting SelectedView swaps the hosted control: focus is pulled off the outgoing
 * view, and the incoming view is sized to the container less its margin and anchored on all sides.
 * Setting IsBusy switches the container, menu, header and busy focus together. Both change
 * handlers pass any exception to ExceptionHandler instead of letting it escape. The container's
 * Enabled state goes through an adapter created in InitializeComponent and handed to OnDispose.
 */
using System;
using System.Drawing;
using System.Native;
using System.Reflection;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Controls.Properties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Mvc.App.Views
{
    public class AppDialog : DialogBase
    {
        private bool _IsBusy;
        private Control _SelectedView;
        private ExtensiblePanel _SelectedViewContainer;
        private IEnabledAdapter _SelectedViewContainerEnabledAdapter;
        private IEnabledAdapter _BusyFocusEnabledAdapter;

        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                // Only real changes run the handler, so assigning the same value again does not
                // toggle the dialog's parts.
                if (!_IsBusy.Equals(value))
                {
                    _IsBusy = value;
                    OnIsBusyChanged(value);
                }
            }
        }

        public Control SelectedView
        {
            get
            {
                return _SelectedView;
            }
            set
            {
                // Compared by reference, so assigning the current view again does nothing. Both
                // old and new values are passed on, so the handler can remove one and add the
                // other.
                if (!ReferenceEquals(_SelectedView, value))
                {
                    Control oldValue = _SelectedView;
                    _SelectedView = value;

                    this.InvokeSync(OnSelectedViewChanged, oldValue, value);
                }
            }
        }

        protected bool SelectedViewContainerEnabled
        {
            get
            {
                // Uses the adapter created in InitializeComponent, which is also registered with
                // OnDispose for disposal.
                return _SelectedViewContainerEnabledAdapter.Enabled;
            }
            set
            {
                _SelectedViewContainerEnabledAdapter.Enabled = value;
            }
        }

        public AppDialog()
        {
            InitializeComponent();

            if (!this.IsDesignMode())
            {
                Size screenSize = SystemInformation.WorkingArea.Size;
                // Clamps each dimension to the working area on its own axis. For example, a 480 by
                // 294 form on a 320 by 400 working area becomes 320 by 294. The size is assigned
                // only when it differs.
                var newSize = new Size(Math.Min(Width, screenSize.Width), Math.Min(Height, screenSize.Height));
                if (Size != newSize)
                {
                    Size = newSize;
                }

                PropertyInfo property = typeof(Form).GetProperty(@"FormBorderStyle");
                // Resolving the property on Form calls Form's own setter, whatever a derived type
                // declares under that name.
                property.SetValue(this, FormBorderStyle.FixedSingle, null);
            }
        }

        /// <summary>
        /// Builds the dialog body while layout is suspended. Header bounds come from
        /// InitializeHeader, and the status strip bounds are taken from the bottom of the client
        /// area. The view container takes the space between them and is docked to fill.
        /// </summary>
        private void InitializeComponent()
        {
            var size = new Size(240, 294);
            AutoScaleDimensions = LayoutConstants.Form.AutoScaleDimensions;
            AutoScaleMode = LayoutConstants.Form.AutoScaleMode;
            BackColor = LayoutConstants.Colors.ApplicationBackColor;
            ClientSize = size;
            Icon = Resources.dT;

            SuspendLayout();

            Rectangle headerBounds = InitializeHeader(size);
            var statusStripBounds = new Rectangle(0, size.Height - LayoutConstants.StatusStrip.Normal.Height, size.Width, LayoutConstants.StatusStrip.Normal.Height);

            // configure selected view container bounds and add as control
            Rectangle selectedViewContainerBounds = Rectangle.FromLTRB(0, headerBounds.Bottom, headerBounds.Width, statusStripBounds.Top);
            _SelectedViewContainer = new ExtensiblePanel { BackColor = LayoutConstants.Colors.ApplicationBackColor, Dock = DockStyle.Fill, Margin = new Padding(0), Padding = new Padding(0), Bounds = selectedViewContainerBounds, TabIndex = 1 };
            Controls.Add(new Control());
            _SelectedViewContainer.AddAdjustForInputPanelBehavior();
            _SelectedViewContainer.Resize += OnSelectedViewContainerResize;
            _SelectedViewContainerEnabledAdapter = _SelectedViewContainer.AddEnabledAdapter();
            OnDispose.Add(() => OnDisposeCollection.DisposeAndSetToNull(ref _SelectedViewContainerEnabledAdapter));
            Controls.Add(_SelectedViewContainer);
            _SelectedViewContainer.BringToFront();

            WindowState = FormWindowState.Maximized;
            FormBorderStyle = FormBorderStyle.None;
            Text = @"digiTICKET";

            ResumeLayout(false);
            this.PerformLayout();
        }

        private bool BusyFocusEnabled
        {
            get
            {
                // Reads false when no busy focus adapter exists, and the setter then does nothing.
                return _BusyFocusEnabledAdapter != null && _BusyFocusEnabledAdapter.Enabled;
            }
            set
            {
                if (_BusyFocusEnabledAdapter != null)
                {
                    _BusyFocusEnabledAdapter.Enabled = value;
                }
            }
        }

        private void OnIsBusyChanged(bool value)
        {
            try
            {
                // While busy, every part except the busy focus is disabled; clearing busy reverses
                // each setting.
                SelectedViewContainerEnabled = !value;
                MenuEnabled = !value;
                BusyFocusEnabled = value;
                HeaderEnabled = !value;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        private void OnSelectedViewChanged(Control oldValue, Control newValue)
        {
            try
            {
                bool removeSelectedView = false;

                if (oldValue != null)
                {
                    // if selected view that is going to be removed 
                    // has input focus set focus to the container 
                    if (ControlHasFocus(oldValue))
                    {
                        // If the container cannot take focus, the outgoing view is flagged for the
                        // disable and hide step below.
                        removeSelectedView = !_SelectedViewContainer.Focus();
                    }

                    _SelectedViewContainer.Controls.Remove(oldValue);
                }

                if (newValue != null)
                {
                    Padding margin = GetMargin(newValue);
                    // The view fills the container's client rectangle less its margin, and the
                    // all-sides anchor keeps those gaps as the container resizes.
                    newValue.Bounds = _SelectedViewContainer.ClientRectangle.Subtract(margin.Scale());
                    newValue.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Left;

                    _SelectedViewContainer.Controls.Add(newValue);
                }

                // Focus is checked again after removal, and a view that still holds it is disabled
                // and hidden rather than left active.
                if (removeSelectedView && ControlHasFocus(oldValue))
                {
                    oldValue.Enabled = false;
                    oldValue.Visible = false;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        private void OnSelectedViewContainerResize(object sender, EventArgs e)
        {
            _SelectedViewContainer.Invalidate();
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            BackColor = LayoutConstants.Colors.ApplicationBackColor;

            base.OnSystemColorsChanged(e);
        }

        private static bool ControlHasFocus(Control value)
        {
            IntPtr focusWindow = Win32.GetFocus();
            // Reading Handle creates the window handle if it does not exist yet.
            var valueHandle = value.Handle;

            // A zero focus window means nothing has focus and gives false. Otherwise, a match
            // counts when the focused window is the control itself or any child window of it.
            return focusWindow != IntPtr.Zero && (valueHandle == focusWindow || Win32.IsChild(valueHandle, focusWindow));
        }

        private static Padding GetMargin(Control value)
        {
            PropertyInfo property = value.GetType().GetProperty(@"Margin", typeof(Padding));

            // A control type without a public Padding property named Margin gets the normal layout
            // margin.
            return property != null ? (Padding)property.GetValue(value, null) : LayoutConstants.Margins.Normal;
        }
    }
}
