/*
 * Shows the signed-in officer's profile: the officer's name, the next available date for each
 * court the customer can see, the ticket numbers left in each ticket book, and an optional
 * signature pad. Loading fills these from the current user. The Save menu button stays disabled
 * until the signature changes and the configuration lets officers edit their profile. Save writes
 * the new signature to the local store, and both Save and Cancel then return to the module
 * navigation screen. While the control has a parent, it hooks the main form's closing so that a
 * user close must confirm logout first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.digiToolStrip;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Modules;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls
{
    internal class ProfileControl : MenuedControl.MenuedUserControlBase
    {
        private const string CANCEL_BUTTON_TEXT = "Cancel";
        private const string SAVE_BUTTON_TEXT = "Save";

        public ProfileControl()
        {
            // InitializeComponent must run first, because it creates SignatureControl, which the
            // next line subscribes to.
            this.InitializeComponent();
            this.SignatureControl.PropertyChanged += OnSignaturePropertyChanged;
            this.HeaderText = "Officer Profile";
        }

        protected override void OnParentChanged(EventArgs e)
        {
            this.HACK_OnParentChanged();
            base.OnParentChanged(e);
        }

        protected override void OnUnloaded()
        {
            // Undoes the constructor's subscription, so an unloaded control no longer reacts to
            // signature edits.
            this.SignatureControl.PropertyChanged -= OnSignaturePropertyChanged;
            base.OnUnloaded();
        }

        private void OnSignaturePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsChanged":
                    // Finds the Save button by its text, and First throws if no menu item has that
                    // text. The button is enabled only when the signature has unsaved changes and
                    // profile editing is allowed, so clearing back to the loaded signature
                    // disables it again.
                    this.MenuItems.OfType<digiToolStripButton>().First(x => x.Text == SAVE_BUTTON_TEXT).Enabled = this.SignatureControl.IsChanged && Configuration.Current.Laptop.Profile.CanEditOfficerProfile;
                    break;
            }
        }

        public override System.Collections.Generic.IEnumerable<digiToolStripItem> GetMenuItems()
        {
            // Save must stay at index 0, because the check below disables items[0].
            var items = new[]
                             {
                                GetSaveToolStripItem(this.Save), 
                                GetCancelToolStripItem(),
                                new digiToolStripSeperator()
                             };

            if (!Configuration.Current.Laptop.Profile.CanEditOfficerProfile)
            {
                // The Save button already starts disabled; this keeps it off even for later
                // enabling paths that read Enabled.
                items[0].Enabled = false;
            }
            return items;
        }

        ///<summary>
        ///Links or Unlinks from MainForms Closing event. 
        ///</summary>
        private void HACK_OnParentChanged()
        {
            // The main form is looked up by its name in the open-forms collection, and the
            // Debug.Assert checks this only in debug builds.
            Form mainForm = Application.OpenForms["digiTICKETForm"];
            System.Diagnostics.Debug.Assert(mainForm != null);

            // A null Parent means the control was removed, so the handler is detached and does not
            // keep this control alive or keep prompting.
            if (this.Parent == null)
            {
                mainForm.FormClosing -= this.OnMainFormClosing;
            }
            else
            {
                mainForm.FormClosing += this.OnMainFormClosing;
            }
        }

        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user close is checked; closes from shutdown or code pass through. The
                // close is cancelled unless the current module confirms logout.
                e.Cancel = !ModuleManager.CurrentModule.ConfirmLogout();
            }
        }

        private void OnClearButtonClick(object sender, EventArgs e)
        {
            this.ClearSignature();
        }

        private static digiToolStripItem GetCancelToolStripItem()
        {
            digiToolStripItem result = null;
            try
            {
                result = new digiToolStripButton(digiToolStrip.digiToolStrip.CancelImage, CANCEL_BUTTON_TEXT, new System.Windows.Input.DelegateCommand(ProfileControl.Cancel));
            }
            catch
            {
                if (result != null) result.Dispose();
                throw;
            }

            return result;
        }

        private static digiToolStripItem GetSaveToolStripItem(Action save)
        {
            digiToolStripItem result = null;
            try
            {
                var button = new digiToolStripButton(digiToolStrip.digiToolStrip.SaveImage, SAVE_BUTTON_TEXT, new System.Windows.Input.DelegateCommand(save));
                // Starts disabled; OnSignaturePropertyChanged turns it on once the signature
                // changes.
                button.Enabled = false;
                result = button;
            }
            catch
            {
                if (result != null) result.Dispose();
                throw;
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private digiSplitContainer splitContainer1;
        private HeaderLabel OfficerName;
        private System.Windows.Forms.Panel CourtDatesContainer;
        private System.Windows.Forms.ListBox CitationNumbersList;
        private System.Windows.Forms.Panel AvailableTicketsContainer;
        private System.Windows.Forms.Label TicketCount;
        private HeaderLabel AvailableTicketNumbers;
        private HeaderLabel AvailTicketNumbers;
        private System.Windows.Forms.Panel Spacer;
        private CenteringPanel SignatureOuterContainer;
        private System.Windows.Forms.Panel OuterContainer;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.Panel SignatureContainer;
        private Signature SignatureControl;

        private void InitializeComponent()
        {
            this.splitContainer1 = new Vellalor.digiTICKET.Controls.digiSplitContainer();
            this.CourtDatesContainer = new System.Windows.Forms.Panel();
            this.Spacer = new System.Windows.Forms.Panel();
            this.OfficerName = new Vellalor.digiTICKET.Controls.HeaderLabel();
            this.SignatureOuterContainer = new Vellalor.digiTICKET.Controls.CenteringPanel();
            this.CitationNumbersList = new System.Windows.Forms.ListBox();
            this.AvailableTicketsContainer = new System.Windows.Forms.Panel();
            this.TicketCount = new System.Windows.Forms.Label();
            this.AvailableTicketNumbers = new Vellalor.digiTICKET.Controls.HeaderLabel();
            this.AvailTicketNumbers = new Vellalor.digiTICKET.Controls.HeaderLabel();
            this.OuterContainer = new System.Windows.Forms.Panel();
            this.ClearButton = new System.Windows.Forms.Button();
            this.SignatureContainer = new System.Windows.Forms.Panel();
            this.SignatureControl = new Vellalor.digiTICKET.Controls.Signature();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SignatureOuterContainer.SuspendLayout();
            this.AvailableTicketsContainer.SuspendLayout();
            this.OuterContainer.SuspendLayout();
            this.SignatureContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.CourtDatesContainer);
            this.splitContainer1.Panel1.Controls.Add(this.Spacer);
            this.splitContainer1.Panel1.Controls.Add(this.OfficerName);
            this.splitContainer1.Panel1.Controls.Add(this.SignatureOuterContainer);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.CitationNumbersList);
            this.splitContainer1.Panel2.Controls.Add(this.AvailableTicketsContainer);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 647);
            this.splitContainer1.SplitterDistance = 446;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.TabStop = false;
            // 
            // CourtDatesContainer
            // 
            this.CourtDatesContainer.BackColor = System.Drawing.Color.Transparent;
            this.CourtDatesContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CourtDatesContainer.Location = new System.Drawing.Point(0, 30);
            this.CourtDatesContainer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CourtDatesContainer.Name = "CourtDatesContainer";
            this.CourtDatesContainer.Size = new System.Drawing.Size(446, 502);
            this.CourtDatesContainer.TabIndex = 5;
            // 
            // Spacer
            // 
            this.Spacer.BackColor = System.Drawing.Color.Transparent;
            this.Spacer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Spacer.Location = new System.Drawing.Point(0, 532);
            this.Spacer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Spacer.Name = "Spacer";
            this.Spacer.Size = new System.Drawing.Size(446, 10);
            this.Spacer.TabIndex = 8;
            // 
            // OfficerName
            // 
            this.OfficerName.AutoEllipsis = true;
            this.OfficerName.Dock = System.Windows.Forms.DockStyle.Top;
            this.OfficerName.FontStyle = System.Drawing.FontStyle.Bold;
            this.OfficerName.Location = new System.Drawing.Point(0, 0);
            this.OfficerName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.OfficerName.Name = "OfficerName";
            this.OfficerName.Size = new System.Drawing.Size(446, 30);
            this.OfficerName.TabIndex = 4;
            this.OfficerName.Text = "Officer Name";
            // 
            // SignatureOuterContainer
            // 
            this.SignatureOuterContainer.BackColor = System.Drawing.Color.Transparent;
            this.SignatureOuterContainer.Controls.Add(this.OuterContainer);
            this.SignatureOuterContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SignatureOuterContainer.Location = new System.Drawing.Point(0, 542);
            this.SignatureOuterContainer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SignatureOuterContainer.Name = "SignatureOuterContainer";
            this.SignatureOuterContainer.Size = new System.Drawing.Size(446, 105);
            this.SignatureOuterContainer.TabIndex = 9;
            // 
            // CitationNumbersList
            // 
            this.CitationNumbersList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CitationNumbersList.IntegralHeight = false;
            this.CitationNumbersList.Location = new System.Drawing.Point(0, 30);
            this.CitationNumbersList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CitationNumbersList.MultiColumn = true;
            this.CitationNumbersList.Name = "CitationNumbersList";
            this.CitationNumbersList.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.CitationNumbersList.Size = new System.Drawing.Size(549, 617);
            this.CitationNumbersList.TabIndex = 10;
            // 
            // AvailableTicketsContainer
            // 
            this.AvailableTicketsContainer.Controls.Add(this.TicketCount);
            this.AvailableTicketsContainer.Controls.Add(this.AvailableTicketNumbers);
            this.AvailableTicketsContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.AvailableTicketsContainer.Location = new System.Drawing.Point(0, 0);
            this.AvailableTicketsContainer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.AvailableTicketsContainer.Name = "AvailableTicketsContainer";
            this.AvailableTicketsContainer.Size = new System.Drawing.Size(549, 30);
            this.AvailableTicketsContainer.TabIndex = 13;
            // 
            // TicketCount
            // 
            this.TicketCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TicketCount.Location = new System.Drawing.Point(254, 0);
            this.TicketCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TicketCount.Name = "TicketCount";
            this.TicketCount.Size = new System.Drawing.Size(295, 30);
            this.TicketCount.TabIndex = 10;
            // 
            // AvailableTicketNumbers
            // 
            this.AvailableTicketNumbers.Dock = System.Windows.Forms.DockStyle.Left;
            this.AvailableTicketNumbers.FontStyle = System.Drawing.FontStyle.Bold;
            this.AvailableTicketNumbers.Location = new System.Drawing.Point(0, 0);
            this.AvailableTicketNumbers.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.AvailableTicketNumbers.Name = "AvailableTicketNumbers";
            this.AvailableTicketNumbers.Size = new System.Drawing.Size(254, 30);
            this.AvailableTicketNumbers.TabIndex = 9;
            this.AvailableTicketNumbers.Text = "Available Ticket Numbers:";
            // 
            // AvailTicketNumbers
            // 
            this.AvailTicketNumbers.AutoSize = true;
            this.AvailTicketNumbers.Dock = System.Windows.Forms.DockStyle.Top;
            this.AvailTicketNumbers.FontStyle = System.Drawing.FontStyle.Bold;
            this.AvailTicketNumbers.Location = new System.Drawing.Point(467, 0);
            this.AvailTicketNumbers.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.AvailTicketNumbers.Name = "AvailTicketNumbers";
            this.AvailTicketNumbers.Size = new System.Drawing.Size(373, 24);
            this.AvailTicketNumbers.TabIndex = 7;
            this.AvailTicketNumbers.Text = "Available Ticket Numbers:";
            // 
            // OuterContainer
            // 
            this.OuterContainer.BackColor = System.Drawing.Color.Transparent;
            this.OuterContainer.Controls.Add(this.ClearButton);
            this.OuterContainer.Controls.Add(this.SignatureContainer);
            this.OuterContainer.Location = new System.Drawing.Point(105, 4);
            this.OuterContainer.Name = "OuterContainer";
            this.OuterContainer.Size = new System.Drawing.Size(236, 96);
            this.OuterContainer.TabIndex = 4;
            // 
            // ClearButton
            // 
            this.ClearButton.Location = new System.Drawing.Point(182, 67);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(51, 23);
            this.ClearButton.TabIndex = 10;
            this.ClearButton.Text = "Clear";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.OnClearButtonClick);
            // 
            // SignatureContainer
            // 
            this.SignatureContainer.BackColor = System.Drawing.Color.Transparent;
            this.SignatureContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SignatureContainer.Controls.Add(this.SignatureControl);
            this.SignatureContainer.Location = new System.Drawing.Point(0, 0);
            this.SignatureContainer.Name = "SignatureContainer";
            this.SignatureContainer.Size = new System.Drawing.Size(236, 61);
            this.SignatureContainer.TabIndex = 9;
            // 
            // SignatureControl
            // 
            this.SignatureControl.BackColor = System.Drawing.Color.White;
            this.SignatureControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SignatureControl.ForeColor = System.Drawing.Color.Black;
            this.SignatureControl.IsInverted = false;
            this.SignatureControl.Location = new System.Drawing.Point(0, 0);
            this.SignatureControl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SignatureControl.Name = "SignatureControl";
            this.SignatureControl.Size = new System.Drawing.Size(234, 59);
            this.SignatureControl.TabIndex = 6;
            // 
            // ProfileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ProfileControl";
            this.Size = new System.Drawing.Size(1000, 647);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.SignatureOuterContainer.ResumeLayout(false);
            this.AvailableTicketsContainer.ResumeLayout(false);
            this.OuterContainer.ResumeLayout(false);
            this.SignatureContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected override void OnLoaded()
        {
            // Skips data loading in the designer, where User.Current and the caches are not
            // available.
            if (!this.IsDesignMode())
            {
                RefreshOfficerAndControl(User.Current);
            }
        }

        private void RefreshOfficerAndControl(Officer officer)
        {
            AddCourtSectionControls();
            OfficerName.Text = officer.FullName;
            CitationNumbersList.DataSource = GetCitationNumbersItemsSource(officer);
            // Anything other than true hides the whole signature area, meaning the pad, its border
            // panel and the centering panel.
            if (Configuration.Current.ClientShared.Profile.ShowOfficerSignature == true)
            {
                if (officer.HasSignature)
                {

                    SignatureControl.Load(officer.Signature.Value);
                }
                else
                {
                    // An officer without a stored signature gets a blank pad, so no earlier
                    // signature stays visible.
                    SignatureControl.Reset();
                }
            }
            else
            { //if the user does not want the sig control
                SignatureControl.Visible = false;
                SignatureContainer.Visible = false;
                SignatureOuterContainer.Visible = false;
            }
        }

        private void AddCourtSectionControls()
        {
            int height = 0;
            // A court whose IsCustomerVisible is null counts as visible; only an explicit false
            // hides it.
            Court[] courts = (from court in Court.CourtCache
                              where court.IsCustomerVisible ?? true
                              select court).ToArray();
            // With no visible courts the container is hidden rather than left empty.
            CourtDatesContainer.Visible = courts.Length > 0;

            foreach (Court courtInfo in courts)
            {
                var courtSection = new ProfileCourtSectionControl();
                try
                {
                    courtSection.Dock = System.Windows.Forms.DockStyle.Top;
                    courtSection.Description = courtInfo.Name;
                    courtSection.CourtDate = courtInfo.GetNextAvailableCourtDate(DateTime.Today);
                    // DateTime.MinValue from GetNextAvailableCourtDate means no date was found,
                    // and null lets the section show no date.
                    if (courtSection.CourtDate == DateTime.MinValue)
                        courtSection.CourtDate = null;

                    // The container height is the sum of the top-docked sections, so three
                    // 40-pixel sections give 120.
                    height += courtSection.Height;
                    CourtDatesContainer.Controls.Add(courtSection);
                }
                catch
                {
                    // A section that fails before it is added to the container is disposed here
                    // and the error is rethrown, so nothing is left half-built.
                    courtSection.Dispose();
                    throw;
                }
            }

            CourtDatesContainer.Height = height;

        }

        private void Save()
        {
            // Nothing is written unless the pad changed, and a null byte array from
            // SignatureControl.Save also skips the write.
            if (SignatureControl.IsChanged)
            {
                byte[] signatureBytes = SignatureControl.Save();
                if (signatureBytes != null)
                {
                    try
                    {
                        var officer = Save(User.Current, signatureBytes);
                        // Replaces the current user with the saved officer so later screens see
                        // the new signature.
                        LoginHelper.UpdateCurrentUser(officer);
                        MessageHandler.ShowInfo("Please sync your new digital signature with the server.", "Signature Changed", System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (Exception ex)
                    {
                        // Save errors are reported but not rethrown, so navigation below still
                        // happens and unsaved changes are dropped.
                        ExceptionHandler.Handle(ex);
                    }
                }
            }

            Program.Context.Open(NavControls.Module);
        }

        private void ClearSignature()
        {
            this.SignatureControl.Clear();
        }

        private static Officer Save(Officer officer, byte[] signatureBytes)
        {
            // Changes are accepted before the signature is set, so the signature assignment below
            // is the only pending change when the officer is saved.
            officer.AcceptChanges();

            if (officer.Signature == null)
            {
                // An officer with no signature record gets a new template record to hold the
                // bytes.
                officer.Signature = Data.DataFramework.Signature.GetTemplate();
            }

            officer.Signature.Value = signatureBytes;
            // The record is stored locally under the current user's id; the message in Save asks
            // the user to sync it with the server.
            DataAccessLocal.Save<Officer>(User.CurrentUserId, officer);
            return officer;
        }

        private static IEnumerable GetCitationNumbersItemsSource(Officer officer)
        {
            // No ticket books gives a single "None" entry. With more than one ticket type each
            // book shows its type and remaining count, so a type "Parking" with 12 left shows
            // "Parking (12) ". Otherwise each book shows only its count. A book without a type
            // shows "None" in both cases.
            return officer.TicketBooks.Count > 0
                       ? (Parameter.Lookup("TicketTypes") != null ? Parameter.Lookup("TicketTypes").Count() : 0) > 1
                             ? (from t in officer.TicketBooks
                                select t.TicketType != null
                                    ? string.Format("{0} ({1}) ",t.TicketType.Text, t.TicketNumbersRemaining)
                                    : "None").ToList()
                             : (from t in officer.TicketBooks
                                select t.TicketType != null
                                    ? t.TicketNumbersRemaining.ToString()
                                    : "None").ToList()
                       : (IEnumerable)(new[] {"None"});
        }

        private static void Cancel()
        {
            // Leaves without saving, and any signature edits are discarded.
            Program.Context.Open(digiTICKET.NavControls.Module);
        }
    }
}
