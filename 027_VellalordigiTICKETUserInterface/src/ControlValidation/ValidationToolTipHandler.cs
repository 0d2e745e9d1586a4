/*
 * Shows the first validation error of one control in an owner-drawn tooltip while that control has
 * focus. Setting ValidationErrors derives ErrorMessage from the first result. A changed message is
 * handed to the control's UI thread, where focus handlers are attached when a message appears and
 * detached when it clears, and the tooltip is shown, hidden or refreshed if the control is
 * focused. Showing measures the text, stores that size for the Popup handler, and tries anchors in
 * a fixed order to place the tooltip inside the form without covering selectable controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.UserInterface.ControlValidation
{
    internal class ValidationToolTipHandler : Disposable
    {
        #region Private Fields ...................................................................

        /// <summary>
        /// Reads the non-public Handle property of ToolTip by reflection to get the native tooltip
        /// window, which SetToolTipFont needs in order to send WM.SETFONT.
        /// </summary>
        private static readonly PropertyInfo _ToolTipHandleProperty = typeof (ToolTip)
            .GetProperty("Handle", BindingFlags.NonPublic | BindingFlags.Instance);

        private string _ErrorMessage;

        private IEnumerable<ValidationResult> _ValidationErrors;
        private OnErrorMessageChangedDelegate _OnErrorMessageChangedDelegate;
        private ToolTip _ValidationToolTip;
        private Control _Control;
        /// <summary>
        /// Size measured in ShowToolTip right before Show. The Popup handler applies it once and
        /// then resets it to Size.Empty.
        /// </summary>
        private Size _OnPopupToolTipSize;
        private int _Margin;
        private Padding _Padding;
        private TextFormatFlags _TextFormatFlags;
        private Font _ToolTipFont;
        private Color _ForeColor;
        private Color _BackColor;
        private static readonly AnchorStyles[] _PreferredAnchorStyles;

        static ValidationToolTipHandler()
        {
            // Placement order tried by CalculateToolTipOrigin, as GetBounds lays it out: first
            // right of the control, then left of it, both vertically centered. Next come below and
            // above, starting at the control's left edge, and last below and above, starting
            // margin pixels past its right edge. None of these combines opposite sides, so each
            // yields exactly the tooltip size.
            _PreferredAnchorStyles = new[]
            {
                AnchorStyles.Right, AnchorStyles.Left, AnchorStyles.Bottom | AnchorStyles.Left, AnchorStyles.Top | AnchorStyles.Left,
                AnchorStyles.Bottom | AnchorStyles.Right, AnchorStyles.Top | AnchorStyles.Right
            };
        }

        #endregion

        #region Public Properties ...................................................................

        public int Margin
        {
            get { return _Margin; }
            set { _Margin = value; }
        }

        public Padding Padding
        {
            get { return _Padding; }
            set { _Padding = value; }
        }

        public TextFormatFlags TextFormat
        {
            get { return _TextFormatFlags; }
            set { _TextFormatFlags = value; }
        }

        public Font Font
        {
            get { return _ToolTipFont; }
            set { _ToolTipFont = value; }
        }

        public Color ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; }
        }

        public Color BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            // Raises OnErrorMessageChanged only for a real change and passes the previous text,
            // which the UI-thread handler needs to tell appearing, clearing and replaced messages
            // apart.
            private set
            {
                if (_ErrorMessage != value)
                {
                    string oldValue = _ErrorMessage;
                    _ErrorMessage = value;
                    OnErrorMessageChanged(oldValue, value);
                }
            }
        }

        public IEnumerable<ValidationResult> ValidationErrors
        {
            get
            {
                return _ValidationErrors;
            }
            // Compares references only, so assigning a new collection always recomputes the
            // message. An unchanged first message is then stopped by the ErrorMessage setter.
            set
            {
                if (_ValidationErrors != value)
                {
                    _ValidationErrors = value;
                    OnValidationErrorsChanged(value);
                }
            }
        }

        private ToolTip ValidationToolTip
        {
            get
            {
                if (_ValidationToolTip == null)
                {
                    _ValidationToolTip = CreateValidationToolTip();
                }
                return _ValidationToolTip; 
            }
        }

        private IntPtr ToolTipHandle
        {
            get 
            { 
                return GetToolTipHandle(ValidationToolTip); 
            }
        }

        #endregion
        #region Constructor(s) ...................................................................

        /// <summary>
        /// Defaults are 3 pixels between control and tooltip, 5 pixels of padding on each side, and
        /// single-line centered text. Font and colors come from ControlValidationProvider.
        /// </summary>
        public ValidationToolTipHandler(Control control)
        {
            _Control = control;
            // Stored as a delegate so that OnErrorMessageChanged can either call it directly or
            // pass it to Control.Invoke.
            _OnErrorMessageChangedDelegate = OnErrorsMessageChangedUIThread;

            Margin = 3;
            Padding = new Padding(5);
            Font = ControlValidationProvider.ValidationToolTipFont;
            ForeColor = ControlValidationProvider.ValidationForeColor;
            BackColor = ControlValidationProvider.ValidationBackColor;
            TextFormat = TextFormatFlags.HidePrefix | TextFormatFlags.Internal |
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
        }

        #endregion
        #region Private Methods ...................................................................

        private void OnValidationErrorsChanged(IEnumerable<ValidationResult> value)
        {
            ErrorMessage = GetErrorMessage(value);
        }

        /// <summary>
        /// Does nothing when there is no control. Control.Invoke is synchronous, so the
        /// ValidationErrors setter returns only after the UI thread has handled the change.
        /// </summary>
        private void OnErrorMessageChanged(string oldValue, string newValue)
        {
            if (_Control != null)
            {
                if (_Control.InvokeRequired)
                {
                    // InvokeRequired required compares the thread ID of the 
                    // calling thread to the thread ID of the creating thread. 
                    // If these threads are different, it returns true. 
                    _Control.Invoke(_OnErrorMessageChangedDelegate, oldValue, newValue);
                }
                else
                {
                    _OnErrorMessageChangedDelegate(oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Worked cases: null to 'Required' subscribes the focus handlers and, if the control is
        /// focused, shows the tooltip. 'Required' to empty unsubscribes them and hides it. One
        /// non-empty message to another leaves the single subscription in place and refreshes. Null
        /// to empty subscribes and at once unsubscribes, so nothing stays attached, and it reaches
        /// the refresh branch if the control is focused.
        /// </summary>
        private void OnErrorsMessageChangedUIThread(string oldValue, string newValue)
        {
            bool hasOldValue = !string.IsNullOrEmpty(oldValue);
            bool hasNewValue = !string.IsNullOrEmpty(newValue);

            if (!hasOldValue)
            {
               _Control.GotFocus += OnGotFocus;
               _Control.LostFocus += OnLostFocus;
            }

            if (!hasNewValue)
            {
                _Control.GotFocus -= OnGotFocus;
                _Control.LostFocus -= OnLostFocus;
            }

            if(_Control.Focused)
            {
                if (hasOldValue && !hasNewValue)
                {
                    // No longer has validation issues. Stop 
                    // showing tool tip.
                    StopUIThread();
                }
                else if (!hasOldValue && hasNewValue)
                {
                    StartUIThread();
                }
                else
                {
                    UpdateMessageUIThread();
                }
            }
        }

        private void OnGotFocus(object sender, EventArgs e)
        {
            StartUIThread();
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            StopUIThread();
        }

        private void StartUIThread()
        {
            ShowToolTip();
        }

        /// <summary>
        /// The size must be stored before Show, because Show raises Popup, which reads it. A
        /// duration of int.MaxValue keeps the tooltip up until StopUIThread hides it, and the
        /// location is relative to the control.
        /// </summary>
        private void ShowToolTip()
        {
            _OnPopupToolTipSize = GetToolTipSize(ErrorMessage, Font, TextFormat, Padding);
            Point location = CalculateToolTipOrigin(_Control, _OnPopupToolTipSize, Margin);            
            ValidationToolTip.Show(ErrorMessage, _Control, location, int.MaxValue);
        }

        private void UpdateMessageUIThread()
        {
            // Re-shows, and so re-measures and re-places, only when the text ToolTip reports for
            // the control differs from the current message.
            if (ValidationToolTip.GetToolTip(_Control) != ErrorMessage)
            {
                ShowToolTip();
            }
        }

        private void UpdateLocationUIThread()
        {
            ShowToolTip();
        }

        private void StopUIThread()
        {
            ValidationToolTip.Hide(_Control);
        }

        protected override void Dispose(bool disposing)
        {
            // Only a tooltip that was actually created is torn down. The field is then cleared, so
            // a repeated call skips this step.
            if (_ValidationToolTip != null)
            {
                DestroyValidationToolTip(_ValidationToolTip);
                _ValidationToolTip = null;
            }
            base.Dispose(disposing);
        }

        private void DestroyValidationToolTip(ToolTip toolTip)
        {
            // Handlers are removed before the tooltip is disposed, so the tooltip keeps no
            // delegates pointing back to this handler.
            toolTip.Draw -= OnDrawValidationToolTip;
            toolTip.Popup -= OnPopupValidationToolTip;
            toolTip.RemoveAll();
            toolTip.Dispose();
        }

        private ToolTip CreateValidationToolTip()
        {
            // OwnerDraw routes painting to OnDrawValidationToolTip, zero delays show the tooltip
            // at once, and ShowAlways shows it even when the form is inactive. The Draw handler
            // paints with these tooltip colors, not with the handler's ForeColor and BackColor
            // properties.
            ToolTip toolTip = new ToolTip()
            {
                AutomaticDelay = 0, AutoPopDelay = 0, 
                BackColor = ControlValidationProvider.ValidationBackColor, 
                ForeColor = Color.White, 
                InitialDelay = 0, OwnerDraw = true, 
                ReshowDelay = 0,  ShowAlways = true, 
                UseFading = true, UseAnimation = true
            };
                        
            toolTip.Draw += OnDrawValidationToolTip;
            toolTip.Popup += OnPopupValidationToolTip;
            
            SetToolTipFont(toolTip, Font);
            
            return toolTip;
        }

        private void OnPopupValidationToolTip(object sender, PopupEventArgs e)
        {
            // Replaces the size Windows would compute with the measured one that includes Padding.
            // The reset means each measured size serves one popup only.
            e.ToolTipSize = _OnPopupToolTipSize;
            _OnPopupToolTipSize = Size.Empty;
        }

        private void OnDrawValidationToolTip(object sender, DrawToolTipEventArgs e)
        {
            ToolTip tooltip = (ToolTip)sender;
            // Paints the background with GDI: a solid brush of the tooltip's BackColor is selected
            // into the device context, then a rounded rectangle is drawn over e.Bounds with 6
            // passed as the rounding value. Both handles are disposed by the using blocks before
            // the text is drawn.
            using (SafeHandle backgroundBrush = Win32.CreateSolidBrush(tooltip.BackColor))
            {
                using (SafeHandle graphicsHandle = Win32.GetDC(e.Graphics))
                {
                    Win32.SelectObject(graphicsHandle, backgroundBrush);
                    Win32.RoundRect(graphicsHandle, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom, 6);
                }
            }

            // The text area is e.Bounds inset by Padding and shifted down by GetCellDescent of the
            // font. For example, bounds (0,0,100,24), padding 5 and descent 3 give (5,8,90,14).
            float offset = e.Font.GetCellDescent();
            Rectangle textBounds = new Rectangle(e.Bounds.X + Padding.Left, (int)(e.Bounds.Y + Padding.Top + offset), e.Bounds.Width - Padding.Horizontal, e.Bounds.Height - Padding.Vertical);

            TextRenderer.DrawText(e.Graphics, e.ToolTipText, 
                e.Font, textBounds, tooltip.ForeColor,
                TextFormat);
        }

        /// <summary>
        /// Measures with unbounded size, then adds padding on both sides. For example, text of
        /// 80×15 with Padding 5 gives 90×25, the size later handed to Popup.
        /// </summary>
        private static Size GetToolTipSize(string text, Font font, TextFormatFlags textFormat, Padding padding)
        {            
            Size textSize = TextRenderer.MeasureText(text, font, Size.Empty, RemoveAlignment(textFormat));
            return new Size(textSize.Width + padding.Horizontal, textSize.Height + padding.Vertical);
        }

        private static TextFormatFlags RemoveAlignment(TextFormatFlags flags)
        {
            // Alignment and right-to-left flags are dropped for measuring, so only flags such as
            // SingleLine shape the measured size.
            return flags & ~(TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter |
                TextFormatFlags.Bottom | TextFormatFlags.RightToLeft);
        }

        public static string GetErrorMessage(IEnumerable<ValidationResult> errors)
        {
            // Null or empty input gives string.Empty, never null. Otherwise only the first
            // result's message is used. The sequence is enumerated twice, by Any and then by
            // First.
            return errors == null || !errors.Any() ? string.Empty : errors.First().ErrorMessage;
        }

        private static bool IsControlMoveMessage(Message message)
        {
            DebugX.WriteLine("IsControlMoveMessage " + (WM)message.Msg);
            return (WM)message.Msg == WM.IME_NOTIFY && ((int)message.WParam == 11);
        }

        private static void SetToolTipFont(ToolTip toolTip, Font font)
        {
            IntPtr hwnd = GetToolTipHandle(toolTip);
            Win32.SendMessage(hwnd, WM.SETFONT, font.ToHfont(), null);
        }

        private static IntPtr GetToolTipHandle(ToolTip toolTip)
        {
            return (IntPtr)_ToolTipHandleProperty.GetValue(toolTip, null);
        }

        /// <summary>
        /// Works in absolute coordinates and returns the origin relative to the control, as
        /// ToolTip.Show expects. Example with margin 3: a control at (100,50) sized 80×20 and a
        /// tooltip of 60×25 with the Right anchor give bounds (183,47,60,25). If those bounds lie
        /// inside the form and clear of controls, the result is (83,-3). If no anchor fits,
        /// Point.Empty, the control's top-left, is returned.
        /// </summary>
        private static Point CalculateToolTipOrigin(Control associatedControl, Size toolTipSize, int margin)
        {
            Form associatedForm = associatedControl.TopLevelControl as Form;
            if (associatedForm == null)
            {
                // Placement needs the hosting form's bounds, so a control that is not inside a
                // Form cannot show the tooltip.
                throw new InvalidOperationException("Unable to locate hosting form");
            }

            Rectangle formBounds = ControlHelper.GetAbsoluteBounds(associatedForm);
            Rectangle controlBounds = ControlHelper.GetAbsoluteBounds(associatedControl);
            // Includes the control itself, so no anchor may cover the control being validated.
            Rectangle[] activeControlBounds = GetActiveControls(associatedControl, true, true)
                .Select(x => ControlHelper.GetAbsoluteBounds(x)).ToArray();
            
            Point toolTipOrigin = Point.Empty;
            foreach (AnchorStyles anchor in _PreferredAnchorStyles)
            {
                Rectangle toolTipBounds = GetBounds(controlBounds, toolTipSize, margin, anchor);

                if (!formBounds.Contains(toolTipBounds))
                {
                    // Form doesn't contain tool tip bounds. Move on to
                    // the next anchor.
                    continue;
                }

                bool intersectsActiveControlBounds = activeControlBounds.Any(x => x.IntersectsWith(toolTipBounds));
                if (!intersectsActiveControlBounds)
                {
                    toolTipOrigin = new Point(toolTipBounds.X - controlBounds.X, toolTipBounds.Y - controlBounds.Y);
                    break;
                }
            }
            return toolTipOrigin;
        }

        /// <summary>
        /// Picks one placement per axis from the anchor flags. With no vertical flag the tooltip is
        /// vertically centered on the control, and with no horizontal flag it is horizontally
        /// centered. Top with Bottom, or Left with Right, gives a band inset by margin inside the
        /// control whose size ignores the tooltip.
        /// </summary>
        private static Rectangle GetBounds(Rectangle controlBounds, Size toolTipSize, int margin, AnchorStyles anchor)
        {
            bool hasTopAnchor = (anchor & AnchorStyles.Top) == AnchorStyles.Top;
            bool hasBottomAnchor = (anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom;
            bool hasLeftAnchor = (anchor & AnchorStyles.Left) == AnchorStyles.Left;
            bool hasRightAnchor = (anchor & AnchorStyles.Right) == AnchorStyles.Right;
            int top, bottom, left, right;

            if(hasTopAnchor)
            {
                if (hasBottomAnchor)
                {
                    // Parallel Movement
                    top = controlBounds.Top + margin;
                    bottom = controlBounds.Bottom - margin;
                }
                else
                {
                    // Above control
                    bottom = controlBounds.Top - margin;
                    top = bottom - toolTipSize.Height;
                }
            }
            else if(hasBottomAnchor)
            {
                // Below control
                top = controlBounds.Bottom + margin;
                bottom = top + toolTipSize.Height;
            }
            else
            {
                // Center movement
                bottom = (int)(controlBounds.Top + (controlBounds.Height / 2f) + (toolTipSize.Height / 2f));
                // With control top 50, height 20 and tooltip height 25, bottom is (int)(50 + 10 +
                // 12.5) = 72, so top is 47.
                top = bottom - toolTipSize.Height;
            }

            if (hasLeftAnchor)
            {
                if(hasRightAnchor)
                {
                    left = controlBounds.Left + margin;
                    right = controlBounds.Right - margin;
                }
                else if(hasBottomAnchor ^ hasTopAnchor)
                {
                    // Left
                    left = controlBounds.Left;
                    right = left + toolTipSize.Width;
                }
                else
                {
                    // Left of control
                    right = controlBounds.Left - margin;
                    left = right - toolTipSize.Width;
                }
            }
            else if(hasRightAnchor)
            {
                if (hasBottomAnchor ^ hasTopAnchor)
                {
                    // Right
                    left = controlBounds.Right + margin;
                    right = left + toolTipSize.Width;
                }
                else
                {
                    // Right of control
                    left = controlBounds.Right + margin;
                    right = left + toolTipSize.Width;
                }
            }
            else
            {
                // Center movement
                right = (int)(controlBounds.Left + (controlBounds.Width / 2f) + (toolTipSize.Width / 2f));
                left = right - toolTipSize.Width;
            }

            // Only the Top with Bottom or Left with Right bands can go negative. For example, a
            // control 4 pixels high with margin 3 gives a height of -2.
            if(right - left < 0 || bottom - top < 0)
            {
                throw new InvalidOperationException("Unable to anchor tool tip");
            }
            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Collects the control plus every selectable control reached by walking the tab order of
        /// the last element of GetAncestors, backwards and forwards from the control, skipping
        /// ancestors. Each walk stops at null or on returning to the control. The two walks may
        /// list the same control twice, which the intersection test tolerates.
        /// </summary>
        private static IEnumerable<Control> GetActiveControls(Control control, bool includeBefore, bool includeAfter)
        {
            List<Control> controls = new List<Control>() { control };
            IEnumerable<Control> ancestors = control.GetAncestors();
            Control topLevelControl = ancestors.Last();

            if (includeBefore)
            {
                for (Control currentControl = control;
                    (currentControl = topLevelControl.GetNextControl(currentControl, false)) != null && !(currentControl == control);)
                {
                    if (currentControl.CanSelect && !ancestors.Contains(currentControl))
                    {
                        controls.Add(currentControl);
                    }
                }
            }

            if (includeAfter)
            {
                for (Control currentControl = control;
                    (currentControl = topLevelControl.GetNextControl(currentControl, true)) != null && !(currentControl == control);)
                {
                    if (currentControl.CanSelect && !ancestors.Contains(currentControl))
                    {
                        controls.Add(currentControl);
                    }
                }
            }
            return controls;
        }
        #endregion
        /// <summary>
        /// Signature of OnErrorsMessageChangedUIThread, needed to pass that method to
        /// Control.Invoke.
        /// </summary>
        private delegate void OnErrorMessageChangedDelegate(string oldValue, string newValue);
    }
}
