/*
 * A non-modal busy/progress window that shows a caption, two status lines, a progress bar and a
 * cancel button. Every public property, and Close, can be called from any thread: off the UI
 * thread each one re-runs itself through Invoke on the control's thread. OnCreateControls builds
 * the child controls once. OnLayoutControls stacks them top to bottom using preferred heights that
 * are measured once and cached. OnDestroyControls releases them. Showing the window disables its
 * owner and closing it re-enables the owner. Closing from the title bar runs CancelCommand, while
 * closing through Close() skips that command. ShowDialog is blocked, so callers must use Show.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Represents user interface for view commanding the busy task indicator.
    /// </summary>
    public class BusyIndicatorView : FormViewBase
    {
        /// <summary>
        /// Text given to the cancel button when the child controls are built in OnCreateControls.
        /// </summary>
        private const string CANCEL_BUTTON_TEXT = "Cancel";

        /// <summary>
        /// Vertical gap between stacked rows in OnLayoutControls, which is 5 pixels. The cancel
        /// button row uses three times this height, which is 15 pixels.
        /// </summary>
        private static readonly Size _InnerMargin = new Size(5, 5);

        /// <summary>
        /// _Caption, _Status1, _Status2 and _Title only supply the starting texts in
        /// OnCreateControls. Nothing here writes them afterwards. Later reads and writes of Status1
        /// and Status2 go straight to the labels.
        /// </summary>
        private string _Caption = string.Empty;
        private Button _CancelButton;
        private ICommandingAdapter _CancelCommandingAdapter;
        private SafeTimer _CancelTimer;
        private Label _CaptionLabel;
        private Panel _CaptionPanel;
        /// <summary>
        /// Set by Close() and cleared at the end of OnFormClosing. This keeps a closing started by
        /// Close() from being treated as the user closing the window.
        /// </summary>
        private bool _CloseCalled;
        /// <summary>
        /// These cached preferred sizes use zero, or Size.Empty, to mean "not measured yet". The
        /// Ensure methods fill them on first use and nothing resets them, so a later change to text
        /// or font does not change the row heights.
        /// </summary>
        private Size _MeasureCancelButtonSize;
        private int _MeasureCaptionLabelHeight;
        private int _MeasureProgressBarHeight;
        private int _MeasureStatus1LabelHeight;
        private int _MeasureStatus2LabelHeight;
        private ProgressBar _ProgressBar;
        private string _Status1 = string.Empty;
        private Label _Status1Label;
        private string _Status2 = string.Empty;
        private Label _Status2Label;
        private Panel _StatusPanel;
        private string _Title = string.Empty;

        /// <summary>
        /// </summary>
        /// <param name="context"></param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="context"/> is <see langword="null"/>.</para>
        /// </exception>
        public BusyIndicatorView([NotNull] ViewContext context)
            : base(context)
        {
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="ProgressValue"/>
        /// <seealso cref="ProgressMinimum"/>
        /// <seealso cref="ProgressMaximum"/>
        /// <seealso cref="ProgressStyle"/>
        public bool HasProgressBar
        {
            // Every marshaled accessor follows this pattern. Off the UI thread, Invoke re-runs the
            // same accessor on the control's thread, waits for it to finish, and the boxed result
            // is unboxed. On the UI thread it reads the control directly.
            get
            {
                return InvokeRequired
                    ? (bool)Invoke((Func<bool>)(() => HasProgressBar))
                    : _ProgressBar.Enabled;
            }
            set
            {
                // Static-checking postcondition: after the set, the getter must read back the same
                // value.
                Contract.Ensures(value == HasProgressBar, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    // The return after marshaling stops the assignment from also running on the
                    // calling thread.
                    Invoke((Action)(() => HasProgressBar = value));
                    return;
                }
                _ProgressBar.Enabled = value;
            }
        }

        protected override bool LayoutControlOnResize { get { return true; } }

        private Size MeasureCancelButtonSize
        {
            get
            {
                // The first read measures the control and later reads return the cached size.
                EnsureMeasureCancelButtonSize();
                return _MeasureCancelButtonSize;
            }
        }

        private int MeasureCaptionLabelHeight
        {
            get
            {
                EnsureMeasureCaptionLabelSize();
                return _MeasureCaptionLabelHeight;
            }
        }

        private int MeasureProgressBarHeight
        {
            get
            {
                EnsureMeasureProgressBarSize();
                return _MeasureProgressBarHeight;
            }
        }

        private int MeasureStatus1LabelHeight
        {
            get
            {
                EnsureMeasureStatus1LabelSize();
                return _MeasureStatus1LabelHeight;
            }
        }

        private int MeasureStatus2LabelHeight
        {
            get
            {
                EnsureMeasureStatus2LabelSize();
                return _MeasureStatus2LabelHeight;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="ProgressValue"/>
        /// <seealso cref="ProgressMinimum"/>
        /// <seealso cref="ProgressStyle"/>
        public int ProgressMaximum
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (int)Invoke((Func<int>)(() => ProgressMaximum))
                    : _ProgressBar.Maximum;
            }
            set
            {
                Contract.Ensures(value == ProgressMaximum, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => ProgressMaximum = value));
                    return;
                }
                // ProgressBar rejects a negative Maximum. Lowering Maximum below Value or Minimum
                // pulls those values down with it.
                _ProgressBar.Maximum = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="ProgressValue"/>
        /// <seealso cref="ProgressMaximum"/>
        /// <seealso cref="ProgressStyle"/>
        public int ProgressMinimum
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (int)Invoke((Func<int>)(() => ProgressMinimum))
                    : _ProgressBar.Minimum;
            }
            set
            {
                Contract.Ensures(value == ProgressMinimum, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => ProgressMinimum = value));
                    return;
                }
                // Raising Minimum above the current Value or Maximum pulls those values up with it
                // in the ProgressBar.
                _ProgressBar.Minimum = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="ProgressValue"/>
        /// <seealso cref="ProgressMinimum"/>
        /// <seealso cref="ProgressMaximum"/>
        public ProgressBarStyle ProgressStyle
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (ProgressBarStyle)Invoke((Func<ProgressBarStyle>)(() => ProgressStyle))
                    : _ProgressBar.Style;
            }
            set
            {
                Contract.Ensures(value == ProgressStyle, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => ProgressStyle = value));
                    return;
                }
                // Marquee animates and ignores Value. ProgressValue only becomes visible after
                // switching to Blocks or Continuous.
                _ProgressBar.Style = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="ProgressMinimum"/>
        /// <seealso cref="ProgressMaximum"/>
        /// <seealso cref="ProgressStyle"/>
        public int ProgressValue
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (int)Invoke((Func<int>)(() => ProgressValue))
                    : _ProgressBar.Value;
            }
            set
            {
                Contract.Ensures(value == ProgressValue, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => ProgressValue = value));
                    return;
                }
                // ProgressBar throws ArgumentOutOfRangeException for a value outside
                // Minimum..Maximum. With the starting range 0..100, setting 150 throws, so widen
                // the range before setting the value.
                _ProgressBar.Value = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="Status2"/>
        public string Status1
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (string)Invoke((Func<string>)(() => Status1))
                    : _Status1Label.Text;
            }
            set
            {
                Contract.Ensures(value == Status1, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => Status1 = value));
                    return;
                }
                // The label is the only store of this text, so the getter returns exactly what the
                // last setter wrote.
                _Status1Label.Text = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="Status1"/>
        public string Status2
        {
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (string)Invoke((Func<string>)(() => Status2))
                    : _Status2Label.Text;
            }
            set
            {
                Contract.Ensures(value == Status2, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => Status2 = value));
                    return;
                }
                _Status2Label.Text = value;
            }
        }

        /// <summary>
        /// </summary>
        public string Title
        {
            // Title is an alias for Caption and reads and writes that property, not the _Title
            // field.
            get { return Caption; }
            set { Caption = value; }
        }

        /// <summary>
        ///     Gets or sets a <see cref="ICommand"/>.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                this.EnsureNotDisposed();
                // This accessor is not marshaled to the UI thread. It reads and writes the command
                // held by the adapter attached to the cancel button in OnCreateControls.
                return _CancelCommandingAdapter.Command;
            }
            set
            {
                Contract.Ensures(value == CancelCommand, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                _CancelCommandingAdapter.Command = value;
            }
        }

        /// <summary>
        ///     Gets or sets a <see cref="Boolean"/>.
        /// </summary>
        public bool CanCancel
        {
            // ReSharper disable once MergeConditionalExpression
            get
            {
                this.EnsureNotDisposed();
                return InvokeRequired
                    ? (bool)Invoke((Func<bool>)(() => CanCancel))
                    : _CancelButton.Enabled;
            }
            set
            {
                Contract.Ensures(value == CanCancel, ErrorString.CheckCurrentThreadExistence);
                this.EnsureNotDisposed();
                if (InvokeRequired)
                {
                    Invoke((Action)(() => CanCancel = value));
                    return;
                }
                // This only enables or disables the button. OnFormClosing ignores this flag and
                // asks the command's CanExecute instead.
                _CancelButton.Enabled = value;
            }
        }

        /// <summary>
        /// </summary>
        /// <seealso cref="OnFormClosing"/>
        public void Close()
        {
            if (InvokeRequired)
            {
                // Marshals so that the flag and base.Close both run on the UI thread, in that
                // order.
                Invoke(new Action(Close));
                return;
            }
            // Form.Close raises FormClosing synchronously and reports CloseReason.UserClosing, the
            // same reason as a title-bar close. The flag must be set before base.Close because it
            // is the only way OnFormClosing can tell the two apart.
            _CloseCalled = true;
            base.Close();
        }

        private void EnsureMeasureCancelButtonSize()
        {
            // Size.Empty doubles as "not measured". A button whose preferred size really is empty
            // would be measured again on every layout.
            if (_MeasureCancelButtonSize == Size.Empty)
            {
                // Passing Size.Empty asks for the button's preferred size with no constraint.
                _MeasureCancelButtonSize = _CancelButton.GetPreferredSize(Size.Empty);
            }
        }

        private void EnsureMeasureCaptionLabelSize()
        {
            // A preferred height of zero is indistinguishable from "not measured", so such a label
            // is measured on every layout pass.
            if (_MeasureCaptionLabelHeight == 0)
            {
                _MeasureCaptionLabelHeight = _CaptionLabel.GetPreferredSize(Size.Empty).Height;
            }
        }

        private void EnsureMeasureProgressBarSize()
        {
            if (_MeasureProgressBarHeight == 0)
            {
                _MeasureProgressBarHeight = _ProgressBar.GetPreferredSize(Size.Empty).Height;
            }
        }

        private void EnsureMeasureStatus1LabelSize()
        {
            if (_MeasureStatus1LabelHeight == 0)
            {
                _MeasureStatus1LabelHeight = _Status1Label.GetPreferredSize(Size.Empty).Height;
            }
        }

        private void EnsureMeasureStatus2LabelSize()
        {
            if (_MeasureStatus2LabelHeight == 0)
            {
                _MeasureStatus2LabelHeight = _Status2Label.GetPreferredSize(Size.Empty).Height;
            }
        }

        /// <summary>
        ///     Centers the owner and this view before the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            // When the window has no owner, centering is skipped. Centering runs before
            // base.OnCreateControl.
            if (Owner != null)
            {
                Owner.Center(this);
            }
            base.OnCreateControl();
        }

        /// <summary>
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        ///     <para>This object has been disposed.</para>
        /// </exception>
        /// <exception cref="InvalidOperationException">
        ///     <para>An error occurred because a child <see cref="Control"/> already had a parent.</para>
        ///     <para>OR</para>
        ///     <para>An error occurred because a child <see cref="Control"/> was set to be its own parent.</para>
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "[Justification]")]
        protected override void OnCreateControls([NotNull] ViewContext context)
        {
            // Properties.
            AutoSize = true;

            // Initialization.
            var resources = new ComponentResourceManager(typeof(BusyIndicatorView));

            // Properties.
            Icon = (Icon)resources.GetObject("$this.Icon");
            // The window title comes from the _Title field here, not from the Title property.
            Text = _Title;

            // Initialization.
            _CaptionPanel = ComponentProvider.Default.CreateComponent<Panel>();

            // Initialization.
            _CaptionLabel = LabelProvider.Default.CreateHeading1Label();

            // Properties.
            _CaptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _CaptionLabel.TextAlign = ContentAlignment.MiddleLeft;
            // Like the status labels below, this label starts with its backing field's text.
            _CaptionLabel.Text = _Caption;

            // Properties.
            _CaptionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _CaptionPanel.TabStop = false;

            // Controls.
            Controls.Add(_CaptionPanel);
            // The caption label lives inside its own panel, separate from the status panel that
            // holds the two status rows and the progress bar.
            _CaptionPanel.Controls.Add(_CaptionLabel);

            // Initialization.
            _StatusPanel = ComponentProvider.Default.CreateComponent<Panel>();

            // Initialization.
            _Status1Label = LabelProvider.Default.CreateLabel();

            // Properties.
            _Status1Label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _Status1Label.TextAlign = ContentAlignment.MiddleLeft;
            _Status1Label.Text = _Status1;

            // Initialization.
            _Status2Label = LabelProvider.Default.CreateLabel();

            // Properties.
            _Status2Label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _Status2Label.TextAlign = ContentAlignment.MiddleLeft;
            _Status2Label.Text = _Status2;

            // Initialization.
            _ProgressBar = ComponentProvider.Default.CreateComponent<ProgressBar>();

            // Properties.
            _ProgressBar.Style = ProgressBarStyle.Marquee;
            // Starts in Marquee mode with range 0..100 and value 0. An indeterminate animation
            // therefore shows until a caller switches ProgressStyle.
            _ProgressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _ProgressBar.Minimum = 0;
            _ProgressBar.Maximum = 100;
            _ProgressBar.Value = 0;

            // Properties.
            _StatusPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _StatusPanel.TabStop = false;

            // Controls.
            _StatusPanel.Controls.Add(_Status1Label);
            _StatusPanel.Controls.Add(_Status2Label);
            // Order of addition is also the order the rows are stacked in OnLayoutControls.
            _StatusPanel.Controls.Add(_ProgressBar);

            // Initialization.
            _CancelButton = ComponentProvider.Default.CreateComponent<Button>();

            // Properties.
            _CancelButton.Text = CANCEL_BUTTON_TEXT;
            _CancelButton.DialogResult = DialogResult.Cancel;
            _CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Fixed tab position for the cancel button among the form's controls.
            _CancelButton.TabIndex = 4;

            // Initialization.
            _CancelCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(_CancelButton);

            // Controls.
            Controls.Add(_StatusPanel);
            Controls.Add(_CancelButton);

            // Starting size of 528 by 100. AutoSize, set above, lets the form grow when its
            // children need more room.
            Size = new Size(528, 100);
        }

        /// <summary>
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        ///     <para>This object has been disposed.</para>
        /// </exception>
        protected override void OnDestroyControls()
        {
            // Properties.
            Icon icon = Icon;

            // Properties.
            Icon = null;

            // Finalization.
            if (icon != null)
            {
                // The icon was detached from the form before this disposal, so the form is never
                // left holding a disposed icon.
                icon.Dispose();
            }

            // Finalization.
            using (Interlocked.Exchange(ref _CaptionLabel, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _CaptionPanel, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _Status1Label, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _Status2Label, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _ProgressBar, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _StatusPanel, null)) { }

            // Finalization.
            Button cancelButton = Interlocked.Exchange(ref _CancelButton, null);
            // Each field is swapped to null with Interlocked.Exchange and the old control is
            // disposed by using, which does nothing for null. Running this teardown a second time
            // therefore finds nothing left to release.
            try
            {
                // Invocation.
                if (cancelButton != null)
                {
                    // The adapter is detached while the button still exists. The finally block
                    // still disposes the button if removal throws.
                    ControlCommandingAdapter.RemoveCommandingAdapter(cancelButton);
                }
            }
            finally
            {
                // Finalization.
                if (cancelButton != null)
                {
                    cancelButton.Dispose();
                }
            }

            // Finalization.
            using (Interlocked.Exchange(ref _CancelCommandingAdapter, null)) { }

            // Finalization.
            using (Interlocked.Exchange(ref _CaptionPanel, null)) { }

            // Base.
            base.OnDestroyControls();
        }

        /// <summary>
        ///     Raises the <see cref="Form.FormClosed"/> event.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Re-enables the owner that OnShown disabled. This runs on every close, whatever the
            // reason, and does nothing when there is no owner.
            SetOwnerEnabled(Owner, true);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     <para><paramref name="e"/> is <see langword="null"/>.</para>
        /// </exception>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e == null)
            {
                // The event arguments are read below for CloseReason and Cancel, so null is
                // rejected first.
                throw new ArgumentNullException("e");
            }
            // Only a user close that did not come through Close() consults the cancel command.
            // With no command set, that close goes ahead unchanged.
            if (TheyClickedTheX(e))
            {
                // Initialization.
                ICommand closeCommand = CancelCommand;

                // Constraints.
                if (closeCommand != null)
                {
                    if (closeCommand.CanExecute(null))
                    {
                        // Running the command does not cancel the close, so the window still
                        // closes afterwards.
                        closeCommand.Execute(null);
                    }
                    else
                    {
                        // The command refuses, so the window stays open and the owner stays
                        // disabled.
                        e.Cancel = true;
                    }
                }
            }
            base.OnFormClosing(e);
            // Reset after the base handlers so that, if the close was cancelled, the next user
            // close counts as the user's again.
            _CloseCalled = false;
        }

        /// <summary>
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        ///     <para>This object has been disposed.</para>
        /// </exception>
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "[Justification]")]
        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            // Initialization.
            var captionLabelBounds = new Rectangle(0, 0, targetBounds.Width, MeasureCaptionLabelHeight);
            // Rows stack below the caption with a 5-pixel gap. For example, with a caption height
            // of 20 and status heights of 15, Status1 spans 25 to 40, Status2 spans 45 to 60, and
            // a 23-pixel progress bar spans 65 to 88.
            var status1LabelBounds = new Rectangle(0, captionLabelBounds.Bottom + _InnerMargin.Height, targetBounds.Width, MeasureStatus1LabelHeight);
            var status2LabelBounds = new Rectangle(0, status1LabelBounds.Bottom + _InnerMargin.Height, targetBounds.Width, MeasureStatus2LabelHeight);
            var progressBarBounds = new Rectangle(0, status2LabelBounds.Bottom + _InnerMargin.Height, targetBounds.Width, MeasureProgressBarHeight);
            var cancelButtonSize = MeasureCancelButtonSize;
            // The button is right-aligned and placed 15 pixels below the progress bar. Continuing
            // the example with a width of 500 and a 75 by 23 button, its bounds are (425, 103, 75,
            // 23).
            var cancelButtonBounds = new Rectangle(targetBounds.Width - cancelButtonSize.Width, progressBarBounds.Bottom + _InnerMargin.Height * 3, cancelButtonSize.Width, cancelButtonSize.Height);

            // Constraints.
            if (_CaptionLabel.Bounds != captionLabelBounds)
            {
                _CaptionLabel.Bounds = captionLabelBounds;
            }

            // Constraints.
            if (_Status1Label.Bounds != status1LabelBounds)
            {
                _Status1Label.Bounds = status1LabelBounds;
            }

            // Constraints.
            if (_Status2Label.Bounds != status2LabelBounds)
            {
                _Status2Label.Bounds = status2LabelBounds;
            }

            // Constraints.
            if (_ProgressBar.Bounds != progressBarBounds)
            {
                _ProgressBar.Bounds = progressBarBounds;
            }

            // Constraints.
            if (_CancelButton.Bounds != cancelButtonBounds)
            {
                _CancelButton.Bounds = cancelButtonBounds;
            }
        }

        /// <summary>
        ///     Raises the <see cref="Form.Shown"/> event.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Disabling the owner while this window is visible gives modal-like blocking without
            // ShowDialog. A null owner is skipped.
            SetOwnerEnabled(Owner, false);
            base.OnShown(e);
        }

        /// <summary>
        ///     Displays the control.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        ///     <para>An error occurred because a child <see cref="Control"/> already had a parent.</para>
        ///     <para>OR</para>
        ///     <para>An error occurred because a child <see cref="Control"/> was set to be its own parent.</para>
        ///     <para>OR</para>
        ///     <para>An error occurred because component requires a graphical user interface which this environment does not support.</para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     <para>This object has been disposed.</para>
        /// </exception>
        /// <seealso cref="Close"/>
        public void Show() { Show(Win32.GetActiveForm()); }

        /// <summary>
        ///     Displays the control with the specified owner.
        /// </summary>
        /// <param name="owner"></param>
        /// <exception cref="InvalidOperationException">
        ///     <para>An error occurred because a child <see cref="Control"/> already had a parent.</para>
        ///     <para>OR</para>
        ///     <para>An error occurred because a child <see cref="Control"/> was set to be its own parent.</para>
        ///     <para>OR</para>
        ///     <para>An error occurred because component requires a graphical user interface which this environment does not support.</para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     <para>This object has been disposed.</para>
        /// </exception>
        /// <seealso cref="Close"/>
        public void Show(IWin32Window owner) { base.Show(owner); }

        /// <summary>
        ///     Not supported; use <see cref="Show()"/> instead.
        /// </summary>
        /// <exception cref="NotSupportedException">
        ///     <para>Always thrown.</para>
        /// </exception>
        [Obsolete("Use Show()", true)]
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods", Justification = "[Justification]")]
        public new DialogResult ShowDialog() { throw new NotSupportedException(); }

        /// <summary>
        ///     Not supported; use <see cref="Show(IWin32Window)"/> instead.
        /// </summary>
        /// <param name="owner">
        ///     Any object that implements <see cref="IWin32Window"/> that represents the top-level window that will own the modal dialog box.
        /// </param>
        /// <exception cref="NotSupportedException">
        ///     <para>Always thrown.</para>
        /// </exception>
        [Obsolete("Use Show(owner)", true)]
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods", Justification = "[Justification]")]
        public new DialogResult ShowDialog(IWin32Window owner) { throw new NotSupportedException(); }

        private bool TheyClickedTheX(FormClosingEventArgs e)
        {
            // True only when the reason is UserClosing and Close() was not called. Other reasons,
            // such as the application exiting or the owner closing, never run the cancel command.
            return e.CloseReason == CloseReason.UserClosing && !_CloseCalled;
        }

        /// <summary>
        /// </summary>
        /// <param name="disposing">
        ///     <para><see langword="true"/> if managed resources should be disposed;
        ///     otherwise, <see langword="false"/>.</para>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Runs only for an explicit Dispose. The timer is swapped to null first, so a repeated
            // Dispose does not dispose it again.
            if (disposing)
            {
                // Finalization.
                SafeTimer cancelTimer = Interlocked.Exchange(ref _CancelTimer, null);

                // Finalization.
                if (cancelTimer != null)
                {
                    cancelTimer.Dispose();
                }
            }

            // Base.
            base.Dispose(disposing);
        }

        private static void SetOwnerEnabled(Form owner, bool value)
        {
            // A window shown without an owner has nothing to enable or disable.
            if (owner != null)
            {
                owner.Enabled = value;
            }
        }
    }
}
