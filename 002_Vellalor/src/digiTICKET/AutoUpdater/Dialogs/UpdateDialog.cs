/*
 * Shows a borderless update notice that lets the user update now or postpone, and keeps bringing
 * it back until a choice is made. Each activation resets the postpone choice to the first entry,
 * rebuilds the list of configured processes that are still running, and docks the dialog at the
 * bottom centre of the screen. Update Now is enabled only while that list is empty. Losing focus
 * starts a 10-second timer that raises the dialog again. Postpone hides it for the chosen
 * duration, after which a second timer shows it again.
 */
using Vellalor.digiTICKET.AutoUpdater.Controls;
using Vellalor.digiTICKET.AutoUpdater.Settings;
using Vellalor.digiTICKET.AutoUpdater.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.AutoUpdater.Dialogs
{
	internal class UpdateDialog : Form
	{
		private ButtonEx UpdateNowButton;

		private ComboBox PostponeDurationComoBox;

		private Label lblRemindMe;

		private Timer PostponeTimer;

		private ButtonEx btnPostpone;

		private Panel ParentContainer;

		private Label label2;

		private PictureBox pictureBox1;

		private Panel NoFilesInUseContainer;

		private Label UpdatesFoundLabel;

		private Panel FilesInUseContainer;

		private ButtonEx btnRefresh;

		private Label FilesInUseLabel;

		private ListView ProcessNamesListView;

		private Panel UpdateDialogPanel;

		private Timer NotificationTimer;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Each entry pairs a postpone delay with the text the combo box shows (DisplayMember is
		/// Value, ValueMember is Key). The largest, 12 hours, is 43,200,000 ms and still fits the
		/// int timer interval.
		/// </summary>
		private readonly KeyValuePair<TimeSpan, string>[] _Durations = new KeyValuePair<TimeSpan, string>[] { new KeyValuePair<TimeSpan, string>(TimeSpan.FromMinutes(10), "10 minutes"), new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(1), "1 hour"), new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(6), "6 hours"), new KeyValuePair<TimeSpan, string>(TimeSpan.FromHours(12), "12 hours") };

		private readonly UpdateConfiguration _UpdateConfiguration;

		private string _ApplicationName;

		/// <summary>
		/// Delay after the dialog loses focus before it pushes itself back to the front.
		/// </summary>
		private static readonly TimeSpan _DeactivateDuration = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Process names from the auto-close settings that must not be running for Update Now to be
		/// enabled.
		/// </summary>
		private IEnumerable<string> CheckProcessNames
		{
			get
			{
				return this._UpdateConfiguration.AutoCloseApplication.ProcessNames;
			}
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the controls and timers exist before
		/// the interval is set and the durations are added.
		/// </summary>
		public UpdateDialog(string applicationName, UpdateConfiguration updateConfiguration) : this()
		{
			if (applicationName == null)
			{
				throw new ArgumentNullException("applicationName");
			}
			if (updateConfiguration == null)
			{
				throw new ArgumentNullException("updateConfiguration");
			}
			this._ApplicationName = applicationName;
			this._UpdateConfiguration = updateConfiguration;
			Timer notificationTimer = this.NotificationTimer;
			TimeSpan _deactivateDuration = UpdateDialog._DeactivateDuration;
			notificationTimer.Interval = (int)_deactivateDuration.TotalMilliseconds;
			this.AddPostponeDurationsToComboBox();
		}

		/// <summary>
		/// Adds the pairs in array order, so index 0, which RefreshDialog selects, is 10 minutes.
		/// </summary>
		private void AddPostponeDurationsToComboBox()
		{
			KeyValuePair<TimeSpan, string>[] keyValuePairArray = this._Durations;
			for (int i = 0; i < keyValuePairArray.Length; i++)
			{
				KeyValuePair<TimeSpan, string> keyValuePair = keyValuePairArray[i];
				this.PostponeDurationComoBox.Items.Add(keyValuePair);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnActivated(EventArgs e)
		{
			Log.Add("AutoUpdater Notification form is activated.", LogMessageType.Debug);
			this.NotificationTimer.Enabled = false;
			this.RefreshDialog();
			base.OnActivated(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			Log.Add("AutoUpdater Notification form is deactivated.", LogMessageType.Debug);
			// Restarts the reminder only while no decision is recorded and no postpone is pending.
			// After Update Now sets OK, or while the dialog is hidden for a postpone, losing focus
			// must not bring it back.
			if (base.DialogResult == DialogResult.None && !this.PostponeTimer.Enabled)
			{
				this.NotificationTimer.Enabled = true;
			}
			base.OnDeactivate(e);
		}

		/// <summary>
		/// Runs once per deactivation: the timer is stopped here, and OnActivated also stops it, so
		/// it restarts only when focus is lost again.
		/// </summary>
		private void OnNotificationTimerTick(object sender, EventArgs e)
		{
			Log.Add("NotificationTimerTick time elapsed.", LogMessageType.Debug);
			this.NotificationTimer.Enabled = false;
			base.Activate();
			this.ShowAndBringToFront();
			this.PositionDialog();
		}

		private void OnPostpone(object sender, EventArgs e)
		{
			// Rejects an empty selection, because GetPostponeDuration casts SelectedItem to a
			// struct and cannot handle null.
			if (this.PostponeDurationComoBox.SelectedIndex == -1)
			{
				Log.Add("EXCEPTION : Postpone duration not selected.", LogMessageType.Debug);
				throw new InvalidOperationException("Postpone duration not selected.");
			}
			TimeSpan postponeDuration = UpdateDialog.GetPostponeDuration(this.PostponeDurationComoBox.SelectedItem);
			Log.Add(string.Format("Postpone button was clicked. Duration selected in milliseconds: {0}", (int)postponeDuration.TotalMilliseconds), LogMessageType.Debug);
			// Selecting 1 hour, for example, gives 3,600,000 ms. The timer is enabled before Hide
			// so that the resulting deactivation sees a pending postpone and does not start the
			// notification timer.
			this.PostponeTimer.Interval = (int)postponeDuration.TotalMilliseconds;
			this.PostponeTimer.Enabled = true;
			base.Hide();
		}

		private void OnPostponeTimerTick(object sender, EventArgs e)
		{
			Log.Add("PostponeTimerTick time elapsed.", LogMessageType.Debug);
			// Stops after one tick, then reselects the first duration and refreshes the process
			// list before showing the dialog.
			this.PostponeTimer.Enabled = false;
			this.RefreshDialog();
			this.ShowAndBringToFront();
		}

		private void OnRefreshRunningProcessesClick(object sender, EventArgs e)
		{
			Log.Add("Refresh button was clicked.", LogMessageType.Debug);
			this.RefreshRunningProcesses();
		}

		private void OnUpdateNow(object sender, EventArgs e)
		{
			Log.Add("Update button was clicked.", LogMessageType.Debug);
			// DialogResult is set before Close so that OnDeactivate sees a decision and skips the
			// reminder timer.
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void PositionDialog()
		{
			Size clientWorkArea = UpdateDialog.GetClientWorkArea(true);
			// Centres horizontally and puts the bottom edge at the work-area height. For example,
			// a 240-pixel-wide area and the 235-pixel dialog give x = (240 - 235) / 2 = 2 with
			// integer division.
			base.Location = new Point((clientWorkArea.Width - base.Width) / 2, clientWorkArea.Height - base.Height);
		}

		/// <summary>
		/// Starts from the full primary-screen size. Height loses the gap between the screen and
		/// its working area when hasTitlebar is set, and the system menu height when hasMenu is
		/// set.
		/// </summary>
		public static Size GetClientWorkArea(bool hasTitlebar, bool hasMenu)
		{
			int width = Screen.PrimaryScreen.Bounds.Size.Width;
			int height = Screen.PrimaryScreen.Bounds.Size.Height;
			int titlebarHeight = Screen.PrimaryScreen.Bounds.Height - Screen.PrimaryScreen.WorkingArea.Size.Height;
			return new Size(width, height - (hasTitlebar ? titlebarHeight : 0) - (hasMenu ? SystemInformation.MenuHeight : 0));
		}

		/// <summary>
		/// Passes its argument as hasMenu with hasTitlebar false, so PositionDialog's call
		/// subtracts only the menu height.
		/// </summary>
		public static Size GetClientWorkArea(bool hasMenu)
		{
			return UpdateDialog.GetClientWorkArea(false, hasMenu);
		}

		private static TimeSpan GetPostponeDuration(object selectedItem)
		{
			return ((KeyValuePair<TimeSpan, string>)selectedItem).Key;
		}

		private void RefreshDialog()
		{
			// Runs on every activation and after every postpone, so each reappearance starts with
			// 10 minutes selected.
			this.PostponeDurationComoBox.SelectedIndex = 0;
			this.RefreshRunningProcesses();
			this.PositionDialog();
		}

		[DllImport("coredll.dll")]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDialog));
			this.PostponeDurationComoBox = new ComboBox();
			this.lblRemindMe = new Label();
			this.PostponeTimer = new Timer();
			this.ParentContainer = new Panel();
			this.FilesInUseContainer = new Panel();
			this.btnRefresh = new ButtonEx();
			this.FilesInUseLabel = new Label();
			this.ProcessNamesListView = new ListView();
			this.NoFilesInUseContainer = new Panel();
			this.UpdatesFoundLabel = new Label();
			this.label2 = new Label();
			this.pictureBox1 = new PictureBox();
			this.UpdateDialogPanel = new Panel();
			this.UpdateNowButton = new ButtonEx();
			this.btnPostpone = new ButtonEx();
			this.NotificationTimer = new Timer();
			this.ParentContainer.SuspendLayout();
			this.FilesInUseContainer.SuspendLayout();
			this.NoFilesInUseContainer.SuspendLayout();
			this.UpdateDialogPanel.SuspendLayout();
			base.SuspendLayout();
			this.PostponeDurationComoBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.PostponeDurationComoBox.DisplayMember = "Value";
			this.PostponeDurationComoBox.Location = new Point(145, 178);
			this.PostponeDurationComoBox.Name = "PostponeDurationComoBox";
			this.PostponeDurationComoBox.Size = new Size(87, 22);
			this.PostponeDurationComoBox.TabIndex = 5;
			this.PostponeDurationComoBox.ValueMember = "Key";
			this.lblRemindMe.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.lblRemindMe.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			this.lblRemindMe.Location = new Point(51, 180);
			this.lblRemindMe.Name = "lblRemindMe";
			this.lblRemindMe.Size = new Size(88, 15);
			this.lblRemindMe.Text = "Remind me in:";
			this.PostponeTimer.Tick += new EventHandler(this.OnPostponeTimerTick);
			this.ParentContainer.BackColor = Color.WhiteSmoke;
			this.ParentContainer.Controls.Add(this.FilesInUseContainer);
			this.ParentContainer.Controls.Add(this.NoFilesInUseContainer);
			this.ParentContainer.Location = new Point(0, 43);
			this.ParentContainer.Name = "ParentContainer";
			this.ParentContainer.Size = new Size(235, 188);
			this.FilesInUseContainer.Controls.Add(this.btnRefresh);
			this.FilesInUseContainer.Controls.Add(this.FilesInUseLabel);
			this.FilesInUseContainer.Controls.Add(this.ProcessNamesListView);
			this.FilesInUseContainer.Location = new Point(0, 0);
			this.FilesInUseContainer.Name = "FilesInUseContainer";
			this.FilesInUseContainer.Size = new Size(235, 188);
			this.FilesInUseContainer.Visible = false;
			this.btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnRefresh.Font = new Font("Tahoma", 9f, FontStyle.Regular);
			this.btnRefresh.Location = new Point(145, 93);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new Size(72, 23);
			this.btnRefresh.TabIndex = 11;
			this.btnRefresh.Text = "Refresh";
			this.btnRefresh.Click += new EventHandler(this.OnRefreshRunningProcessesClick);
			this.FilesInUseLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.FilesInUseLabel.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			this.FilesInUseLabel.Location = new Point(5, 0);
			this.FilesInUseLabel.Name = "FilesInUseLabel";
			this.FilesInUseLabel.Size = new Size(225, 93);
			this.FilesInUseLabel.Text = componentResourceManager.GetString("FilesInUseLabel.Text");
			this.ProcessNamesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.ProcessNamesListView.Location = new Point(8, 93);
			this.ProcessNamesListView.Name = "ProcessNamesListView";
			this.ProcessNamesListView.Size = new Size(126, 41);
			this.ProcessNamesListView.TabIndex = 8;
			this.ProcessNamesListView.View = View.List;
			this.NoFilesInUseContainer.Controls.Add(this.UpdatesFoundLabel);
			this.NoFilesInUseContainer.Location = new Point(0, 0);
			this.NoFilesInUseContainer.Name = "NoFilesInUseContainer";
			this.NoFilesInUseContainer.Size = new Size(230, 187);
			this.UpdatesFoundLabel.Font = new Font("Tahoma", 8f, FontStyle.Regular);
			this.UpdatesFoundLabel.Location = new Point(3, 9);
			this.UpdatesFoundLabel.Name = "UpdatesFoundLabel";
			this.UpdatesFoundLabel.Size = new Size(226, 28);
			this.UpdatesFoundLabel.Text = "A critical update is available for digiTICKET.  All tickets will be synced with the update. ";
			this.label2.BackColor = Color.FromArgb(254, 254, 254);
			this.label2.Font = new Font("Tahoma", 9f, FontStyle.Bold);
			this.label2.Location = new Point(8, 6);
			this.label2.Name = "label2";
			this.label2.Size = new Size(148, 34);
			this.label2.Text = "Found Updates for digiTICKET";
			this.pictureBox1.Dock = DockStyle.Top;
			this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(235, 44);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.UpdateDialogPanel.Controls.Add(this.UpdateNowButton);
			this.UpdateDialogPanel.Controls.Add(this.btnPostpone);
			this.UpdateDialogPanel.Controls.Add(this.lblRemindMe);
			this.UpdateDialogPanel.Controls.Add(this.label2);
			this.UpdateDialogPanel.Controls.Add(this.PostponeDurationComoBox);
			this.UpdateDialogPanel.Controls.Add(this.ParentContainer);
			this.UpdateDialogPanel.Controls.Add(this.pictureBox1);
			this.UpdateDialogPanel.Dock = DockStyle.Top;
			this.UpdateDialogPanel.Location = new Point(0, 0);
			this.UpdateDialogPanel.Name = "UpdateDialogPanel";
			this.UpdateDialogPanel.Size = new Size(235, 230);
			this.UpdateNowButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.UpdateNowButton.Font = new Font("Tahoma", 9f, FontStyle.Regular);
			this.UpdateNowButton.Location = new Point(55, 205);
			this.UpdateNowButton.Name = "UpdateNowButton";
			this.UpdateNowButton.Size = new Size(84, 23);
			this.UpdateNowButton.TabIndex = 0;
			this.UpdateNowButton.Text = "Update Now";
			this.UpdateNowButton.Click += new EventHandler(this.OnUpdateNow);
			this.btnPostpone.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnPostpone.Font = new Font("Tahoma", 9f, FontStyle.Regular);
			this.btnPostpone.Location = new Point(145, 204);
			this.btnPostpone.Name = "btnPostpone";
			this.btnPostpone.Size = new Size(84, 23);
			this.btnPostpone.TabIndex = 8;
			this.btnPostpone.Text = "Postpone";
			this.btnPostpone.Click += new EventHandler(this.OnPostpone);
			this.NotificationTimer.Tick += new EventHandler(this.OnNotificationTimerTick);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.WhiteSmoke;
			base.ClientSize = new System.Drawing.Size(235, 230);
			base.ControlBox = false;
			base.Controls.Add(this.UpdateDialogPanel);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Location = new Point(0, 25);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "UpdateDialog";
			this.ParentContainer.ResumeLayout(false);
			this.FilesInUseContainer.ResumeLayout(false);
			this.NoFilesInUseContainer.ResumeLayout(false);
			this.UpdateDialogPanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		public UpdateDialog()
		{
			this.InitializeComponent();
			// InitializeComponent must run first so that UpdateDialogPanel exists before its
			// border is set.
			Win32.SetBorderStyle(this.UpdateDialogPanel.Handle, System.Windows.Forms.BorderStyle.FixedSingle);
		}

		[DllImport("coredll.dll")]
		private static extern int SetForegroundWindow(IntPtr hWnd);

		private void ShowAndBringToFront()
		{
			base.BringToFront();
			base.Show();
			// Rechecks processes after Show, so a notification-timer tick also updates the list
			// and the Update Now state.
			this.RefreshRunningProcesses();
		}

		private void RefreshRunningProcesses()
		{
			// When the application name is MobileToMobile, the process check is skipped and Update
			// Now stays enabled.
			if (!Common.ApplicationName.Equals("MobileToMobile"))
			{
				this.ProcessNamesListView.Items.Clear();
				// Intersect compares case-insensitively and yields each matching name once. For
				// example, configured App.exe with app.exe running adds one item and disables
				// Update Now.
				foreach (string checkProcessName in this.CheckProcessNames.Intersect(Win32.RunningProcessNames, StringComparer.OrdinalIgnoreCase))
				{
					this.ProcessNamesListView.Items.Add(new ListViewItem(checkProcessName));
				}
				this.ShowNoFilesInUse(this.ProcessNamesListView.Items.Count == 0);
				return;
			}
			this.ShowNoFilesInUse(true);
		}

		private void ShowNoFilesInUse(bool show)
		{
			Log.Add(string.Format("ShowNoFilesInUse : {0}", show), LogMessageType.Debug);
			this.NoFilesInUseContainer.Visible = show;
			// Both the files-in-use panel and Update Now follow the no-files panel, so exactly one
			// panel is visible and updating is allowed only when no listed process is running.
			this.FilesInUseContainer.Visible = !this.NoFilesInUseContainer.Visible;
			this.UpdateNowButton.Enabled = this.NoFilesInUseContainer.Visible;
		}
	}
}
