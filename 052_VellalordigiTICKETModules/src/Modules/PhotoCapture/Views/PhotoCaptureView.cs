/*
 * Form view showing a black picture box above a Capture button in the bottom-right corner, with
 * the button tied to a command through a commanding adapter. OnCreateControls builds the controls
 * and adapter, OnLayoutControls places them, and OnDestroyControls releases them and detaches the
 * adapter. The command, command parameter and viewer properties check that the view is not
 * disposed and then forward to these controls. The button's preferred size is measured once and
 * cached for layout.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Providers;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Modules.Modules.PhotoCapture.Views {
    public class PhotoCaptureView : FormViewBase {
        #region Constructors
        public PhotoCaptureView([NotNull] ViewContext context) : base(context) {
            
        }
        #endregion 

        #region Properties

        /// <summary>
        /// The adapter attached to the capture button holds the command; this property only
        /// forwards to it.
        /// </summary>
        public ICommand CaptureCommand {
            get {
                this.EnsureNotDisposed();
                return this._CommandingAdapter.Command;
            }
            set {
                this.EnsureNotDisposed();
                this._CommandingAdapter.Command = value;
            }
        }

        public Object CaptureCommandParameter {
            get {
                this.EnsureNotDisposed();
                return this._CommandingAdapter.CommandParameter;
            }
            set {
                this.EnsureNotDisposed();
                this._CommandingAdapter.CommandParameter = value;
            }
        }

        protected override bool LayoutControlOnResize {
            get {
                return true;
            }
        }

        /// <summary>
        /// Measured on first use and cached in _MeasureCaptureButtonSize.
        /// </summary>
        private System.Drawing.Size MeasureCaptureButtonSize {
            get {
                this.EnsureMeasureCaptureButtonSize();
                return this._MeasureCaptureButtonSize;
            }
        }

        public Control Viewer {
            get {
                this.EnsureNotDisposed();
                return this._Viewer;
            }
        }

        #endregion 

        #region Methods
        private void EnsureMeasureCaptureButtonSize() {
            // Measures only while no size is cached and the button exists; if the button reports
            // Size.Empty, it is measured again on the next read.
            if (this._MeasureCaptureButtonSize == Size.Empty && this._CaptureButton != null) {
                this._MeasureCaptureButtonSize = this._CaptureButton.GetPreferredSize(Size.Empty);
            }

        }

        #region OnCreate method

        protected override void OnCreateControls(ViewContext context) {
            // KeyPreview lets the form receive key events before its child controls, and double
            // buffering reduces flicker when repainting.
            this.KeyPreview = true;
            this.DoubleBuffered = true;
            
            {
                this._Viewer = ComponentProvider.Default.CreateComponent<PictureBox>();
                this._Viewer.BackColor = System.Drawing.Color.Black;
                // Anchored on all sides so the viewer stretches with the form; SizeMode Normal
                // draws the image unscaled from the top-left corner.
                this._Viewer.Anchor = AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right|AnchorStyles.Top;
                this._Viewer.SizeMode = PictureBoxSizeMode.Normal;
                this._Viewer.Margin = new System.Windows.Forms.Padding(0);
                this._Viewer.TabStop = false;
                this.Controls.Add(this._Viewer);
            }

            {
                this._CaptureButton = ComponentProvider.Default.CreateComponent<Button>();
                this._CaptureButton.Text = CAPTURE_BUTTON_TEXT;
                this._CaptureButton.TextAlign = ContentAlignment.MiddleCenter;
                this._CaptureButton.TextImageRelation = TextImageRelation.ImageBeforeText;
                this._CaptureButton.SetImage(Images.Camera);
                // Bottom-right anchoring keeps the button in its corner as the form resizes.
                this._CaptureButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                // The adapter is kept so the command properties can forward to it and
                // OnDestroyControls can remove it.
                this._CommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter(this._CaptureButton);
                this.Controls.Add(this._CaptureButton);
            }

            // Initial form size of 640 by 520 pixels.
            this.Size = new Size(640, 520);
        }
        #endregion 

        #region OnDestroy method
        protected override void OnDestroyControls() {
            // Interlocked.Exchange nulls the field and returns the old control for the using block
            // to dispose; a null result is skipped by using, so a second call does nothing.
            using (Interlocked.Exchange(ref this._Viewer, null)) { }
            using (var captureButton = Interlocked.Exchange(ref this._CaptureButton, null)) {
                if (captureButton != null) {
                    // The adapter is detached while the button is still alive, before the using
                    // block disposes it.
                    ControlCommandingAdapter.RemoveCommandingAdapter(captureButton);
                }
            }

            // The adapter is disposed last, after both controls.
            using (Interlocked.Exchange(ref this._CommandingAdapter, null)) { }
             
            base.OnDestroyControls();
        }
        #endregion 

        #region OnLayout method

        /// <summary>
        /// The viewer takes the full bounds minus the button height and margin, and the button sits
        /// below it at the right: with bounds 0,0,640,520, a 90 by 30 button and a margin of 5, the
        /// viewer is 0,0,640,485 and the button is 550,490,90,30.
        /// </summary>
        protected override void OnLayoutControls(Rectangle targetBounds) {
             Size cb = this.MeasureCaptureButtonSize;
             Rectangle rt_cb = new Rectangle(
                 x: targetBounds.X,
                 y: targetBounds.Y,
                 width: targetBounds.Width,
                 height: targetBounds.Height - (cb.Height + _InnerMargin.Height)
             );
             Rectangle rt_btn2 = new Rectangle(
                 x: targetBounds.Width - cb.Width,
                 y: rt_cb.Bottom + _InnerMargin.Height,
                 width: cb.Width,
                 height: cb.Height
             );

             // Bounds are set only when they differ, so repeated layout passes do not reassign the
             // same values.
             if (this._Viewer.Bounds != rt_cb) {
                 this._Viewer.Bounds = rt_cb;
             }
             if (this._CaptureButton.Bounds != rt_btn2) {
                 this._CaptureButton.Bounds = rt_btn2;
                 // Raising the button in the z-order keeps it drawn above the viewer, which was
                 // added first.
                 this._CaptureButton.BringToFront();
             }
        }
        #endregion

        #region Event override methods
        protected override void OnSizeChanged(EventArgs e) {
            // A local copy is used because OnDestroyControls may set the field to null.
            var bt = this._CaptureButton;
            if (bt != null) {
                bt.Invalidate();
            }
            base.OnSizeChanged(e);
        }
        #endregion 

        #endregion 

        #region Fields
        /// <summary>
        /// Gap between the viewer and the button; only its height is used in layout.
        /// </summary>
        static readonly Size _InnerMargin = new Size(5, 5);

        private const string CAPTURE_BUTTON_TEXT = "Capture";
        private Button _CaptureButton;

        private ICommandingAdapter _CommandingAdapter;

        /// <summary>
        /// Size.Empty means the capture button has not yet been measured.
        /// </summary>
        private Size _MeasureCaptureButtonSize;

        private PictureBox _Viewer;
        #endregion 
    }
}
