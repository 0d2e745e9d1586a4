/*
 * Shows the officer's locally stored tickets in a list view and offers toolbar actions to create,
 * edit, sync, check out ticket books, open the profile and log out. A static collection of
 * previous ticket items shared by all instances feeds the list: its change events are passed to
 * the UI thread, which adds or removes rows, colours old or warning rows through a nested item
 * provider and orders them by date, then by citation number. Warnings are kept as flags and shown
 * once the busy manager reports it is idle. Sync pushes incidents first when there are any, then
 * the officer record, then refreshes data and reloads the grid. Event handlers are attached in
 * OnLoaded and detached when the control is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.ControlItemProviders;
using Vellalor.digiTICKET.Controls.MenuedControl;
using Vellalor.digiTICKET.Controls.digiToolStrip;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.Client.DataUpdater;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Parsing;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Modules.Utils;

namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
    public class PreviousTicketsControl : MenuedUserControlBase
    {
        /// <summary>
        /// User-facing texts; ShowWarnings, SyncIncidents and GetExceptionSyncMessage pick which
        /// one is raised as a ValidationException or shown after a sync.
        /// </summary>
        private const string WARN_NO_TICKET_BOOKS_MESSAGE = "You have no ticket books assigned. From web app, check out tickets and re-sync your device before proceeding.";
        private const string WARN_OLD_TICKET_MESSAGE = "You have at least one citation that is older than 12 hours. You should sync your tickets as soon as possible.";
        private const string DISCONNECTED_MESSAGE = "You are currently not connected to your network. Please verify your network connection and try again.";
        private const string NOTHING_SYNCED_MESSAGE = "The application was unable to sync. Please verify your network connection and try again.";
        private const string NOT_ALL_SYNCED_MESSAGE = "The application was unable to sync all citations.";
        private const string SYNC_GENERIC_ERROR_MESSAGE = "The application encountered issues when attempting to sync. Please verify your network connection and try again.";
        private const string SYNC_INTERRUPTED_MESSAGE = "Your connection was interrupted when attempting to sync. Please verify your network connection and try again.";
        private const string SYNC_NETWORK_ERROR_MESSAGE = "The application encountered network issues when attempting to sync. Please verify your network connection and try again.";

        /// <summary>
        /// Toolbar items are found on first use by matching their image against the buttons built
        /// in GetMenuItems, then cached here.
        /// </summary>
        private digiToolStripItem _NewTicketButton;
        private digiToolStripItem _SyncButton;
        private digiToolStripItem _CheckoutButton;
        private digiToolStripButton _StartPollingButton;
        private Label _TicketCountText;

        private readonly ITicketModule _Module;
        /// <summary>
        /// Progress through the key sequence read in OnPreviousTicketsListKeyPress: 0 means no
        /// progress, and 4 triggers a clone and resets to 0.
        /// </summary>
        private int _FillCount = 0;

        /// <summary>
        /// Row factory for the list, built on first use by the ListViewItemProvider property.
        /// </summary>
        private IControlItemProvider<ListViewItem> _ListViewItemProvider;
        /// <summary>
        /// Set of warnings waiting to be shown; _WaitingToShowWarnings is true while a ShowWarnings
        /// call is queued, so several changes before the app goes idle lead to a single display.
        /// </summary>
        private WarningTypes _PendingWarnings;
        private bool _WaitingToShowWarnings;

        internal digiToolStripItem NewTicketButton
        {
            // Matches by reference against the shared New image. A null search result is not
            // cached, so the search runs again on the next access.
            get { return _NewTicketButton ?? (_NewTicketButton = FindMenuItem<digiToolStripButton>(x => x.Image == global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.NewImage)); }
        }

        internal digiToolStripItem SyncButton
        {
            get { return _SyncButton ?? (_SyncButton = FindMenuItem<digiToolStripButton>(x => x.Image == global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.SyncImage)); }
        }

        private digiToolStripItem CheckoutButton
        {
            get { return _CheckoutButton ?? (_CheckoutButton = FindMenuItem<digiToolStripButton>(x => x.Image == global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.CheckoutImage)); }
        }

        internal digiToolStripButton StartPollingButton
        {
            // This is the "Read DL" scan button, found by the scan-barcode image.
            get { return _StartPollingButton ?? (_StartPollingButton = FindMenuItem<digiToolStripButton>(x => x.Image == global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.ScanBarcodeImage)); }
        }

        /// <summary>
        /// Static, so the collection is shared by every instance and outlives any one control; it
        /// is created once in the static constructor.
        /// </summary>
        internal static PreviousTicketListItemCollection PreviousTickets { get; private set; }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        public IEnumerable<PreviousTicketListItem> SelectedItems
        {
            // Each row's Tag holds its PreviousTicketListItem. ToArray takes a snapshot, so later
            // selection changes don't alter the returned set.
            get { return PreviousTicketsList.SelectedItems.Cast<ListViewItem>().Select(x => (PreviousTicketListItem)x.Tag).ToArray(); }
        }

        /// <summary>
        /// Gets the label showing the ticket count.
        /// </summary>
        protected Label TicketCountText
        {
            // Created on first access; CreateTicketCountText throws off the UI thread, so the
            // first access has to happen there, as the constructor does through GetHeaderControl.
            get { return _TicketCountText ?? (_TicketCountText = CreateTicketCountText()); }
        }

        static PreviousTicketsControl()
        {
            PreviousTickets = new PreviousTicketListItemCollection();
        }

        /// <summary>
        /// Reached only through the public constructor. It builds the designer controls, puts the
        /// count label in the header panel and hooks Load.
        /// </summary>
        private PreviousTicketsControl()
        {
            this.InitializeComponent();
            this.HeaderText = "Previous Tickets";
            this.HeaderControl = GetHeaderControl(TicketCountText);
            PreviousTicketsList.AddAlternateSelectedBackgroundHandler();
            Load += OnLoad;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Sync and checkout both need the network; after load, OnNetworkConnectionStateChanged
            // keeps these states current.
            SyncButton.Enabled = Network.IsConnected;
            CheckoutButton.Enabled = Network.IsConnected;
        }

        /// <summary>
        /// Returns a collection of menu items to be shown on the main toolbar.
        /// </summary>
        public override IEnumerable<digiToolStripItem> GetMenuItems()
        {
            // Buttons are later found by image, not by position. The scan button starts hidden
            // until OnPollingStateChangedUiThread sees the scanner enabled, and Checkout is shown
            // only when configuration allows officers to check out books.
            return new[]
                       {

                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.NewImage, "New Ticket", OnNewIncident),
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.EditImage, "Edit Ticket", OnEditTicket),
                           new digiToolStripSeperator(),
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.ScanBarcodeImage, "Read DL", OnStartPolling) { Visible = false},
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.SyncImage, "Sync", OnSync),
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.ProfileImage, "Profile", OnProfile),
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.CheckoutImage, "Checkout", Checkout) { Visible = global::Vellalor.digiTICKET.Configuration.Current.ClientShared.TicketBooks.CanOfficerCheckoutTicketBooks},
                           new digiToolStripSeperator(),
                           new digiToolStripButton(global::Vellalor.digiTICKET.Controls.digiToolStrip.digiToolStrip.LogoutImage, "Logout", LogOut),

                       };
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Subscribed while a window handle exists and removed when it is destroyed, so the
            // static Network event holds no reference to a control without a handle.
            Network.ConnectionStateChanged += OnNetworkConnectionStateChanged;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            Network.ConnectionStateChanged -= OnNetworkConnectionStateChanged;
        }

        private void OnNetworkConnectionStateChanged(object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            // The event can arrive on any thread, so the enabled-state changes are marshalled to
            // the UI thread.
            UiThread.Invoke(() =>
            {
                SyncButton.Enabled = Network.IsConnected;
                CheckoutButton.Enabled = Network.IsConnected;
            });
        }

        private void OnNewIncident()
        {
            // The new-ticket screen replaces this one, so the control disposes itself afterwards;
            // Disposed then runs RemoveEventHandlers.
            this.OnNewUiThread();
            this.Dispose();
        }

        private void OnEditTicket()
        {
            this.OnEditUiThread();
        }

        private void OnProfile()
        {
            // Same pattern as OnNewIncident: navigate away, then dispose so handlers are removed.
            Profile();
            Dispose();
        }

        private void OnPollingStateChangedUiThread(ScannerManagerState state)
        {
            // Visible whenever the Enabled bit is set; while Polling is set the button is
            // relabelled and disabled. For example, Enabled|Polling gives a visible, disabled
            // "Reading..." button.
            StartPollingButton.Visible = ((state & ScannerManagerState.Enabled) != 0);

            if ((state & ScannerManagerState.Polling) != 0)
            {
                StartPollingButton.Text = "Reading...";
                StartPollingButton.Enabled = false;
            }
            else
            {
                StartPollingButton.Text = "Read DL";
                StartPollingButton.Enabled = true;
            }
        }

        public Panel GetPreviousTicketsPanel()
        {
            return this.PreviousTicketsPanel;
        }

        private static Control GetHeaderControl(Label ticketCountLabel)
        {
            // An 80-pixel transparent panel docked on the right of the header holds the count
            // label.
            Panel panel = new Panel
                              {
                                  Dock = DockStyle.Right,
                                  BackColor = System.Drawing.Color.Transparent,
                                  Width = 80,
                              };

            panel.Controls.Add(ticketCountLabel);
            return panel;
        }

        private static Label CreateTicketCountText()
        {
            if (UiThread.InvokeRequired)
            {
                throw new InvalidOperationException("Control must be created on UI thread");
            }

            return new Label
                {
                    Cursor = Cursors.Default,
                    Name = "TicketCountText",
                    Padding = new System.Windows.Forms.Padding(0, 0, 5, 5),
                    Size = new System.Drawing.Size(70,18),
                    TabIndex = 2,
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Fill
                };
        }

        private IControlItemProvider<ListViewItem> ListViewItemProvider
        {
            // Built on first use, which happens when rows are first added after load, so _Module
            // has already been set by the public constructor.
            get { return _ListViewItemProvider ?? (_ListViewItemProvider = new PreviousTicketsListViewItemProvider(_Module, PreviousTicketsList)); }
        }

        public PreviousTicketsControl(ITicketModule module)
            : this()
        {
            // Chains to the private constructor first, so the designer controls exist before the
            // module is stored.
            _Module = module;
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // Any failure while wiring handlers, building columns or filling the grid is passed to
            // Handle instead of escaping OnLoaded.
            try
            {
                this.AddEventHandlers();
                this.GenerateColumnsFromSettingsUiThread();
                // ToArray snapshots the shared collection, so changes made during loading don't
                // disturb the enumeration.
                this.LoadGridUiThread(PreviousTickets.ToArray());
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        private void AddEventHandlers()
        {
            // This handler can be raised off the UI thread and marshals its work.
            PreviousTickets.CollectionChanged += this.OnPreviousTicketsChangedThread;
            PreviousTicketsList.KeyPress += OnPreviousTicketsListKeyPress;
            _Module.Scanner.StateChanged += OnScannerStateChanged;
            // Unhooking on Disposed stops the static collection and the scanner from calling into
            // a disposed control.
            Disposed += OnPreviousTicketsControlDisposed;
            // StateChanged reports only changes, so the button is set from the scanner's current
            // state once here.
            this.OnPollingStateChangedUiThread(_Module.Scanner.State);
        }

        private void OnPreviousTicketsControlDisposed(object sender, EventArgs e)
        {
            this.RemoveEventHandlers();
        }

        private void RemoveEventHandlers()
        {
            PreviousTickets.CollectionChanged -= this.OnPreviousTicketsChangedThread;
            PreviousTicketsList.KeyPress -= OnPreviousTicketsListKeyPress;
            _Module.Scanner.StateChanged -= OnScannerStateChanged;
        }

        private void OnNewUiThread()
        {
            try
            {
                _Module.New();
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        private void OnEditUiThread()
        {
            try
            {
                // These checks throw ValidationException for zero or several selected rows; the
                // catch below shows the message through Handle.
                EnsureItemSelectedUiThread();
                EnsureNonMultipleItemsSelectedUiThread();

                using (BusyManager.CreateHandler("EditIncident"))
                {
                    // Index 0 is safe here because the checks above ensure exactly one row is
                    // selected.
                    var previousTicket = (PreviousTicketListItem)PreviousTicketsList.Items[PreviousTicketsList.SelectedIndices[0]].Tag;
                    // GetIncident returns null when the incident can't be loaded, after that error
                    // has already been handled.
                    var incident = GetIncident(previousTicket);
                    _Module.Edit(incident);
                }
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        private void OnStartPolling()
        {
            // Only starts the scanner; the button text and state change later through
            // OnScannerStateChanged.
            _Module.Scanner.Start(ScannerTypes.All);
        }

        private void OnScannerStateChanged(object sender, ValueChangedFromEventArgs<ScannerManagerState> e)
        {
            // Only the Enabled and Polling bits affect the button, so both values are masked
            // before comparing. For example, going from Enabled to Enabled|Polling differs and
            // updates the UI, while a change in any other bit does not.
            if ((e.PreviousValue & (ScannerManagerState.Enabled | ScannerManagerState.Polling)) != (e.Value & (ScannerManagerState.Enabled | ScannerManagerState.Polling)))
            {
                UiThread.Invoke(this.OnPollingStateChangedUiThread, e.Value);
            }
        }

        private static Incident GetIncident(PreviousTicketListItem previousTicketListItem)
        {
            // The database lookup is dispatched through NonUiThread.Invoke and its result is
            // returned to the caller.
            return NonUiThread.Invoke(() => GetIncidentNonUiThread(previousTicketListItem));
        }

        private static Incident GetIncidentNonUiThread(PreviousTicketListItem previousTicketListItem)
        {
            Incident incident = null;

            // A template query with only the key set; SingleOrDefault throws when more than one
            // match comes back.
            Incident query = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);
            query.IncidentKey = previousTicketListItem.IncidentKey;

            try
            {
                IEnumerable<Incident> incidentList = DataAccessLocal.Select<Incident>(User.CurrentUserId, query);
                incident = incidentList.SingleOrDefault();
                if (incident == null)
                {
                    throw new InvalidOperationException("Cannot locate incident");
                }
            }
            catch (Exception ex)
            {
                // On any failure, including no match, the error is handled and null is returned.
                ex.Handle();
            }

            return incident;
        }

        private void ShowWarnings()
        {
            // The flag is cleared before showing, so warnings that change during the display queue
            // a new show.
            _WaitingToShowWarnings = false;
            ShowWarnings(_PendingWarnings);
        }

        /// <summary>
        /// None is 0 and the others are distinct bits, so warnings combine with | and are tested
        /// with &amp;.
        /// </summary>
        [Flags]
        private enum WarningTypes
        {
            None,
            OldTickets = 1,
            FewTicketsRemaining = 1 << 1,
            NoTicketsRemaining = 1 << 2,
        }

        private void AddRemovePendingWarning(WarningTypes addFlags, WarningTypes removeFlags)
        {
            WarningTypes lastWarnings = _PendingWarnings;
            // Add first, then remove, so a flag in both sets ends up cleared. Example: pending
            // OldTickets|FewTicketsRemaining, add NoTicketsRemaining and remove
            // FewTicketsRemaining, giving OldTickets|NoTicketsRemaining.
            _PendingWarnings = (_PendingWarnings | addFlags) & (~removeFlags);

            // A show is queued only when the set changed and none is waiting. The queued call
            // reads _PendingWarnings when it runs, so it shows the latest state.
            if (lastWarnings != _PendingWarnings)
            {
                if (!_WaitingToShowWarnings)
                {
                    _WaitingToShowWarnings = true;
                    BusyManager.InvokeWhenNotBusy(this.ShowWarnings);
                }
            }
        }

        /// <summary>
        /// Each warning is raised as a ValidationException and passed to Handle. The first throw
        /// leaves the try, so only one message appears per call, in priority old, then few, then
        /// none. For example, OldTickets|NoTicketsRemaining shows only the old-ticket message.
        /// </summary>
        private static void ShowWarnings(WarningTypes value)
        {
            try
            {
                if ((value & WarningTypes.OldTickets) == WarningTypes.OldTickets)
                {
                    throw new ValidationException(WARN_OLD_TICKET_MESSAGE);
                }

                if ((value & WarningTypes.FewTicketsRemaining) == WarningTypes.FewTicketsRemaining)
                {
                    throw new ValidationException(GetWarnLowTicketNumbersMessage());
                }

                if ((value & WarningTypes.NoTicketsRemaining) == WarningTypes.NoTicketsRemaining)
                {
                    throw new ValidationException(WARN_NO_TICKET_BOOKS_MESSAGE);
                }
            }
            catch (Exception exception)
            {
                exception.Handle();
            }
        }

        private void Checkout()
        {
            // Replaces the current user with the officer returned after checking out more books,
            // then reloads. Rows already shown are skipped by the Except in
            // AddRemoveListViewItemsUiThread, so only counts and ticket-book warnings really
            // change.
            User.Current = LoginHelper.CheckOutAdditionalTicketBooks(User.CurrentUserId, (Officer)User.Current, true);
            this.LoadGridUiThread(PreviousTickets.ToArray());
        }

        private void UpdateTicketCountsUiThread()
        {
            Officer officer = (Officer)User.Current;
            int remainingTicketNumbers = 0;

            // With no books the label reads "No Tickets", with one it shows used / total, and with
            // several it is blank.
            switch (officer.TicketBooks.Count)
            {
                case 0:
                    this.TicketCountText.Text = "No Tickets";
                    break;

                case 1:
                    {
                        int usedCitationNumbers = GetUsedCitationNumbers();
                        remainingTicketNumbers = officer.TicketBooks[0].TicketNumbersRemaining;
                        // Total is remaining plus used; for example, 3 used and 47 remaining shows
                        // "Inc: 3 / 50".
                        this.TicketCountText.Text = string.Format("Inc: {0} / {1}", usedCitationNumbers, (remainingTicketNumbers + usedCitationNumbers));
                    }
                    break;

                default:
                    TicketCountText.Text = String.Empty;
                    break;
            }

            // remainingTicketNumbers stays 0 unless there is exactly one book, so with zero or
            // several books the label turns red whenever the configured threshold is above 0.
            this.TicketCountText.ForeColor = remainingTicketNumbers < _Module.ConfigSettings.LowTicketsRemainingThreshold.Value ? System.Drawing.Color.Red : System.Drawing.SystemColors.WindowText;
        }

        private static int GetUsedCitationNumbers()
        {
            // Counts previous tickets that use a citation number. When one number covers a whole
            // incident, tickets are counted once per distinct incident key; for example, 3 tickets
            // across 2 incidents count as 2 rather than 3.
            return Incident.IsSingleCitationNumberPerIncident ? PreviousTickets.Where(x => Officer.TicketGetsCitationNumber(x.IsWarning)).Select(x => x.IncidentKey).Distinct().Count() : PreviousTickets.Where(x => Officer.TicketGetsCitationNumber(x.IsWarning)).Count();
        }

        private static bool GetHasTicketBooks()
        {
            // A book counts only when it has a ticket type.
            return ((Officer)User.Current).TicketBooks.Where(x => x.TicketType != null).Any();
        }

        private static bool GetHasLowTicketNumbers()
        {
            // Uses the static TicketBook threshold, which is separate from the module setting used
            // for the label colour.
            return ((Officer)User.Current).TicketBooks.Where(x => x.TicketNumbersRemaining < TicketBook.LowTicketsRemainingThreshold).Any();
        }

        private static string GetWarnLowTicketNumbersMessage() {
            Officer officer = (Officer)User.Current;

            TicketBook[] ticketBooks = officer.TicketBooks.Where(x => x.TicketNumbersRemaining < TicketBook.LowTicketsRemainingThreshold).ToArray();
            StringBuilder stringBuilder = new StringBuilder();
            foreach(TicketBook tb in ticketBooks) {
                int ticketNumbersRemaining = tb.TicketNumbersRemaining;
                // The ticket type name, in proper case, is added only when the officer holds two
                // or more books, so readers can tell the books apart.
                string ticketTypeString = officer.TicketBooks.Count < 2 ? String.Empty : ExtensionMethods.ToProper(tb.TicketType.Text) + " ";
                switch (ticketNumbersRemaining)
                {

                    case 0:
                        stringBuilder.AppendFormat("You have no remaining {0}tickets.", ticketTypeString);
                        break;

                    default:
                        // Builds one sentence per low book; Pluralize picks the form of "number"
                        // for the count.
                        stringBuilder.AppendFormat("You only have {0} {1}ticket {2} remaining.", ticketNumbersRemaining, ticketTypeString, ExtensionMethods.Pluralize("number", ticketNumbersRemaining));
                        break;
                }
            }
            stringBuilder.Append(" From web app, check out more tickets and re-sync your device before proceeding.");
            return stringBuilder.ToString();
        }

        private void GenerateColumnsFromSettingsUiThread()
        {
            // Column layout comes entirely from the module's PreviousTicketsColumnSettings.
            BindableListViewColumn.Assign(this.PreviousTicketsList, this._Module.ConfigSettings.PreviousTicketsColumnSettings.Value);
        }

        private void OnPreviousTicketsChangedThread(object sender, NotifyCollectionChangedEventArgs e)
        {
            // User.Current can be null when hte Core is letting go of updater because we don't want to lock down the database any more (during a sync)
            if (User.Current != null)
            {
                // Marshals the change, such as one from sync callbacks or cloning on a background
                // thread, onto the UI thread.
                UiThread.Invoke(() => this.OnPreviousTicketsChangedUiThread(e));
            }
        }

        private void OnPreviousTicketsChangedUiThread(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Counts are refreshed before the rows on every change.
                this.UpdateTicketCountsUiThread();

                // Reset clears every row; other actions pass their NewItems and OldItems, either
                // of which may be null.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    this.ClearListViewUiThread();
                }
                else
                {
                    this.AddRemoveListViewItemsUiThread(e.NewItems, e.OldItems);
                }
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        private void ClearListViewUiThread()
        {
            // The selection is cleared before the items are removed.
            PreviousTicketsList.SelectedIndices.Clear();
            PreviousTicketsList.Items.Clear();
        }

        private void AddRemoveListViewItemsUiThread(IEnumerable newItems, IEnumerable oldItems)
        {
            // Layout is suspended while rows change and resumed after the column widths are
            // adjusted.
            PreviousTicketsList.SuspendLayout();

            if (oldItems != null)
            {
                this.PreviousTicketsList.Items.Remove(oldItems);
            }

            if (newItems != null)
            {
                // Except drops tickets already present as row tags, so reloading with a full
                // snapshot, as Checkout does, doesn't duplicate rows.
                IEnumerable<PreviousTicketListItem> newTickets = newItems.Cast<object>().Cast<PreviousTicketListItem>().Except(this.PreviousTicketsList.Items.Tags().Cast<PreviousTicketListItem>());
                // Passes the provider that builds and colours each row and the date-then-citation
                // comparer.
                this.PreviousTicketsList.Items.AddRange(newTickets, ListViewItemProvider, PreviousTicketListItemComparer.Default);
            }

            this.PreviousTicketsList.AdjustColumnWidths();
            PreviousTicketsList.ResumeLayout();

            // A row counts as old when its background equals the configured old colour, which only
            // the item provider sets.
            bool oldItemsExist = PreviousTicketsList.Items.Cast<ListViewItem>().Any(x => x.BackColor == this._Module.ConfigSettings.TicketOldColor.Value);
            // Adds OldTickets when any old row exists and removes it otherwise, so the flag
            // follows the current rows.
            AddRemovePendingWarning((oldItemsExist ? WarningTypes.OldTickets : WarningTypes.None), (oldItemsExist ? WarningTypes.None : WarningTypes.OldTickets));
        }

        private void LoadGridUiThread(PreviousTicketListItem[] previousTickets)
        {
            this.UpdateTicketCountsUiThread();
            // The new-ticket and scan buttons are both enabled only when the module can create a
            // new ticket.
            this.NewTicketButton.Enabled = this.StartPollingButton.Enabled = _Module.CanCreateNew;

            // With an empty snapshot no rows change, so the OldTickets flag is not recomputed.
            if (previousTickets.Length > 0)
            {
                AddRemoveListViewItemsUiThread(previousTickets, null);
            }

            // Order matters here - we'll always want to show the no tickets remaining warning
            if (!GetHasTicketBooks())
            {
                // No usable books: show no-tickets and drop few-remaining. Low books: the reverse.
                // Otherwise both are cleared. OldTickets is left as it is here.
                AddRemovePendingWarning(WarningTypes.NoTicketsRemaining, WarningTypes.FewTicketsRemaining);
            }
            else if (GetHasLowTicketNumbers())
            {
                AddRemovePendingWarning(WarningTypes.FewTicketsRemaining, WarningTypes.NoTicketsRemaining);
            }
            else
            {
                AddRemovePendingWarning(WarningTypes.None, WarningTypes.NoTicketsRemaining | WarningTypes.FewTicketsRemaining);
            }
        }

        private void EnsureItemSelectedUiThread()
        {
            if (PreviousTicketsList.SelectedIndices.Count == 0)
            {
                throw new ValidationException("You must first select an item from the list above.");
            }
        }

        private void EnsureNonMultipleItemsSelectedUiThread()
        {
            if (PreviousTicketsList.SelectedIndices.Count > 1)
            {
                throw new ValidationException("You may only edit one citation at a time. Please ensure that only one citation is selected.");
            }
        }

        private void Profile()
        {
            // Profile, logout and exit all navigate by asking the module to hide toward a NavArea.
            _Module.Hide(NavArea.Configure);
        }

        private void LogOut()
        {
            _Module.Hide(NavArea.LogOut);
        }

        private void ExitApp()
        {
            _Module.Hide(NavArea.Exit);
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer components; the base call then raises Disposed, which detaches the
        /// event handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fills the control with a panel holding a details-view list that selects whole rows and
        /// keeps its selection visible when unfocused.
        /// </summary>
        private void InitializeComponent()
        {
            this.PreviousTicketsPanel = new Panel();
            this.PreviousTicketsList = new ListView();
            this.label1 = new Label();
            this.PreviousTicketsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PreviousTicketsPanel
            // 
            this.PreviousTicketsPanel.Controls.Add(this.PreviousTicketsList);
            this.PreviousTicketsPanel.Dock = DockStyle.Fill;
            this.PreviousTicketsPanel.Location = new System.Drawing.Point(0, 0);
            this.PreviousTicketsPanel.Name = "PreviousTicketsPanel";
            this.PreviousTicketsPanel.Size = new System.Drawing.Size(789, 461);
            this.PreviousTicketsPanel.TabIndex = 3;
            // 
            // PreviousTicketsList
            // 
            this.PreviousTicketsList.CausesValidation = false;
            this.PreviousTicketsList.Dock = DockStyle.Fill;
            this.PreviousTicketsList.FullRowSelect = true;
            this.PreviousTicketsList.HideSelection = false;
            this.PreviousTicketsList.LabelWrap = false;
            this.PreviousTicketsList.Location = new System.Drawing.Point(0, 0);
            this.PreviousTicketsList.Name = "PreviousTicketsList";
            this.PreviousTicketsList.ShowGroups = false;
            this.PreviousTicketsList.Size = new System.Drawing.Size(789, 461);
            this.PreviousTicketsList.TabIndex = 3;
            this.PreviousTicketsList.UseCompatibleStateImageBehavior = false;
            this.PreviousTicketsList.View = View.Details;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 0;
            // 
            // PreviousTicketsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PreviousTicketsPanel);
            this.Name = "PreviousTicketsControl";
            this.Size = new System.Drawing.Size(789, 461);
            this.PreviousTicketsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Panel PreviousTicketsPanel;
        private ListView PreviousTicketsList;
        private Label label1;

        #endregion

        

        /// <summary>
        /// Orders by ticket date, then by numeric citation number. With equal dates, "9" sorts
        /// before "12" numerically, not as text.
        /// </summary>
        private class PreviousTicketListItemComparer : IComparer<PreviousTicketListItem>, IComparer
        {
            public static readonly PreviousTicketListItemComparer Default = new PreviousTicketListItemComparer();

            /// <summary>
            /// The non-generic form casts and delegates, for callers that need an IComparer.
            /// </summary>
            int IComparer.Compare(object x, object y)
            {
                return Compare((PreviousTicketListItem)x, (PreviousTicketListItem)y);
            }

            public int Compare(PreviousTicketListItem x, PreviousTicketListItem y)
            {
                int result = x.TicketDate.CompareTo(y.TicketDate);

                if (result == 0)
                {
                    result = GetCitationNumber(x).CompareTo(GetCitationNumber(y));
                }

                return result;
            }

            private static int GetCitationNumber(PreviousTicketListItem item)
            {
                int citationNumber;
                // A citation number that fails to parse counts as 0, so on the same date it sorts
                // before positive numbers.
                if (!Parse.TryParse(item.CitationNumber, out citationNumber))
                {
                    citationNumber = 0;
                }

                return citationNumber;
            }
        }

        private class PreviousTicketsListViewItemProvider : IControlItemProvider<ListViewItem>
        {
            private readonly ITicketModule _Module;
            private readonly ListView _ListView;

            public PreviousTicketsListViewItemProvider(ITicketModule module, ListView listView)
            {
                _Module = module;
                _ListView = listView;
            }

            public ListViewItem CreateItem(object value)
            {
                PreviousTicketListItem previousTicket = (PreviousTicketListItem)value;
                // The item builds its own row; only the background colour is decided here.
                ListViewItem listViewItem = previousTicket.CreateListViewItem(_ListView);

                // Old when the duration is positive and date plus duration is before the device
                // time. Example: a 12-hour duration and a ticket at 08:00 give 20:00, which is
                // before 21:00, so the row is old. Old takes precedence over warning, and a zero
                // duration turns it off.
                if (_Module.ConfigSettings.TicketOldAfterDuration.Value > TimeSpan.Zero && previousTicket.TicketDate.Add(_Module.ConfigSettings.TicketOldAfterDuration.Value) < DeviceHelper.GetCurrentDateTimeSilent())
                {
                    listViewItem.BackColor = _Module.ConfigSettings.TicketOldColor.Value;
                }
                else if (previousTicket.IsWarning)
                {
                    listViewItem.BackColor = _Module.ConfigSettings.TicketWarningColor.Value;
                }

                return listViewItem;
            }
        }

        private void OnPreviousTicketsListKeyPress(Object sender, KeyPressEventArgs e)
        {
            // The sequence is ¥, |, £, £. ¥ moves 0 to 1, | moves 1 to 2, and each £ moves from 2
            // or more until 4 clones the selected ticket. Any other key or out-of-order key resets
            // to 0; a repeated ¥ also resets, so "¥ ¥ |" fails.
            switch (e.KeyChar)
            {
                case '¥':
                    if (this._FillCount == 0) this._FillCount++; else this._FillCount = 0;
                    break;
                case '|':
                    if (this._FillCount == 1) this._FillCount++; else this._FillCount = 0;
                    break;
                case '£':
                    if (this._FillCount > 1)
                    {
                        this._FillCount++;
                        if (this._FillCount == 4)
                        {
                            // The first selected list index is used as the index into
                            // PreviousTickets.
                            this.CloneIncident(this.PreviousTicketsList.SelectedIndices[0]);
                            this._FillCount = 0;
                        }
                    } else
                        this._FillCount = 0;
                    break;
                default:
                    this._FillCount = 0;
                    break;
            }
        }

        public void CloneIncident(Int32 index)
        {
            try
            {
                Incident incidentQuery = Incident.GetTemplate(DataFrameworkObject.ClientTemplateParts);
                // Loads the full incident for the ticket at that position, then starts producing
                // the configured number of copies.
                incidentQuery.IncidentKey = PreviousTickets[index].IncidentKey;

                IEnumerable<Incident> incidentList = DataAccessLocal.Select<Incident>(User.CurrentUserId, incidentQuery);
                // A null or empty result throws, and Single throws if more than one incident
                // matches; both end in Handle.
                if (incidentList == null || !incidentList.Any())
                {
                    throw new InvalidOperationException("Cannot locate incident");
                }
                this.CloneIncident(incidentList.Single(), this._Module.ConfigSettings.CloneCount.Value);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Recursive: each pass saves one copy and schedules the next pass on a background thread
        /// with one fewer to go. With CloneCount 3, copies are made at 3, 2 and 1, and the call
        /// with 0 shows "Clone Complete"; an error stops the chain before that message.
        /// </summary>
        private void CloneIncident(Incident incident, int copiesRemaining)
        {
            if (copiesRemaining > 0)
            {
                try
                {
                    Incident copiedIncident = CreateClone(incident);

                    // Save
                    DataAccessLocal.Save(User.CurrentUserId, copiedIncident);

                    // Adding to the shared collection raises CollectionChanged, so the copy
                    // appears in the list through the marshalled handler.
                    PreviousTickets.Add(copiedIncident);
                    
                    // The pre-decrement changes the captured variable before the next call reads
                    // it.
                    BackgroundThread.Invoke(() => this.CloneIncident(incident, --copiesRemaining));

                }
                catch (Exception ex)
                {
                    ex.Handle();
                }
            }
            else
            {
                MessageHandler.ShowInfo("Clone Complete", "Complete");
            }
        }

        /// <summary>
        /// The copy gets a new key, and each ticket gets a fresh citation number from the officer
        /// by ticket index, warning flag (null counts as false) and type; the raw number is stored
        /// only when the officer returns one.
        /// </summary>
        private static Incident CreateClone(Incident incident)
        {
            Officer officer = (Officer)User.Current;

            Incident copiedIncident = incident.Clone();

            // Re-key
            copiedIncident.IncidentKey = Guid.NewGuid().ToString("N");
            for (int index = 0; index < copiedIncident.Tickets.Count; index++)
            {
                Vellalor.digiTICKET.Data.DataFramework.Ticket copiedTicket = copiedIncident.Tickets[index];
                int? rawCitationNumber = officer.GetRawCitationNumber(index, copiedTicket.IsWarning ?? false, copiedTicket.TicketType);
                copiedTicket.CitationNumber = officer.GetFormattedCitationNumber(rawCitationNumber, copiedIncident.IncidentNumber ?? string.Empty, index, copiedTicket.Court);
                if (rawCitationNumber.HasValue)
                {
                    copiedTicket.RawCitationNumber = rawCitationNumber.ToString();
                }
            }

            return copiedIncident;
        }

        private static Incident CreateClone(StringBuilder incidentData)
        {
            // Same re-keying as the Incident overload, but the copy comes from serialized incident
            // data.
            Incident copiedIncident = Serialization.Deserialize<Incident>(incidentData);

            // Re-key
            copiedIncident.IncidentKey = Guid.NewGuid().ToString("N");
            for (int index = 0; index < copiedIncident.Tickets.Count; index++)
            {
                Vellalor.digiTICKET.Data.DataFramework.Ticket copiedTicket = copiedIncident.Tickets[index];
                Officer officer = (Officer)User.Current;
                int? rawCitationNumber = officer.GetRawCitationNumber(index, copiedTicket.IsWarning ?? false, copiedTicket.TicketType);
                copiedTicket.CitationNumber = officer.GetFormattedCitationNumber(rawCitationNumber, copiedIncident.IncidentNumber ?? string.Empty, index, copiedTicket.Court);
                if (rawCitationNumber.HasValue)
                {
                    copiedTicket.RawCitationNumber = rawCitationNumber.ToString();
                }
            }

            return copiedIncident;
        }

        /// <summary>
        /// Success text built during a sync and shown by ShowSyncMessageThread; it is reset at the
        /// start of each sync.
        /// </summary>
        private string _SyncMessage;

        private void OnSync()
        {
            // A busy handler is held for the whole sync, which also defers any queued warnings.
            using (BusyManager.CreateHandler("Syncing"))
            {
                Log.Add("Sync Started", LogMessageType.Information);
                try
                {
                    this._SyncMessage = null;
                    // With tickets, incidents sync first and the officer syncs only if that fully
                    // succeeds; with no tickets, only the officer syncs.
                    if (PreviousTickets.Count > 0)
                    {
                        SyncIncidents();
                    }
                    else
                    {
                        SyncOfficer();
                    }
                }
                catch (Exception exception)
                {
                    exception.Handle();
                }
            }
        }

        private void SyncIncidents()
        {
            // The callback removes each incident as it syncs, so afterwards the collection holds
            // only unsynced tickets.
            SyncIncidentsCompletedEventArgs syncResult = Vellalor.digiTICKET.Data.Client.SyncIncidents.Sync(User.CurrentUserId, (Officer)User.Current, OnItemSyncedCallback);
            Exception exception = syncResult.Error;

            try
            {
                // Outcomes: no error, some synced and none failed gives a success message and
                // continues. Otherwise any count gives NOT_ALL when some synced, else NOTHING,
                // wrapping the original error. No counts and no error gives the generic error, and
                // no counts with an error keeps that error. Example: 5 synced and 1 not gives
                // NOT_ALL.
                if (exception == null && syncResult.TotalSyncedIncidents > 0 && syncResult.TotalNotSyncedIncidents == 0)
                {
                    // OK!
                    this._SyncMessage = string.Format("{0} {1} ({2} {3}) synced successfully.", syncResult.TotalSyncedIncidents, ExtensionMethods.Pluralize("incident", syncResult.TotalSyncedIncidents), syncResult.TotalSyncedTickets, ExtensionMethods.Pluralize("citation", syncResult.TotalSyncedTickets));
                }
                else if (syncResult.TotalSyncedIncidents > 0 || syncResult.TotalNotSyncedIncidents > 0)
                {
                    if (syncResult.TotalSyncedIncidents > 0)
                    {
                        exception = new ValidationException(NOT_ALL_SYNCED_MESSAGE, exception);
                    }
                    else
                    {
                        exception = new ValidationException(NOTHING_SYNCED_MESSAGE, exception);
                    }
                }
                else if (exception == null)
                {
                    exception = new ValidationException(SYNC_GENERIC_ERROR_MESSAGE);
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception == null)
            {
                this.SyncOfficer();
            }
            else
            {
                this.OnSyncCompleted(exception);
            }
        }

        private void OnItemSyncedCallback(string incidentKey)
        {
            if (!string.IsNullOrEmpty(incidentKey))
            {
                // Matching ignores case, and every item with the key is removed, since one
                // incident can list several tickets. ToArray avoids changing the collection while
                // enumerating it.
                foreach (PreviousTicketListItem previousTicketToRemove in PreviousTickets.Where(x => string.Equals(x.IncidentKey, incidentKey, StringComparison.CurrentCultureIgnoreCase)).ToArray())
                {
                    PreviousTickets.Remove(previousTicketToRemove);
                }
            }
        }

        private void SyncOfficer()
        {
            Exception exception = null;
            try
            {
                // A null officer from the sync is treated as a failure.
                Officer syncedOfficer = Vellalor.digiTICKET.Data.Client.SyncOfficer.Sync(User.CurrentUserId, (Officer)User.Current);
                if (syncedOfficer == null)
                {
                    throw new InvalidOperationException("Synced officer is null");
                }
                // Keeps the incident summary when there is one; otherwise a generic success text
                // is used.
                if (string.IsNullOrEmpty(this._SyncMessage))
                {
                    this._SyncMessage = "The application synced successfully.";
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            this.OnSyncCompleted(exception);
        }

        private void OnSyncCompleted(Exception error)
        {
            // Message display is queued on a background thread, while the update or reload below
            // goes ahead here.
            BackgroundThread.Invoke(() => this.ShowSyncMessageThread(error));

            // Success refreshes data through UpdateManager before reloading; failure only reloads.
            if (error == null)
            {
                this.UpdateModule();
            }
            else
            {
                UiThread.Invoke(this.OnSyncCompletedUiThread);
            }
        }

        private void ShowSyncMessageThread(Exception error)
        {
            if (error == null)
            {
                MessageHandler.ShowInfo(this._SyncMessage, "Sync Successful");
            }
            else
            {
                // Errors that aren't validation errors get friendly text from
                // GetExceptionSyncMessage and are kept as the inner exception; the validation
                // errors built in SyncIncidents are shown as they are.
                if (error is ValidationException == false)
                {
                    error = new ValidationException(GetExceptionSyncMessage(error), error);
                }

                error.Handle();
            }
        }

        private void UpdateModule()
        {
            try
            {
                // An update failure is handled, and the grid is still reloaded below.
                UpdateManager.Update(User.CurrentUserId);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }

            UiThread.Invoke(this.OnSyncCompletedUiThread);
        }

        private void OnSyncCompletedUiThread()
        {
            try
            {
                // Rebuilds the shared collection, then reloads counts, rows and ticket-book
                // warnings from it.
                PreviousTickets.Reset();
                this.LoadGridUiThread(PreviousTickets.ToArray());
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        private static string GetExceptionSyncMessage(Exception exception)
        {
            // The original exception is logged before it is mapped to a message.
            Log.Add(exception);
            string message;

            // Connection errors are checked first; a WebException whose status is name-resolution
            // or connect failure counts as interrupted, other web failures as network errors, and
            // anything else as generic.
            if (ExceptionHandler.IsConnectionError(exception))
            {
                message = DISCONNECTED_MESSAGE;
            }
            else
            {
                WebException webException = exception as WebException;

                if (webException != null)
                {
                    switch (webException.Status)
                    {
                        case WebExceptionStatus.NameResolutionFailure:
                        case WebExceptionStatus.ConnectFailure:
                            message = SYNC_INTERRUPTED_MESSAGE;
                            break;
                        default:
                            message = SYNC_NETWORK_ERROR_MESSAGE;
                            break;
                    }
                }
                else
                {
                    message = SYNC_GENERIC_ERROR_MESSAGE;
                }
            }

            return message;
        }
    }
}
