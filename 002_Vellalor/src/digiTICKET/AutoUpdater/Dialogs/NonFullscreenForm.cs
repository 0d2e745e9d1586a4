using System;
using System.Native;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Dialogs
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A WinCE form that is not fullscreen.
    /// </summary>
    public class NonFullscreenForm : Form
    {
        #region private fields

        // These values are found in WinUser.h 
        private const int GWL_STYLE = -16;
        /// <summary>
        /// WS_CAPTION is the union of the border and dialog-frame bits, so OR-ing it with WS_BORDER
        /// below repeats a bit without harm.
        /// </summary>
        private const uint WS_DLGFRAME = 0x00400000;
        private const uint WS_BORDER = 0x00800000;
        private const uint WS_CAPTION = WS_BORDER | WS_DLGFRAME;
        private const uint WS_POPUP = 0x80000000;

        private IContainer components;

        /// <summary>
        /// Starts true so the first layout pass centres the form before the setter is ever called.
        /// </summary>
        private bool _CenterFormOnScreen = true;

        #endregion

        #region properties

        /// <summary>
        /// Whether the form should be centered within the screen or not.  Default value is <c>True</c>.
        /// </summary>
        public bool CenterFormOnScreen
        {
            get { return _CenterFormOnScreen; }
            set
            {
                if (_CenterFormOnScreen != value)
                {
                    _CenterFormOnScreen = value;
                    // Fires only on a real change, so assigning the same value never re-centres
                    // the form.
                    OnCenterFormOnScreenChanged(value);
                }
            }
        }

        /// <summary>
        /// The form is never docked.
        /// </summary>
        public override DockStyle Dock
        {
            // Dock always reads None and the setter discards the value, so the form keeps its own
            // size and position.
            get { return DockStyle.None; }
            set { }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NonFullscreenForm"/> class.
        /// </summary>
        public NonFullscreenForm()
        {
            // The field already holds true, so this assignment takes the unchanged branch and does
            // not centre.
            CenterFormOnScreen = true;
            // set normal window style to simulate fullscreen window
            Win32.SetWindowLong(this.Handle, GWL_STYLE, WS_POPUP | WS_BORDER | WS_CAPTION);
        }

        #endregion

        #region eventhandlers

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnCenterFormOnScreenChanged(bool value)
        {
            CenterWithinScreen();
        }

        protected override void OnLoad(EventArgs e)
        {
            // compensate for the fact that we removed the menu so we take the menu height into consideration
            this.Height += SystemInformation.MenuHeight;

            base.OnLoad(e);
            // The style is applied again after base.OnLoad, which runs after the constructor has
            // already set it.
            Win32.SetWindowLong(this.Handle, GWL_STYLE, WS_POPUP | WS_BORDER | WS_CAPTION);
            // The Done button follows ControlBox, so a form without a control box shows no way to
            // close itself.
            Win32.SHDoneButton(this.Handle, ControlBox ? SHDB.Show : SHDB.Hide);

            // Centring comes last, after the height change above, so the final size is the one
            // that gets centred.
            if (_CenterFormOnScreen) { CenterWithinScreen(); }
        }

        /// <summary>
        /// When form has been resized, we keep it centered within the screen if enabled.  
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every resize re-centres, so a size change made at run time never leaves the form off
            // centre.
            if (_CenterFormOnScreen) { CenterWithinScreen(); }
        }

        /// <summary>
        /// If the form has escape button, it mimics as a fullscreen dialog.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Enter or Escape closes the dialog with OK only when ControlBox is set; without it
            // both keys are ignored here.
            if (ControlBox)
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Uses the working area, not the full screen. Example: area 240x294 with a form 200x150
        /// gives Location (20, 72). A form larger than the area gets a negative coordinate.
        /// </summary>
        private void CenterWithinScreen()
        {
            Rectangle bounds = Screen.PrimaryScreen.WorkingArea;
            Location = new Point((bounds.Width - Width) / 2, (bounds.Height - Height) / 2);
        }

        #endregion
    }
}
