/*
 * Manages the session's tickets. Incidents are kept in LocalDataAccess, and each Begin method runs
 * its work through AsyncResult.Begin, while the matching End method hands back the result and an
 * error. A write numbers the tickets from the officer's ticket books under a lock, saves the
 * incident and rebuilds Summaries, whose contents are replaced on the UI thread. Modules are
 * created on the UI thread and opened by making them the session's selected controller. The
 * session comes from IExtension Attach and Detach. ModuleStateChanged reports the
 * ReadingSummaryItems and Syncing flags as they are set and cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.SummaryItems;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager
{
    /// <summary>
    /// The session's manager of tickets: keeps the incidents written on this device in the local
    /// store, lists their tickets as summaries, opens ticket modules (new, edit, reissue), assigns
    /// citation numbers from the officer's ticket books, prints and syncs. Each customer derives
    /// its manager from this one and creates its own module.
    /// </summary>
    public abstract class TicketModuleManager : ITicketModuleManager
    {
        private const string NAME = "Ticket";
        /// <summary>
        /// The platform comes first, then the manager's name. For example, a platform whose text is
        /// P gives the setting name P_Ticket_UI.
        /// </summary>
        private const string UI_SETTING_NAME_FORMAT = "{0}_{1}_UI";

        private readonly ObservableCollection<ISummaryItem> _Summaries = new ObservableCollection<ISummaryItem>();
        private ICommand _CreateNewCommand;
        /// <summary>
        /// When set, takes precedence over the session's current user; null falls back to that
        /// user.
        /// </summary>
        private IOfficer _CurrentOfficer;
        private bool _IsDisposed;
        private ModuleManagerStates _ModuleManagerState;
        private Incident _PreviousIncident;
        private ReissueController _ReissueController;
        private IModulesSession _Session;
        /// <summary>
        /// Taken only by BeginWrite's operation.
        /// </summary>
        private readonly object _WriteSync = new object();

        public event EventHandler<ValueChangedFromEventArgs<ModuleManagerStates>> ModuleStateChanged;

        #region Properties

        public ControllerStates ControllerState
        {
            // Once disposed, reports both dispose flags together; before that, None.
            get { return _IsDisposed ? ControllerStates.ControllerDisposeBegin | ControllerStates.ControllerDisposeEnd : ControllerStates.None; }
        }

        /// <summary>
        /// Opens a new ticket in the session.
        /// </summary>
        public ICommand CreateNewCommand
        {
            // Built on first use and reused afterwards. Executing it starts a new module, which
            // OnCreateNewCallback then opens.
            get { return _CreateNewCommand ?? (_CreateNewCommand = new EnableableCommand(() => BeginCreateModule(OnCreateNewCallback, null))); }
        }

        public IOfficer CurrentOfficer
        {
            get { return _CurrentOfficer ?? (_Session != null ? _Session.CurrentUser : null); }
        }

        public ModuleManagerStates ModuleManagerState
        {
            get { return _ModuleManagerState; }
        }

        public string Name
        {
            get { return NAME; }
        }

        /// <summary>
        /// The incident written last; its values are the defaults of the next ticket.
        /// </summary>
        public Incident PreviousIncident
        {
            get { return _PreviousIncident; }
        }

        /// <summary>
        /// The custom lookup types the module's pages need on the device.
        /// </summary>
        protected virtual IEnumerable<IParameter> RequiredCustomLookupTypes
        {
            get { return Enumerable.Empty<IParameter>(); }
        }

        public IModulesSession Session
        {
            get { return _Session; }
        }

        public ICollection<ISummaryItem> Summaries
        {
            get { return _Summaries; }
        }

        public CitationNumberUsage[] Usages
        {
            // With no officer the array is empty, so GetCanProcessDecodedObject refuses every
            // scan.
            get { return CurrentOfficer != null ? CitationNumberUsage.Create(CurrentOfficer.TicketBooks, _Summaries) : new CitationNumberUsage[0]; }
        }

        #endregion

        #region Customer members

        protected abstract IModule CreateModule();

        /// <summary>
        /// The parts of an incident a reissue can copy, each offered only when the incident has it.
        /// </summary>
        protected virtual IEnumerable<IReissueItem> CreateReissueItems(Incident value)
        {
            // Each category is offered only when its IncludeItem accepts the incident, and the
            // categories appear in this order.
            if (ReissueDefendant.IncludeItem(value)) yield return new ReissueDefendant();
            if (ReissueVehicle.IncludeItem(value)) yield return new ReissueVehicle();
            if (ReissueAtOrNear.IncludeItem(value)) yield return new ReissueAtOrNear();
            if (ReissueActivity.IncludeItem(value)) yield return new ReissueActivity();
            if (ReissueIncidentComments.IncludeItem(value)) yield return new ReissueIncidentComments();
            if (ReissueRacialProfile.IncludeItem(value)) yield return new ReissueRacialProfile();
        }

        /// <summary>
        /// The text of a ticket's citation number, by default its raw number.
        /// </summary>
        protected virtual string FormatCitationNumber(Data.DataFramework.Ticket ticket, int ticketIndex)
        {
            // Invariant culture keeps the digits the same on every locale; a ticket without a
            // number gets an empty string.
            return ticket.RawCitationNumber.HasValue ? ticket.RawCitationNumber.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// A scan starts a new ticket only while the officer has a citation number left.
        /// </summary>
        protected virtual bool GetCanProcessDecodedObject(IDecodedObject value)
        {
            // False when there are no usages at all, because Any over an empty list is false.
            return Usages.Any(x => x.Remaining > 0);
        }

        #endregion

        #region Citation numbers

        /// <summary>
        /// Gives each ticket without a number the lowest number of the officer's ticket books for its
        /// ticket type that no stored ticket uses.
        /// </summary>
        public void CitationNumbersAssign([NotNull] Incident incident)
        {
            if (incident == null) throw new ArgumentNullException("incident");
            var officer = CurrentOfficer;
            if (officer == null) throw new InvalidOperationException("Officer not set");

            // Collects the numbers held by every other stored incident and by this incident as it
            // is now. The stored copy of this incident is left out, so numbers it has dropped
            // since its last save can be given out again.
            var used = new HashSet<int>(LocalDataAccess.Select<Incident>()
                .Where(x => x.IncidentKey != incident.IncidentKey)
                .SelectMany(x => x.Tickets).Concat(incident.Tickets)
                .Where(x => x.RawCitationNumber.HasValue).Select(x => x.RawCitationNumber.Value));

            for (var i = 0; i < incident.Tickets.Count; i++)
            {
                var ticket = incident.Tickets[i];
                // A ticket that already has a number keeps it; only its text is formatted again
                // below.
                if (!ticket.RawCitationNumber.HasValue)
                {
                    var ticketType = GetTicketTypeParameterId(ticket);
                    // Each book's number collection holds sequences of numbers, which are
                    // flattened here. Only books of the ticket's type count.
                    var numbers = officer.TicketBooks.Where(x => x.TicketTypeParameterId == ticketType)
                        .SelectMany(x => x.TicketNumbersCollection.SelectMany(r => r));
                    int number;
                    // Takes the lowest free number. For example, with books of this type holding
                    // 100 to 104 and used numbers {100, 101, 103}, the ticket gets 102.
                    if (!numbers.Where(x => !used.Contains(x)).OrderBy(x => x).TryGetFirst(out number))
                    {
                        // Tickets numbered earlier in this call keep their new numbers when this
                        // throws.
                        throw new InvalidOperationException("You have no remaining tickets. From web app, check out more tickets and re-sync your device before proceeding.");
                    }
                    // Marks the number as used, so a later ticket of the same incident gets the
                    // next free one (104 in the example above).
                    used.Add(number);
                    // Stores the resolved type on the ticket, so later calls use it directly.
                    ticket.TicketTypeParameterId = ticketType;
                    ticket.RawCitationNumber = number;
                }
                // Every ticket's text is formatted, passing its position in the incident.
                ticket.CitationNumber = FormatCitationNumber(ticket, i);
            }
        }

        public void CitationNumbersUnassign([NotNull] Incident incident)
        {
            if (incident == null) throw new ArgumentNullException("incident");
            foreach (var ticket in incident.Tickets)
            {
                ticket.RawCitationNumber = null;
                ticket.CitationNumber = null;
            }
        }

        /// <summary>
        /// The ticket's own type, else the type of the officer's first ticket book.
        /// </summary>
        public int GetTicketTypeParameterId(Data.DataFramework.Ticket ticket)
        {
            // Falls back to 0 when there is no officer or the officer has no ticket books.
            return ticket.TicketTypeParameterId
                   ?? (CurrentOfficer != null ? CurrentOfficer.TicketBooks.Select(x => x.TicketTypeParameterId).FirstOrDefault() : 0);
        }

        #endregion

        #region Reading and writing

        public IAsyncResult BeginRead([NotNull] ISummaryItem value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            // The summary's primary key is cast to the incident key string; Read runs inside the
            // asynchronous operation.
            return AsyncResult.Begin(callback, state, new Func<IModuleDataObject>(() => Read((string)value.PrimaryKeyValue)));
        }

        public IModuleDataObject EndRead(IAsyncResult ar, out Exception error)
        {
            return AsyncResult.End<IModuleDataObject>(ar, out error);
        }

        /// <summary>
        /// Numbers the tickets and stores the incident on the device, one write at a time: a
        /// violation's save and Complete's save of the same incident must not index it twice.
        /// </summary>
        public IAsyncResult BeginWrite([NotNull] IModuleDataObject value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            return AsyncResult.Begin(callback, state, new Func<IModuleDataObject>(() =>
            {
                lock (_WriteSync)
                {
                    var incident = (Incident)value;
                    CitationNumbersAssign(incident);
                    LocalDataAccess.Save(new[] { incident });
                    // The saved incident becomes PreviousIncident, whose values seed the next
                    // ticket.
                    _PreviousIncident = incident;
                    // Runs inside the lock, so the summaries reflect this write before the next
                    // write starts.
                    RefreshSummaries();
                    return incident;
                }
            }));
        }

        public IModuleDataObject EndWrite(IAsyncResult ar, out Exception error)
        {
            return AsyncResult.End<IModuleDataObject>(ar, out error);
        }

        public IAsyncResult BeginRemove([NotNull] IModuleDataObject value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            return AsyncResult.Begin(callback, state, new Func<IModuleDataObject>(() =>
            {
                var incident = (Incident)value;
                // Delete is given a new Incident that carries only the key, the same key-only
                // template that Read uses.
                LocalDataAccess.Delete(new[] { new Incident { IncidentKey = incident.IncidentKey } });
                RefreshSummaries();
                return incident;
            }));
        }

        public IModuleDataObject EndRemove(IAsyncResult ar, out Exception error)
        {
            return AsyncResult.End<IModuleDataObject>(ar, out error);
        }

        /// <summary>
        /// Stores a copy of the incident under a new key with new citation numbers.
        /// </summary>
        public IAsyncResult BeginCreateClones([NotNull] IModuleDataObject value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            return AsyncResult.Begin(callback, state, new Action(() =>
            {
                var clone = ((Incident)value).Clone();
                // A new 32-digit hex key makes the clone a separate incident in the store.
                clone.IncidentKey = Guid.NewGuid().ToString("N");
                // The clone's copied numbers are cleared first. Because the original keeps its
                // numbers in the store, the clone then receives the next free ones.
                CitationNumbersUnassign(clone);
                CitationNumbersAssign(clone);
                LocalDataAccess.Save(new[] { clone });
                RefreshSummaries();
            }));
        }

        public void EndCreateClones([NotNull] IAsyncResult ar, out Exception error)
        {
            AsyncResult.End(ar, out error);
        }

        public bool Contains([NotNull] IModuleDataObject value)
        {
            var incident = value as Incident;
            // Checks the current summaries, not the store; a value that is not an Incident is
            // never contained.
            return incident != null && _Summaries.Any(x => Equals(x.PrimaryKeyValue, incident.IncidentKey));
        }

        /// <summary>
        /// Reads the tickets of the stored incidents into Summaries.
        /// </summary>
        public void RefreshSummaries()
        {
            // Adds the reading flag to any flags already set; the finally block removes only that
            // flag again.
            SetModuleManagerState(_ModuleManagerState | ModuleManagerStates.ReadingSummaryItems);
            try
            {
                // One summary per ticket, and at least one per incident. For example, 3 tickets
                // give rows 0, 1 and 2, while an incident with no tickets still gets one row, with
                // index 0.
                var items = LocalDataAccess.Select<Incident>()
                    .SelectMany(x => Enumerable.Range(0, Math.Max(1, x.Tickets.Count)).Select(i => (ISummaryItem)new TicketSummaryItem(this, x, i)))
                    .ToList();
                Action fill = () =>
                {
                    _Summaries.Clear();
                    foreach (var item in items)
                    {
                        _Summaries.Add(item);
                    }
                };
                // Posted, not sent: the UI thread may be the one waiting for this refresh (login's Ensure).
                if (UiThread.InvokeRequired)
                    UiThread.SynchronizationContext.Post(_ => fill(), null);
                else
                    fill();
            }
            finally
            {
                SetModuleManagerState(_ModuleManagerState & ~ModuleManagerStates.ReadingSummaryItems);
            }
        }

        private static string UiSettingName
        {
            // Invariant culture keeps the setting name the same on every locale.
            get { return string.Format(CultureInfo.InvariantCulture, UI_SETTING_NAME_FORMAT, AppConfig.CurrentPlatform, NAME); }
        }

        public bool TryGetUiSetting(out Setting result)
        {
            // Looks the setting up by name; result is null when the store has none.
            result = LocalDataAccess.Select(new[] { new Setting { Name = UiSettingName } }).FirstOrDefault();
            return result != null;
        }

        private Incident Read(string incidentKey)
        {
            // Single throws unless exactly one incident has the key.
            return LocalDataAccess.Select(new[] { new Incident { IncidentKey = incidentKey } }).Single();
        }

        #endregion

        #region Modules

        /// <summary>
        /// A new ticket module; modules build controls, so they are made on the UI thread.
        /// </summary>
        public IAsyncResult BeginCreateModule(AsyncCallback callback, object state)
        {
            // Invoke makes the worker wait until the UI thread has created the module and started
            // it as new.
            return AsyncResult.Begin(callback, state, new Func<IModule>(() => UiThread.Invoke(() =>
            {
                var module = CreateModule();
                module.New();
                return module;
            })));
        }

        public IAsyncResult BeginCreateModule([NotNull] ISummaryItem value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            return AsyncResult.Begin(callback, state, new Func<IModule>(() =>
            {
                // The incident is read on the worker thread; only creating and loading the module
                // goes to the UI thread.
                var incident = Read((string)value.PrimaryKeyValue);
                return UiThread.Invoke(() =>
                {
                    var module = CreateModule();
                    module.Load(incident);
                    return module;
                });
            }));
        }

        public IModule EndCreateModule(IAsyncResult ar, out Exception error)
        {
            return AsyncResult.End<IModule>(ar, out error);
        }

        /// <summary>
        /// Asks which parts of the ticket to copy, then opens a new ticket holding them.
        /// </summary>
        public IAsyncResult BeginReissue([NotNull] IModuleDataObject selectedItem, AsyncCallback callback, object state)
        {
            if (selectedItem == null) throw new ArgumentNullException("selectedItem");
            // The descriptor lists only the parts this incident has; its action does nothing.
            var descriptor = new DelegateReissueDescriptor(CreateReissueItems((Incident)selectedItem).ToList(), x => { });
            return ReissueController.BeginReissue(selectedItem, descriptor, callback, state);
        }

        public IModule EndReissue([NotNull] IAsyncResult ar, out Exception error)
        {
            return ReissueController.EndReissue(ar, out error);
        }

        public bool TryProcessScan([NotNull] IEnumerable<IDecodedObject> decodedObjects)
        {
            // Materialized once, because the items are checked here and then captured by the
            // callback.
            var items = decodedObjects.ToArray();
            // An empty scan, or any object that is refused, returns false and opens no module.
            if (items.Length == 0 || !items.All(GetCanProcessDecodedObject))
            {
                return false;
            }
            // Returns true as soon as creation has started. The module is opened and handed the
            // scan later, on the UI thread, and a failure goes to ExceptionHandler instead.
            BeginCreateModule(ar =>
            {
                Exception error;
                var module = EndCreateModule(ar, out error);
                if (error == null)
                {
                    UiThread.Invoke(() =>
                    {
                        OpenModule(module);
                        module.TryProcessScan(items);
                    });
                }
                else
                {
                    ExceptionHandler.Handle(error);
                }
            }, null);
            return true;
        }

        private ReissueController ReissueController
        {
            // Created on first use. Dispose clears it, so a later reissue would create a new
            // controller.
            get { return _ReissueController ?? (_ReissueController = new ReissueController(this)); }
        }

        private void OnCreateNewCallback(IAsyncResult ar)
        {
            Exception error;
            var module = EndCreateModule(ar, out error);
            if (error != null)
            {
                ExceptionHandler.Handle(error);
            }
            else
            {
                // Opening happens on the UI thread because it changes the session's selected
                // controller.
                UiThread.Invoke(() => OpenModule(module));
            }
        }

        private void OpenModule(IModule module)
        {
            // Needs an attached session.
            _Session.SelectedController = module;
        }

        #endregion

        #region Printing and syncing

        public IAsyncResult BeginPrint([NotNull] IModuleDataObject value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            return Printer.BeginPrint((Incident)value, callback, state);
        }

        public void EndPrint([NotNull] IAsyncResult ar, out Exception error)
        {
            // Disposes whatever EndPrint returns as soon as it is received.
            using (Printer.EndPrint(ar, out error))
            {
            }
        }

        /// <summary>
        /// Sends every stored incident to the server; an incident the server took is removed from
        /// the device. Then the module's settings, layouts and custom lookups and the offenders the
        /// Scofflaw tool looks up are read again. Each failure is returned, and the others still go.
        /// </summary>
        public IAsyncResult BeginSync([NotNull] IApplicationUserDeviceCredentials credentials, TextWriter writer, AsyncCallback callback, object state)
        {
            if (credentials == null) throw new ArgumentNullException("credentials");
            return AsyncResult.Begin(callback, state, new Func<IEnumerable<Exception>>(() =>
            {
                var errors = new List<Exception>();
                SetModuleManagerState(_ModuleManagerState | ModuleManagerStates.Syncing);
                try
                {
                    // The list is copied first, because incidents are deleted from the store while
                    // it is being walked.
                    foreach (var incident in LocalDataAccess.Select<Incident>().ToList())
                    {
                        try
                        {
                            DataAccess.Sync(credentials, incident);
                            // Deleted only after Sync returns, so an incident whose sync failed
                            // stays on the device for the next sync.
                            LocalDataAccess.Delete(new[] { new Incident { IncidentKey = incident.IncidentKey } });
                            // The writer is optional; each synced incident is logged with its
                            // citation numbers.
                            if (writer != null) writer.WriteLine("Ticket {0} synced", string.Join(", ", incident.Tickets.Select(x => x.CitationNumber)));
                        }
                        catch (Exception ex)
                        {
                            // A failure is recorded and the loop moves on to the next incident.
                            errors.Add(ex);
                        }
                    }
                    // Rebuilds the summaries once, after all incidents have been handled.
                    RefreshSummaries();
                    Exception error;
                    var updater = new ApplicationUpdater();
                    // The template and scofflaw updates run even after incident failures; each
                    // failure is added to the list.
                    if (!updater.TryUpdateTemplates(credentials, GetRequiredTemplates(), out error))
                        errors.Add(error);
                    if (!updater.TryUpdateScofflaws(credentials, new[] { typeof(Scofflaw.ScofflawDefendant) }, out error))
                        errors.Add(error);
                }
                finally
                {
                    // Only the Syncing flag is cleared, even when an exception escapes.
                    SetModuleManagerState(_ModuleManagerState & ~ModuleManagerStates.Syncing);
                }
                return errors;
            }));
        }

        public IEnumerable<Exception> EndSync([NotNull] IAsyncResult ar)
        {
            Exception error;
            var result = AsyncResult.End<IEnumerable<Exception>>(ar, out error);
            // A failure of the operation itself is returned as the only error; otherwise the
            // collected list is returned, which may be empty.
            return error != null ? new[] { error } : result;
        }

        #endregion

        #region Session

        public void UpdateCurrentUser(IOfficer officer)
        {
            // Passing null makes CurrentOfficer fall back to the session's user.
            _CurrentOfficer = officer;
        }

        public IAsyncResult BeginEnsure([NotNull] IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            return AsyncResult.Begin(callback, state, new Action(() =>
            {
                // Templates are updated first, then the summaries are read from the store.
                UpdateUiSetting(credentials);
                RefreshSummaries();
            }));
        }

        /// <summary>
        /// Keeps the server's copy of the module's UI setting (its pages), print layouts and custom
        /// lookups in the local store; offline, the stored copies stay.
        /// </summary>
        private void UpdateUiSetting(IApplicationCredentials credentials)
        {
            Exception error;
            // A failed update is reported at low importance and does not stop Ensure.
            if (!new ApplicationUpdater().TryUpdateTemplates(credentials, GetRequiredTemplates(), out error))
                ExceptionHandler.Handle(error, ErrorImportance.Low);
        }

        private IEnumerable<IDataFramework> GetRequiredTemplates()
        {
            // The templates are, in order: the UI setting, the print settings, then one custom
            // lookup per required type.
            yield return new Setting { Name = UiSettingName };
            yield return TicketPrintJobProvider.SettingsTemplate;
            foreach (var type in RequiredCustomLookupTypes)
                yield return new CustomLookup { Type = type };
        }

        public void EndEnsure(IAsyncResult ar, out Exception error)
        {
            AsyncResult.End(ar, out error);
        }

        public IAsyncResult BeginTryUpdate(IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            // Completes with true without doing any work.
            return AsyncResult.Begin(callback, state, new Func<bool>(() => true));
        }

        public bool EndTryUpdate(IAsyncResult ar, out Exception error)
        {
            return AsyncResult.End<bool>(ar, out error);
        }

        public bool IsAuthorizedToUpdate([NotNull] IApplicationCredentials credentials)
        {
            return true;
        }

        void System.ServiceModel.IExtension<IModulesSession>.Attach(IModulesSession owner)
        {
            // Until Attach runs, CurrentOfficer relies on UpdateCurrentUser alone, and OpenModule
            // has no session to select in.
            _Session = owner;
        }

        void System.ServiceModel.IExtension<IModulesSession>.Detach(IModulesSession owner)
        {
            _Session = null;
        }

        private void SetModuleManagerState(ModuleManagerStates value)
        {
            var oldValue = _ModuleManagerState;
            // The event is raised only on a real change, carrying the new value and the old one.
            if (oldValue != value)
            {
                _ModuleManagerState = value;
                var eh = ModuleStateChanged;
                if (eh != null) eh(this, new ValueChangedFromEventArgs<ModuleManagerStates>(value, oldValue));
            }
        }

        #endregion

        #region Item decoration

        /// <summary>
        /// Shows a summary as a list row: citation number, then defendant and violation.
        /// </summary>
        public void DecorateItem([NotNull] ISummaryItem value, [NotNull] ListViewItem item)
        {
            // The row shows the citation number, then the defendant and the ordinance as sub-items
            // added in that order.
            item.Text = value.CitationNumber;
            item.SubItems.Add(value.DefendantName);
            item.SubItems.Add(value.OrdinanceName);
        }

        /// <summary>
        /// Casts and forwards to the typed DecorateItem; arguments of other types throw
        /// InvalidCastException.
        /// </summary>
        void Utilities.Decorators.IItemDecorator<ListViewItem>.DecorateItem(object value, ListViewItem item)
        {
            DecorateItem((ISummaryItem)value, item);
        }

        void Utilities.Decorators.IItemDecorator.DecorateItem(object value, object item)
        {
            DecorateItem((ISummaryItem)value, (ListViewItem)item);
        }

        #endregion

        IModuleDataObject IModuleManager.PreviousDataObject
        {
            // The incident written last through BeginWrite, or null before any write.
            get { return _PreviousIncident; }
        }

        public void Dispose()
        {
            _IsDisposed = true;
            // The reissue controller is the only owned object released here; the field is cleared
            // after disposing it.
            if (_ReissueController != null)
            {
                _ReissueController.Dispose();
                _ReissueController = null;
            }
        }
    }
}
