/*
 * Hosts one swappable content control inside a fill-docked panel of the main form and remembers
 * the form's size between runs. A busy flag disables the panel, header and toolbar together,
 * moving the work to the UI thread when needed. Each size change stores a FormSize snapshot and
 * restarts a one-shot timer; when the timer fires, the snapshot is serialized into LocalSettings
 * under FormSizeKey. RestoreSize applies the stored or default size while a suppress flag stops
 * that apply from scheduling another save. The panel exists only between OnCreateControls and
 * OnDestroyControls; outside that span, members that touch it return null, false or Size.Empty, or
 * do nothing.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.App.Views
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Native;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Drawing;
    using Vellalor.digiTICKET.Utilities.Events;
    using Vellalor.digiTICKET.Utilities.Threading;
    using Vellalor.digiTICKET.Utilities.Xml;

    using Action = System.Action;

    public class AppView
        : FormViewBase, ISelectableView
    {

        #region Fields

        /// <summary>
        /// Debounce delay: each SaveSize restarts the timer, so resizes at 0 s and 1.5 s produce
        /// one write at about 3.5 s.
        /// </summary>
        private static readonly TimeSpan _SaveTimerDuration = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Latest unsaved size snapshot; the timer callback swaps it to null, so each snapshot is
        /// written at most once.
        /// </summary>
        private FormSize _FormSize;

        private bool _IsBusy;

        /// <summary>
        /// Created lazily and disarmed; SaveSize arms it as a one-shot timer.
        /// </summary>
        private SafeTimer _SaveTimer;

        private Control _SelectedView;

        private Panel _SelectedViewContainer;

        /// <summary>
        /// Syncs access to the form layout.
        /// </summary>
        private AutoResetEvent _SaveSync = new AutoResetEvent(true);

        /// <summary>
        /// Holds 1 while RestoreSize applies a size, which makes SaveSize skip the size changes
        /// that result; holds 0 otherwise.
        /// </summary>
        private int _SuppressSaveSize;

        #endregion

        #region Properties

        private string FormSizeKey
        {
            // Falls back to the type name when Name is empty, so an unnamed AppView is stored
            // under "AppView".
            get { return (!string.IsNullOrEmpty(Name)) ? Name : GetType().Name; }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set {
                // Only a real change reaches OnIsBusyChanged, so repeated assignments do no UI
                // work.
                if (_IsBusy != value) {
                    _IsBusy = value;
                    OnIsBusyChanged(value);
                }
            }
        }

        protected override bool LayoutControlOnResize
        {
            get { return false; }
        }

        private SafeTimer SaveTimer
        {
            get
            {
                EnsureSaveTimer();
                return _SaveTimer;
            }
        }

        public Control SelectedView
        {
            get { return (_SelectedViewContainer != null) ? _SelectedView : null; }
            set
            {
                // Ignored while no container exists, that is, before OnCreateControls or after
                // OnDestroyControls.
                if (_SelectedViewContainer == null) { return; }
                if (InvokeRequired) {
                    // Re-enters the setter on the UI thread, because Windows Forms controls and
                    // their child collections must be changed on the thread that owns them.
                    Invoke(new Action(() => SelectedView = value)); return;
                }
                if (_SelectedView != value) {
                    var oldValue = (_SelectedView);
                    _SelectedView = value;
                    OnSelectedViewChanged(oldValue, value);
                }
            }
        }

        protected Panel SelectedViewContainer
        {
            get
            {
                this.EnsureNotDisposed();
                return _SelectedViewContainer;
            }
        }

        protected bool SelectedViewContainerEnabled
        {
            get
            {
                // False without a container or while the form is disposing or disposed; off the UI
                // thread the getter calls itself through Invoke.
                return ((_SelectedViewContainer != null) &&
                        (InvokeRequired ? (bool)Invoke(new Func<bool>(() => SelectedViewContainerEnabled)) : (!Disposing && !IsDisposed && _SelectedViewContainer.Enabled)));
            }
            set
            {
                if (_SelectedViewContainer == null) { return; }
                if (InvokeRequired) {
                    Invoke(new Action(() => SelectedViewContainerEnabled = value)); return;
                }
                _SelectedViewContainer.Enabled = value;
            }
        }

        public Size SelectedViewSize
        {
            // Returns Size.Empty when no container exists; otherwise it reads ClientSize on the UI
            // thread.
            get { return (_SelectedViewContainer != null) ? (InvokeRequired ? (Size)Invoke(new Func<Size>(() => SelectedViewSize)) : _SelectedViewContainer.ClientSize) : Size.Empty; }
        }

        #endregion

        #region Constructors and Destructors

        public AppView([NotNull] ViewContext context)
            : base(context)
        {
        }

        #endregion

        #region Methods

        private void EnsureSaveTimer()
        {
            if (_SaveTimer == null) {
                // Passing Timeout.Infinite for both due time and period creates the timer
                // disarmed.
                _SaveTimer = new SafeTimer(OnSaveTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        protected override void OnCreateControls(ViewContext context)
        {
            // Tablets skip both the size restore and the minimum size; other devices start from
            // 1024x768 unless a stored size exists.
            if (!AppConfig.IsTablet) {
                var size = new FormSize { Size = new System.Drawing.Size(1024, 768) };
                RestoreSize(size);
                MinimumSize = new System.Drawing.Size(700, 500);
            }
            // The panel fills the client area with no margin or padding, and its Resize handler
            // repaints it.
            _SelectedViewContainer = ComponentProvider.Default.CreateComponent<Panel>();
            _SelectedViewContainer.Dock = DockStyle.Fill;
            _SelectedViewContainer.Margin = new Padding(0);
            _SelectedViewContainer.Padding = new Padding(0);
            _SelectedViewContainer.TabIndex = 1;
            _SelectedViewContainer.Resize += OnSelectedViewContainerResize;
            Controls.Add(_SelectedViewContainer);
        }

        protected override void OnDestroyControls()
        {
            // Swapping the field to null first makes the container-guarded members fall back to
            // their empty results; the using block then disposes the removed panel.
            using (var container = Interlocked.Exchange(ref _SelectedViewContainer, null)) {
                if (container != null) {
                    container.Resize -= OnSelectedViewContainerResize;
                }
            }
            base.OnDestroyControls();
        }

        protected override void OnHeaderChanged(Control oldValue, Control newValue)
        {
            if (newValue != null) {
                // A newly set header starts with the enabled state that the busy flag implies for
                // the rest of the UI.
                newValue.Enabled = !_IsBusy;
            }
            base.OnHeaderChanged(oldValue, newValue);
        }

        private void OnIsBusyChanged(bool value)
        {
            // The IsBusy setter does not marshal, so the UI change is moved to the UI thread here.
            if (InvokeRequired) {
                Invoke(new Action(() => OnIsBusyChanged(value))); return;
            }
            try {
                SelectedViewContainer.Enabled = !value;
                if (Header != null) {
                    Header.Enabled = !value;
                }
                if (ToolBar != null) {
                    ToolBar.Enabled = !value;
                }
            }
            catch (Exception error) {
                // UI errors go to ExceptionHandler rather than propagating back into the IsBusy
                // setter.
                ExceptionHandler.Handle(error);
            }
        }

        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            if (_SelectedViewContainer.Bounds != targetBounds) {
                _SelectedViewContainer.Bounds = targetBounds;
            }
        }

        private void OnSaveTimerCallback(object state)
        {
            // Runs on a timer thread; holding _SaveSync keeps SaveSize from replacing the snapshot
            // or re-arming the timer in the middle of a write.
            _SaveSync.WaitOne();
            try {
                // A due time of -1 ms disarms the timer until the next SaveSize.
                SaveTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
                var formSize = Interlocked.Exchange(ref _FormSize, null);
                if (formSize != null) {
                    // The snapshot is stored as serialized text, which RestoreSize reads back with
                    // Deserialize.
                    LocalSettings.Default[FormSizeKey] = Serialization.SerializeAsText(formSize).ToString();
                }
            }
            finally {
                _SaveSync.Set();
            }
        }

        private void OnSelectedViewChanged(Control oldValue, Control newValue)
        {
            try {
                var viewFocused = false;
                if (oldValue != null) {
                    // If the outgoing view holds focus, focus is first moved to the container;
                    // viewFocused is true only when that move fails.
                    if (HasFocus(oldValue)) {
                        viewFocused = !_SelectedViewContainer.Focus();
                    }
                    _SelectedViewContainer.Controls.Remove(oldValue);
                }
                if (newValue != null) {
                    var margin = newValue.Margin;
                    // Sizes the view from the container's client rectangle and the view's own
                    // Margin, and anchors all four sides so it follows later container resizes.
                    newValue.Bounds = _SelectedViewContainer.ClientRectangle.Subtract(margin);
                    newValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                    _SelectedViewContainer.Controls.Add(newValue);
                }
                // viewFocused can only be true when oldValue is not null, so HasFocus never
                // receives null here; an old view that still holds focus after removal is disabled
                // and hidden.
                if (viewFocused && HasFocus(oldValue)) {
                    oldValue.Enabled = false;
                    oldValue.Visible = false;
                }
            }
            catch (Exception error) {
                ExceptionHandler.Handle(error);
            }
        }

        private void OnSelectedViewContainerResize(object sender, EventArgs e)
        {
            // Repaints the whole panel on every resize.
            _SelectedViewContainer.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Every size change, including those made while restoring, passes through SaveSize,
            // which decides whether to schedule a write.
            SaveSize();
        }

        protected override void OnToolBarCreated([NotNull] ToolStrip value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            // A new toolbar takes the current busy state.
            value.Enabled = !_IsBusy;
            base.OnToolBarCreated(value);
        }

        private void RestoreSize(FormSize defaultValue)
        {
            var formSize = defaultValue;
            string formSizeText;
            // A missing or empty stored value keeps the caller's default.
            if (LocalSettings.Default.TryGetValue(FormSizeKey, out formSizeText) && (!string.IsNullOrEmpty(formSizeText))) {
                using (var reader = new StringReader(formSizeText)) {
                    formSize = Serialization.Deserialize<FormSize>(reader);
                }
            }
            if (formSize != null) {
                // Sets the suppress flag only if it is clear, so a nested restore during an apply
                // is skipped; Apply raises size changes whose SaveSize calls see the flag and do
                // nothing.
                if (Interlocked.CompareExchange(ref _SuppressSaveSize, 1, 0) == 0) {
                    try {
                        formSize.Apply(this);
                    }
                    finally {
                        // Cleared in finally so that a failing Apply does not block later saves.
                        Interlocked.Exchange(ref _SuppressSaveSize, 0);
                    }
                }
            }
        }

        private void SaveSize()
        {
            // CompareExchange with equal comparand and value is an atomic read of the flag.
            if (Interlocked.CompareExchange(ref _SuppressSaveSize, 0, 0) == 0) {
                _SaveSync.WaitOne();
                try {
                    // Replaces any pending snapshot, so only the latest size is written.
                    Interlocked.Exchange(ref _FormSize, FormSize.Create(this));
                    // Restarts the one-shot countdown from two seconds on every call.
                    SaveTimer.Change(_SaveTimerDuration, TimeSpan.FromMilliseconds(-1));
                }
                finally {
                    _SaveSync.Set();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                // Nulls each field and disposes the previous instance; using on a null reference
                // does nothing.
                using (Interlocked.Exchange(ref _SaveTimer, null)) { }
                using (Interlocked.Exchange(ref _SaveSync, null)) { }
            }
            base.Dispose(disposing);
        }

        #endregion

        private static bool HasFocus(IWin32Window value)
        {
            var handle = Win32.GetFocus();
            var control = value.Handle;
            // A zero handle means no window has focus; otherwise the focused window must be the
            // control itself or, according to IsChild, a child of it.
            return handle != IntPtr.Zero && ((control == handle) || (Win32.IsChild(control, handle)));
        }
    }

}
