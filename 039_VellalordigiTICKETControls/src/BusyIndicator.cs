/*
 * Shows a small owned window with a caption, two status lines, an optional progress bar and an
 * optional Cancel button while other work runs. Each public property reads and writes through a
 * ThreadSafeControlPropertyAccessor that the constructor binds to one property of one control, so
 * InitializeComponent must run first. The form disables its owner from OnShown until OnFormClosed,
 * which gives modal behaviour while ShowDialog stays hidden. A close from the title bar becomes a
 * cancel: the status shows a cancelling message, CancelPressed is raised, and two seconds later
 * the form closes itself through Close, whose _CloseCalled flag lets that close past the cancel
 * check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Properties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls
{
    public class BusyIndicator : FormBase
    {
        #region Events

        /// <summary>
        /// Raised from OnCancel for both the Cancel button and the title bar close button; the form
        /// still closes itself two seconds later, whatever the handlers do.
        /// </summary>
        public event EventHandler CancelPressed;

        #endregion

        #region Locals

        /// <summary>
        /// Accessors behind the public properties below, each created in the constructor for one
        /// property of one control.
        /// </summary>
        private ThreadSafeControlPropertyAccessor<int> _ProgressMaximum;
        private ThreadSafeControlPropertyAccessor<int> _ProgressMinimum;
        private ThreadSafeControlPropertyAccessor<int> _ProgressValue;
        private ThreadSafeControlPropertyAccessor<ProgressBarStyle> _ProgressStyle;
        private ThreadSafeControlPropertyAccessor<bool> _HasProgressBar;
        private ThreadSafeControlPropertyAccessor<bool> _HasCancel;

        private ThreadSafeControlPropertyAccessor<string> _Title;
        private ThreadSafeControlPropertyAccessor<string> _Caption;
        private ThreadSafeControlPropertyAccessor<string> _Status1;
        private ThreadSafeControlPropertyAccessor<string> _Status2;

        /// <summary>
        /// Replaced on every cancel; its callback calls Close once two seconds have passed.
        /// </summary>
        private AlarmClock _CancelAlarm;
        /// <summary>
        /// True only while a Close call is running, so OnFormClosing can tell that close from the
        /// user clicking X; it is cleared after every closing pass.
        /// </summary>
        private bool _CloseCalled;

        #endregion

        #region Initialize
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyIndicator));
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.Status1Label = new System.Windows.Forms.Label();
            this.Status2Label = new System.Windows.Forms.Label();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.MainText = new System.Windows.Forms.Label();
            this.ButtonPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.ButtonCancel);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.Location = new System.Drawing.Point(0, 143);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Padding = new System.Windows.Forms.Padding(27, 12, 27, 12);
            this.ButtonPanel.Size = new System.Drawing.Size(528, 55);
            this.ButtonPanel.TabIndex = 5;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ButtonCancel.Location = new System.Drawing.Point(401, 12);
            this.ButtonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(100, 31);
            this.ButtonCancel.TabIndex = 4;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.Status1Label);
            this.panel2.Controls.Add(this.Status2Label);
            this.panel2.Controls.Add(this.ProgressBar);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 51);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(27, 12, 27, 12);
            this.panel2.Size = new System.Drawing.Size(528, 92);
            this.panel2.TabIndex = 7;
            // 
            // Status1Label
            // 
            this.Status1Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.Status1Label.Location = new System.Drawing.Point(27, 12);
            this.Status1Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Status1Label.Name = "Status1Label";
            this.Status1Label.Size = new System.Drawing.Size(474, 27);
            this.Status1Label.TabIndex = 9;
            this.Status1Label.Text = "Status1";
            this.Status1Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // Status2Label
            // 
            this.Status2Label.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Status2Label.Location = new System.Drawing.Point(27, 39);
            this.Status2Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Status2Label.Name = "Status2Label";
            this.Status2Label.Size = new System.Drawing.Size(474, 23);
            this.Status2Label.TabIndex = 10;
            this.Status2Label.Text = "Status2";
            this.Status2Label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ProgressBar
            // 
            this.ProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ProgressBar.Location = new System.Drawing.Point(27, 62);
            this.ProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.ProgressBar.MarqueeAnimationSpeed = 30;
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(474, 18);
            this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.ProgressBar.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel3.Controls.Add(this.MainText);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(27, 12, 27, 12);
            this.panel3.Size = new System.Drawing.Size(528, 51);
            this.panel3.TabIndex = 8;
            // 
            // MainText
            // 
            this.MainText.Dock = System.Windows.Forms.DockStyle.Top;
            this.MainText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainText.Location = new System.Drawing.Point(27, 12);
            this.MainText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.MainText.Name = "MainText";
            this.MainText.Size = new System.Drawing.Size(474, 27);
            this.MainText.TabIndex = 11;
            this.MainText.Text = "Text";
            this.MainText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // BusyIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 198);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.ButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BusyIndicator";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Title";
            this.ButtonPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel ButtonPanel;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label Status1Label;
        private System.Windows.Forms.Label Status2Label;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Label MainText;

        #endregion

        #region Properties

        public int ProgressMaximum
        {
            get { return _ProgressMaximum.Value; }
            set { _ProgressMaximum.Value = value; }
        }

        public int ProgressMinimum
        {
            get { return _ProgressMinimum.Value; }
            set { _ProgressMinimum.Value = value; }
        }

        public int ProgressValue
        {
            get { return _ProgressValue.Value; }
            set { _ProgressValue.Value = value; }
        }

        public ProgressBarStyle ProgressStyle
        {
            get { return _ProgressStyle.Value; }
            set { _ProgressStyle.Value = value; }
        }

        public bool HasProgressBar
        {
            get { return _HasProgressBar.Value; }
            set { _HasProgressBar.Value = value; }
        }

        public bool HasCancel
        {
            get { return _HasCancel.Value; }
            set { _HasCancel.Value = value; }
        }

        public string Title
        {
            get { return _Title.Value; }
            set { _Title.Value = value; }
        }

        public string Caption
        {
            get { return _Caption.Value; }
            set { _Caption.Value = value; }
        }

        public string Status1
        {
            get { return _Status1.Value; }
            set { _Status1.Value = value; }
        }

        public string Status2
        {
            get { return _Status2.Value; }
            set { _Status2.Value = value; }
        }

        #endregion

        #region Constructors

        public BusyIndicator()
        {
            InitializeComponent();

            // Clears the designer placeholder texts (Title, Text, Status1, Status2) so that
            // nothing shows until a caller sets them.
            Text = string.Empty;
            MainText.Text = string.Empty;
            Status1Label.Text = string.Empty;
            Status2Label.Text = string.Empty;

            // The accessors are built after InitializeComponent because they take the control
            // instances it creates; HasProgressBar and HasCancel both map to Visible.
            _ProgressMinimum = new ThreadSafeControlPropertyAccessor<int>(ProgressBar, "Minimum", PropertyAccess.Write);
            _ProgressMaximum = new ThreadSafeControlPropertyAccessor<int>(ProgressBar, "Maximum", PropertyAccess.Write);
            _ProgressValue = new ThreadSafeControlPropertyAccessor<int>(ProgressBar, "Value", PropertyAccess.Write);
            _ProgressStyle = new ThreadSafeControlPropertyAccessor<ProgressBarStyle>(ProgressBar, "Style", PropertyAccess.Write);
            _HasProgressBar = new ThreadSafeControlPropertyAccessor<bool>(ProgressBar, "Visible", PropertyAccess.Write);
            _HasCancel = new ThreadSafeControlPropertyAccessor<bool>(ButtonCancel, "Visible", PropertyAccess.Write);

            _Title = new ThreadSafeControlPropertyAccessor<string>(this, "Text", PropertyAccess.Write);
            _Caption = new ThreadSafeControlPropertyAccessor<string>(MainText, "Text", PropertyAccess.Write);
            _Status1 = new ThreadSafeControlPropertyAccessor<string>(Status1Label, "Text", PropertyAccess.Write);
            _Status2 = new ThreadSafeControlPropertyAccessor<string>(Status2Label, "Text", PropertyAccess.Write);
        }

        #endregion

        #region CloseClear

        /// <summary>
        /// Closes the BusyIndicator form.
        /// </summary>
        public new void Close()
        {
            // Close may be called from another thread, for example by the alarm callback; there it
            // re-runs itself on the control's thread through Invoke, which waits until the call is
            // done.
            if (InvokeRequired)
                Invoke((Action)Close);
            else
            {
                // Set before base.Close so that OnFormClosing, which runs inside it, sees a close
                // made in code and lets it through.
                _CloseCalled = true;
                base.Close();
            }
        }

        private bool TheyClickedTheX(FormClosingEventArgs e)
        {
            // A close reported as UserClosing counts as the X only when Close did not start it,
            // since Close sets the flag first.
            return (e.CloseReason == CloseReason.UserClosing && !_CloseCalled);
        }
                
        #endregion

        #region Overrides

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            //When the title bar close (X) button is pressed, perform a "cancel"
            if (TheyClickedTheX(e))
            {
                // The X never closes the form directly; the close is cancelled and handled as a
                // cancel request instead.
                e.Cancel = true;

                OnCancel();
            }

            // FormClosing handlers run here, before the flag is cleared below; clearing it means a
            // later X click, after a close stopped elsewhere, is again routed to cancel.
            base.OnFormClosing(e);

            //Protect from some odd behavior
            _CloseCalled = false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Re-enables the owner that OnShown disabled before base runs, so the owner is usable
            // again before FormBase raises Unloaded.
            SetOwnerEnabled(Owner, true);

            base.OnFormClosed(e);
        }

        protected override void OnShown(EventArgs e)
        {
            // The owner is disabled only once the form is actually shown; with no owner, nothing
            // is disabled.
            SetOwnerEnabled(Owner, false);

            base.OnShown(e);
        }

        #region Hide

        /// <summary>
        /// An error-level Obsolete attribute makes calls through a BusyIndicator reference fail to
        /// compile; Show together with owner disabling takes the place of ShowDialog.
        /// </summary>
        [Obsolete("Use Show()", true)]
        public new DialogResult ShowDialog()
        {
            throw new NotSupportedException();
        }

        [Obsolete("Use Show(owner)", true)]
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region New

        /// <summary>
        /// The owner is the form returned by Win32.GetActiveForm at the time of the call, and that
        /// is the form that gets disabled while this one is shown.
        /// </summary>
        public new void Show()
        {
            Show(Win32.GetActiveForm());
        }

        public new void Show(IWin32Window owner)
        {
            base.Show(owner);
        }

        #endregion

        protected override void OnCreateControl()
        {
            // Positions this form through the owner's Center method before the base creation runs;
            // with no owner, no centring is done here.
            if (Owner != null)
                Owner.Center(this);

            base.OnCreateControl();
        }
        
        #endregion

        #region Handlers

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            OnCancel();
        }

        private void OnCancel()
        {
            // The status text is set and painted before any handler runs, so the cancelling
            // message appears even if a CancelPressed handler keeps the UI thread busy.
            Status1 = "Canceling...";

            this.Refresh();

            OnCancelPressed();
        }

        private void OnCancelPressed()
        {
            if (CancelPressed != null)
                CancelPressed(this, EventArgs.Empty);

            //After two seconds, close to BusyDialog
            _CancelAlarm = new AlarmClock((s, e) => Close(), TimeSpan.FromSeconds(2));
            // Close is used in the callback because it sets _CloseCalled, so OnFormClosing lets
            // this close through instead of treating it as another cancel.
            _CancelAlarm.Start();
        }

        #endregion

        #region Owner

        /* There is a basic problem that allows the owner to be focused while the Busyindicator
         * is displayed even though it is "modal" many technique are used to try to fix this, 
         * but the reason the dialog does not appear to be modal is that it actually is not modal because:
         * 
         * a.) The owner is not disabled ( so you can click, move, etc. the form)
         * b.) The Taskbar button for the dialog is not displayed when the dialog is opened, 
         * and both the PorgressDialog and the Dialog remain in the Alt+Tab stack ordering. 
         */

        private static void SetOwnerEnabled(Form owner, bool value)
        {
            // A form shown without an owner leaves every other window enabled.
            if (owner != null)
                owner.Enabled = value;
        }
    
        #endregion
    }
}
