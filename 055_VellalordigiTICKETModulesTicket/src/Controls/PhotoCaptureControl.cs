/*
 * Shows a modal photo-capture dialog that previews the first registered imaging device in a
 * picture box and hands the captured bytes to subscribers of PhotoCaptureCompleted. Show builds
 * the device and hide timer on first use, starts the preview and then blocks in ShowDialog. The
 * capture button, the device callback, a cancel and a user close all lead into the byte[] overload
 * of OnPhotoCaptureCompleted. A shared flags state tracks the lifecycle, limits the completed
 * event to one raise per showing, and is cleared in Hide so the next Show starts again from None.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Helpers;

namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
    public class PhotoCaptureControl : FormBase
    {
        private Panel panel1;
        private Button CaptureButton;
        private PictureBox Viewer;
        private Label StatusText;

        private IContainer components = null;

        /// <summary>
        /// Show reads this module's configured resolution when it first creates the device, so it
        /// must be set before the first Show.
        /// </summary>
        private readonly ITicketModule _Module;
        /// <summary>
        /// Created on the first Show and reused by later showings, which only restart it.
        /// </summary>
        private IPhotoCapture _PhotoCapture;
        /// <summary>
        /// One-shot timer that delays Hide after a successful capture so the status label stays
        /// visible.
        /// </summary>
        private Timer _DelayedHideTimer;
        /// <summary>
        /// Lifecycle flags shared by every method below; the values are defined in
        /// PhotoCaptureStates.
        /// </summary>
        private EnumFlagsStateHandler<PhotoCaptureStates> _StateHandler = new EnumFlagsStateHandler<PhotoCaptureStates>();

        public event EventHandler<ResultEventArgs<byte[]>> PhotoCaptureCompleted;

        public static bool IsSupported
        {
            // CreatePhotoCapture takes the first device, and First throws
            // InvalidOperationException when the store has none.
            get { return PhotoCaptureStore.Default.Devices.Any(); }
        }

        protected PhotoCaptureStates State
        {
            get { return _StateHandler.State; }
        }

        public PhotoCaptureControl()
        {
            InitializeComponent();
            CaptureButton.Click += OnCaptureButtonClick;
            SizeChanged += OnSizeChanged;
            // Centres the button for the initial size; OnSizeChanged keeps it centred afterwards.
            UpdateCaptureButton();
        }

        public PhotoCaptureControl(ITicketModule module)
            : this()
        {
            _Module = module;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PhotoCaptureControl));
            panel1 = new Panel();
            CaptureButton = new Button();
            StatusText = new Label();
            Viewer = new PictureBox();
            panel1.SuspendLayout();
            ((ISupportInitialize)Viewer).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.Transparent;
            panel1.Controls.Add(CaptureButton);
            panel1.Controls.Add(StatusText);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 421);
            panel1.Name = "panel1";
            panel1.Size = new Size(624, 25);
            panel1.TabIndex = 1;
            // 
            // CaptureButton
            // 
            CaptureButton.FlatAppearance.BorderSize = 0;
            CaptureButton.Image = (Image)resources.GetObject("CaptureButton.Image");
            CaptureButton.Location = new Point(100, 0);
            CaptureButton.Margin = new Padding(3, 0, 3, 0);
            CaptureButton.Name = "CaptureButton";
            CaptureButton.Size = new Size(82, 25);
            CaptureButton.TabIndex = 1;
            CaptureButton.Text = "Capture";
            CaptureButton.TextAlign = ContentAlignment.MiddleLeft;
            CaptureButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            CaptureButton.UseVisualStyleBackColor = true;
            // 
            // StatusText
            // 
            StatusText.BackColor = Color.Transparent;
            StatusText.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            StatusText.ForeColor = Color.Red;
            StatusText.Location = new Point(0, 0);
            StatusText.Name = "StatusText";
            StatusText.Size = new Size(100, 25);
            StatusText.TabIndex = 4;
            StatusText.Text = "Photo Captured";
            StatusText.TextAlign = ContentAlignment.MiddleCenter;
            StatusText.Visible = false;
            // 
            // Viewer
            // 
            Viewer.BackColor = Color.Black;
            Viewer.Dock = DockStyle.Fill;
            Viewer.Location = new Point(0, 0);
            Viewer.Margin = new Padding(0);
            Viewer.Name = "Viewer";
            Viewer.Size = new Size(624, 421);
            Viewer.TabIndex = 2;
            Viewer.TabStop = false;
            // 
            // PhotoCaptureControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(624, 446);
            Controls.Add(Viewer);
            Controls.Add(panel1);
            DoubleBuffered = true;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PhotoCaptureControl";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Photo Capture";
            panel1.ResumeLayout(false);
            ((ISupportInitialize)Viewer).EndInit();
            ResumeLayout(false);
        }

        private IPhotoCapture CreatePhotoCapture(PictureBox viewer)
        {
            var photoCapture = PhotoCaptureStore.Default.Devices.First();
            photoCapture.Resolution = _Module.ConfigSettings.PhotoCaptureResolution.Value;
            photoCapture.PhotoCaptureCompleted += OnPhotoCaptureCompleted;
            photoCapture.Initialize(viewer);
            return photoCapture;
        }

        private Timer CreateTimer()
        {
            // The 750 ms interval is how long the status label stays up. The timer starts
            // disabled, and only StartDelayedHide enables it.
            var timer = new Timer() { Enabled = false, Interval = 750 };
            timer.Tick += OnDelayedHideTimerTick;
            return timer;
        }

        public new void Show()
        {
            DebugX.WriteLine(string.Format("{0}.{1}", GetType().FriendlyName(), "Show"));
            _StateHandler.IfAdd(PhotoCaptureStates.None, PhotoCaptureStates.Showing, true);
            // Device and timer are built once. Later calls to Show restart the existing device.
            if (_PhotoCapture == null)
            {
                _PhotoCapture = CreatePhotoCapture(Viewer);
                _DelayedHideTimer = CreateTimer();
            }
            _PhotoCapture.Start();
            _StateHandler.Add(PhotoCaptureStates.Previewing);
            // Shown is set before ShowDialog, which blocks here until the form is hidden.
            _StateHandler.AddRemove(PhotoCaptureStates.Shown, PhotoCaptureStates.Showing);
            OnShow();
        }

        private void OnDelayedHideTimerTick(object sender, EventArgs e)
        {
            // Disabled first so that each StartDelayedHide produces a single tick.
            _DelayedHideTimer.Enabled = false;
            Hide();
        }

        public new void Hide()
        {
            DebugX.WriteLine(string.Format("{0}.{1}", GetType().FriendlyName(), "Hide"));
            // The Hiding flag guards this body against running again while it is already in
            // progress.
            if (_StateHandler.IfNotAdd(PhotoCaptureStates.Hiding, PhotoCaptureStates.Hiding))
            {
                try
                {
                    // Stop is called only when a preview was started and has not been stopped yet.
                    if (_StateHandler.IfRemove(PhotoCaptureStates.Previewing, PhotoCaptureStates.Previewing))
                    {
                        _PhotoCapture.Stop();
                    }
                    OnHide();
                    // The using disposes the last frame after the viewer drops its reference. A
                    // null image makes the using a no-op.
                    using (Viewer.Image)
                    {
                        Viewer.Image = null;
                    }
                }
                catch (Exception ex)
                {
                    // Failures while hiding are reported through the same completion path, with a
                    // null result.
                    OnPhotoCaptureCompleted((byte[])null, ex);
                }
                finally
                {
                    StatusText.Visible = false;
                    // Clearing every flag, CompletedEventFired included, readies the control for
                    // the next Show.
                    _StateHandler.Clear();
                }
            }
        }

        private void OnCapture()
        {
            DebugX.WriteLine(string.Format("{0}.{1}", GetType().FriendlyName(), "OnCapture"));
            try
            {
                // Capturing is recorded before Capture so that the device callback can clear it.
                // The photo arrives through the device event, not as a return value.
                _StateHandler.IfAdd(PhotoCaptureStates.Previewing, PhotoCaptureStates.Capturing, true);
                _PhotoCapture.Capture();
            }
            catch (Exception ex)
            {
                OnPhotoCaptureCompleted((byte[])null, ex);
            }
        }

        private void OnPhotoCaptureCompleted(object sender, ResultEventArgs<byte[]> e)
        {
            Exception error = e.Error;
            byte[] result = e.Result;
            try
            {
                _StateHandler.IfRemove(PhotoCaptureStates.Capturing, PhotoCaptureStates.Capturing, true);
                if (e.Error == null)
                {
                    _StateHandler.Add(PhotoCaptureStates.Captured);
                }
            }
            catch (Exception ex)
            {
                // A state error replaces the device error, but the device result is still passed
                // on.
                error = ex;
            }
            OnPhotoCaptureCompleted(result, error);
        }

        private void OnCancel()
        {
            DebugX.WriteLine(string.Format("{0}.{1}", GetType().FriendlyName(), "OnCancel"));
            // A cancel reports a null result with no error, then hides.
            OnPhotoCaptureCompleted((byte[])null, null);
            Hide();
        }

        private void OnPhotoCaptureCompleted(byte[] value, Exception error)
        {
            // Error is recorded even when the event has already been raised.
            if (error != null)
            {
                _StateHandler.Add(PhotoCaptureStates.Error);
            }
            // Checking CompletedEventFired and Hiding, then adding CompletedEventFired, limits the
            // event to one raise per showing.
            if (_StateHandler.IfNotAdd(PhotoCaptureStates.CompletedEventFired | PhotoCaptureStates.Hiding, PhotoCaptureStates.CompletedEventFired))
            {
                if (_StateHandler.Is(PhotoCaptureStates.Captured))
                {
                    StatusText.Visible = true;
                    // Refresh paints the label at once, before subscriber handlers run on this
                    // thread.
                    StatusText.Refresh();
                }
                var handler = PhotoCaptureCompleted;
                if (handler != null)
                {
                    handler(this, new ResultEventArgs<byte[]>(value, error));
                }
                if (_StateHandler.Is(PhotoCaptureStates.Captured))
                {
                    // A success leaves the dialog open until the 750 ms timer fires, while a
                    // cancel or an error hides it at once.
                    StartDelayedHide();
                }
                else
                {
                    Hide();
                }
            }
        }

        private void StartDelayedHide()
        {
            _DelayedHideTimer.Enabled = true;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            UpdateCaptureButton();
        }

        private void UpdateCaptureButton()
        {
            // Centres the button horizontally: with a 624-wide client and an 82-wide button, Left
            // = (624 - 82) / 2 = 271.
            CaptureButton.Left = (ClientSize.Width - CaptureButton.Width) / 2;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // A close by the user counts as a cancel, which raises the completed event with a
            // null result and then goes through Hide.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                OnCancel();
            }
        }

        private void OnShow()
        {
            // Modal; this returns only after OnHide sets Visible to false.
            ShowDialog();
        }

        private void OnHide()
        {
            Visible = false;
        }

        private void OnCaptureButtonClick(object sender, EventArgs e)
        {
            OnCapture();
        }

        /// <summary>
        /// Values are powers of two so several can be held at once, for example Shown | Previewing
        /// = 6.
        /// </summary>
        [Flags]
        protected enum PhotoCaptureStates
        {
            None = 0,
            Showing = 1,
            Shown = 2,
            Previewing = 4,
            Capturing = 8,
            Captured = 16,
            CompletedEventFired = 32,
            Hiding = 64,
            Error = 128,
        }
    }
}
