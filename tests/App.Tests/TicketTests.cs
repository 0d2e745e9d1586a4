/*
 * Drives the ticket workflow against the shared session or a freshly signed-in app. It covers
 * writing incidents through the module manager, opening them with the New Ticket command, editing
 * and reissuing, printing over a loopback Bluetooth factory, scofflaw lookup, and syncing to the
 * server. Tests that need a module go through WithNewTicket, which stores PAGES as the platform's
 * ticket UI setting after sign-in. Tests that open dialogs run inside WithUiThread, which
 * publishes one message-pumping STA thread as UiThread's context while the test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Stubs.BluetoothLoopback;
using Stubs.Rw420Printer;
using System.Net.Bluetooth.Stacks;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Views;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.SummaryItems;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Tickets written, opened, printed and synced from the signed-in app's session, through the
    /// commands its summary list and the ticket module give the officer.
    /// </summary>
    [Collection("session")]
    public class TicketTests
    {
        /// <summary>
        /// Three pages, Defendant, Violations and Comments, in that order. Tests look inputs up by
        /// the names given here; module.Pages.First() is Defendant and Pages.Last() is Comments.
        /// </summary>
        private const string PAGES = "<Pages><Page><PageDesc>Defendant</PageDesc><InputElements>"
            + "<InputElement><Name>txtLastName</Name><ControlType>TextBox</ControlType><DataElement>/Incident/Defendant/LastName</DataElement></InputElement>"
            + "<InputElement><Name>txtFirstName</Name><ControlType>TextBox</ControlType><DataElement>/Incident/Defendant/FirstName</DataElement></InputElement><InputElement><Name>txtDOB</Name><ControlType>TextBox</ControlType><DataElement>/Incident/Defendant/DateOfBirth</DataElement></InputElement>"
            + "</InputElements></Page><Page><PageDesc>Violations</PageDesc><InputElements><InputElement><Name>ddlViolationMRU</Name><ControlType>DropDownList</ControlType><PossibleValues>%GetCommonViolations%</PossibleValues></InputElement><InputElement><Name>cpxViolations</Name><ControlType>Complex</ControlType></InputElement></InputElements></Page>"
            + "<Page><PageDesc>Comments</PageDesc><InputElements><InputElement><Name>txtComments</Name><ControlType>MultiLineTextBox</ControlType><DataElement>/Incident/Comments</DataElement></InputElement></InputElements></Page></Pages>";

        private readonly SessionFixture _Fixture;

        public TicketTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>
        /// The shared session is expected to hold exactly one module manager; Single throws
        /// otherwise.
        /// </summary>
        private IModuleManager Manager
        {
            get { return _Fixture.Session.ModuleManagers.Single(); }
        }

        /// <summary>
        /// Writes an incident with one ticket straight through the manager, with no module or view.
        /// A fresh GUID key (32 hex digits in format N) keeps the record distinct in the local
        /// store and lets tests find its summary by key.
        /// </summary>
        private Incident Write(IModuleManager manager, string defendant, string ordinanceId = null)
        {
            Exception error;
            var incident = new Incident { IncidentKey = Guid.NewGuid().ToString("N"), Defendant = new Defendant { LastName = defendant } };
            // The ticket is added without a citation number; callers read
            // Tickets[0].CitationNumber after EndWrite, so the write is expected to fill it in on
            // this same object.
            incident.Tickets.Add(new Ticket { OrdinanceId = ordinanceId });
            manager.EndWrite(manager.BeginWrite(incident, null, null), out error);
            Assert.Null(error);
            return incident;
        }

        /// <summary>
        /// The summary list's New Ticket command, run as its button runs it, in a session of its own
        /// (the session hands the summary list's controller over to the module it opens).
        /// </summary>
        internal static void WithNewTicket(string lastName, Action<Module<Incident>> test)
        {
            // A separate app is signed in and disposed at the end, so the module it opens does not
            // replace the shared session's summary list controller.
            using (var app = new digiTICKETApp())
            {
                var session = SessionFixture.SignIn(app);
                SavePages(); // after sign-in, which fetches the server's copy
                var module = Assert.IsAssignableFrom<Module<Incident>>(NewTicket(session));
                Assert.Same(session, module.Owner);
                IInputElement name;
                Assert.True(module.TryGetInputElement("txtLastName", out name));
                name.Value = lastName;
                // Leaves the module on its last page, Comments, where callers find the Complete
                // tool enabled.
                module.SelectedPage = module.Pages.Last();
                test(module);
            }
        }

        /// <summary>Runs the session's New Ticket command; returns the module it opens.</summary>
        internal static IController NewTicket(IModulesSession session)
        {
            var shown = session.SelectedController;
            session.ModuleManagers.Single().CreateNewCommand.Execute(null);
            // Polls every 50 ms, up to 100 times, until the selection has moved off the previous
            // controller to one that already has an owner. If that never happens, the old
            // controller is returned and the caller's assertions fail.
            for (var i = 0; i < 100 && (session.SelectedController == shown || session.SelectedController?.Owner == null); i++) Thread.Sleep(50);
            return session.SelectedController;
        }

        /// <summary>
        /// Context of the single background UI thread; it is created on first use and reused by
        /// every later WithUiThread call in the run.
        /// </summary>
        private static SynchronizationContext _Ui;

        /// <summary>Runs the test with a UI thread pumping messages, as the app's main thread does (one for all: Mono's forms take no second).</summary>
        private static void WithUiThread(Action test)
        {
            // Only the first call starts the thread; later calls go straight to publishing the
            // existing context.
            if (_Ui == null)
            {
                var ready = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    // _Ui is assigned inside the thread before ready is signaled, so the waiting
                    // caller reads it non-null.
                    SynchronizationContext.SetSynchronizationContext(_Ui = new WindowsFormsSynchronizationContext());
                    ready.Set();
                    // Application.Run with no form pumps messages for the rest of the process;
                    // IsBackground lets the test host exit without ending the loop.
                    Application.Run();
                }) { IsBackground = true };
                // Forms and their dialogs need a single-threaded apartment, which must be set
                // before Start.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            // UiThread.SynchronizationContext is set from the UI thread itself by Send; the
            // finally block clears it again once the test is done.
            _Ui.Send(_ => UiThread.SynchronizationContext = _Ui, null);
            try { test(); }
            finally { UiThread.SynchronizationContext = null; }
        }

        private static void SavePages()
        {
            // The setting is named with the current platform followed by _Ticket_UI; an existing
            // row is overwritten instead of a second one being added.
            var name = AppConfig.CurrentPlatform + "_Ticket_UI";
            var setting = LocalDataAccess.Select(new[] { new Setting { Name = name } }).FirstOrDefault() ?? new Setting { Name = name };
            setting.Value = PAGES;
            LocalDataAccess.Save(new[] { setting });
        }

        private static void Save(IModule module)
        {
            Exception error;
            // Null callbacks and a blocking EndWrite make the asynchronous save synchronous; the
            // out error must be null.
            module.EndWrite(module.BeginWrite(null, null), out error);
            Assert.Null(error);
        }

        [Fact]
        public void NewTicketCommandOpensTheModuleWhoseSavedTicketSyncs()
        {
            string citation = null;
            WithNewTicket("NEWCMD", module =>
            {
                Save(module);
                // Captured inside the callback because the module's app is disposed when
                // WithNewTicket returns. The citation is then looked for in the sync report and on
                // the server.
                citation = module.DataObject.Tickets.Single().CitationNumber;
            });

            Exception error;
            var session = _Fixture.Session;
            // The sync runs through the shared session; the ticket saved by the separate app must
            // appear in its report.
            var report = session.EndSync(session.BeginSync(null, null), out error);
            Assert.Null(error);
            Assert.Contains(citation, report);
            var found = DataAccess.Select(new ApplicationCredentialsProvider().GetItem(1, null), new[] { new Ticket { CitationNumber = citation } });
            Assert.Single(found);
        }

        [Fact]
        public void PreviousTicketEditsAndReissuesFromTheSummaryList()
        {
            SavePages();
            // The ordinance id passed here is checked after the edit to confirm that the ticket's
            // violation survives a save through the module.
            var incident = Write(Manager, "EDITED", "545.151");
            var item = Manager.Summaries.Single(x => Equals(x.PrimaryKeyValue, incident.IncidentKey));
            // Both the edit and the reissue run with the UI thread available, since the reissue
            // dialog is a form that has to be shown and found on it.
            WithUiThread(() =>
            {
                Exception error;
                // Edit Ticket: the summary's incident opened in a module, changed and saved again.
                var module = (Module<Incident>)Manager.EndCreateModule(Manager.BeginCreateModule(item, null, null), out error);
                Assert.Null(error);
                IInputElement name;
                Assert.True(module.TryGetInputElement("txtLastName", out name));
                Assert.Equal("EDITED", name.Value);
                name.Value = "CHANGED";
                Save(module);
                // The citation number assigned at Write must be kept when the edited module is
                // saved again.
                Assert.Equal(incident.Tickets[0].CitationNumber, module.DataObject.Tickets.Single().CitationNumber);
                Assert.Equal("545.151", module.DataObject.Tickets.Single().OrdinanceId); // its violation came back and stays

                // Reissue: the dialog offers the parts of the read ticket; the officer ticks them all and presses OK.
                var read = item.EndRead(item.BeginRead(null, null), out error);
                Assert.Null(error);
                Assert.Equal("CHANGED", ((Incident)read).Defendant.LastName);
                // BeginReissue returns while the dialog is pending; EndReissue below collects the
                // result after OK is pressed on the UI thread.
                var ar = Manager.BeginReissue(read, null, null);
                ReissueView view = null;
                // Checks the open forms on the UI thread every 50 ms, up to 200 times (about ten
                // seconds), for the reissue dialog.
                for (var i = 0; i < 200 && view == null; i++, Thread.Sleep(50))
                    view = (ReissueView)UiThread.Invoke(() => Application.OpenForms.OfType<ReissueView>().FirstOrDefault());
                Assert.NotNull(view);
                UiThread.Invoke(() =>
                {
                    var list = view.Controls.OfType<CheckedListBox>().Single();
                    // Every offered part is ticked before OK; the copy is then expected to carry
                    // the changed defendant name.
                    for (var i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, true);
                    view.OkCommand.Execute(null);
                });
                var reissued = Manager.EndReissue(ar, out error);
                Assert.Null(error);
                var copy = (Incident)reissued.DataObject;
                Assert.Equal("CHANGED", copy.Defendant.LastName);
                // A reissue yields a new incident: the defendant carries over, but the key must
                // differ from the original's.
                Assert.NotEqual(incident.IncidentKey, copy.IncidentKey);
            });
        }

        [Fact]
        public void PrintCommandPrintsTheTicketToTheRw420()
        {
            using (var printer = new Rw420PrinterHost())
            {
                // Bluetooth connections go to the printer host's port through the loopback
                // factory, and the RW420 is made the paired printer before the module prints.
                BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
                PairedPrinterProvider.Paired = PairedPrinterProvider.Rw420;
                // The violations page's Print button runs the module's PrintTickets, with the layout sign-in fetched.
                WithNewTicket("PRINTED", module => ((IInputElementsController)module).InvokeFunction("PrintTickets"));

                // Printing is asynchronous; this waits up to about five seconds (50 tries, 100 ms
                // apart) for the expected text to reach the printer.
                for (var i = 0; i < 50 && !printer.Received.Contains("^FDPRINTED^FS"); i++) Thread.Sleep(100);
                Assert.Contains("^FDPRINTED^FS", printer.Received);
            }
        }

        [Fact]
        public void ScofflawToolShowsTheStoredOffenderTheDefendantMatches()
        {
            var offender = new ScofflawDefendant();
            // The offender is filled through its IXmlConvertible reader from a single element;
            // MoveToContent first places the reader on that root element.
            using (var reader = XmlReader.Create(new StringReader("<r><Id>1</Id><c0>JOHN</c0><c1>DOE</c1><c2>1980-01-02</c2></r>")))
            {
                reader.MoveToContent();
                ((IXmlConvertible)offender).ReadXml(reader);
            }
            // All stored scofflaw records are cleared first, so this offender is the only possible
            // match and Single on the grid rows holds.
            LocalDataAccess.Delete<ScofflawDefendant>();
            LocalDataAccess.Save(new[] { offender });
            WithNewTicket("DOE", module =>
            {
                IInputElement input;
                Assert.True(module.TryGetInputElement("txtFirstName", out input));
                input.Value = "JOHN";
                Assert.True(module.TryGetInputElement("txtDOB", out input));
                input.Value = "01/02/1980";
                IEnumerable<IVisualToolItem> tools;
                Assert.True(module.TryGetOrCreateToolBarItems(ViewContext.Empty, out tools));
                // Matched on Text or ToolTipText, whichever of the two the tool carries as
                // Scofflaw.
                var tool = tools.OfType<ButtonVisualToolItem>().Single(x => x.Text == "Scofflaw" || x.ToolTipText == "Scofflaw");
                WithUiThread(() =>
                {
                    // The officer clicks the Scofflaw tool; its matches open in a dialog.
                    UiThread.SynchronizationContext.Post(_ => tool.Command.Execute(null), null);
                    ScofflawLookupSummaryView view = null;
                    for (var i = 0; i < 200 && view == null; i++, Thread.Sleep(50))
                        view = (ScofflawLookupSummaryView)UiThread.Invoke(() => Application.OpenForms.OfType<ScofflawLookupSummaryView>().FirstOrDefault());
                    Assert.NotNull(view);
                    // Grid rows are read on the UI thread; exactly one row is expected, the
                    // offender saved above.
                    var row = UiThread.Invoke(() => view.ItemsSource.Cast<ScofflawGridRow>().Single());
                    Assert.Equal("DOE", ((ScofflawDefendant)row.Result.Value).LastName);
                    // The dialog is closed on the UI thread that owns the form.
                    UiThread.Invoke(() => view.Close());
                });
            });
        }

        [Fact]
        public void PreviousTicketsListTheWrittenTicketAndReadItBack()
        {
            var manager = Manager;
            var incident = Write(manager, "Listed");
            // Write is expected to have assigned a citation number to the ticket object it was
            // given.
            Assert.NotNull(incident.Tickets[0].CitationNumber);

            var item = manager.Summaries.Single(x => Equals(x.PrimaryKeyValue, incident.IncidentKey));
            Exception error;
            // Reads the full incident behind the summary entry so its citation and defendant can
            // be compared with what was written.
            var read = (Incident)manager.EndRead(manager.BeginRead(item, null, null), out error);
            Assert.Null(error);
            Assert.Equal(incident.Tickets[0].CitationNumber, read.Tickets[0].CitationNumber);
            Assert.Equal("Listed", read.Defendant.LastName);
        }

        [Fact]
        public void SyncSendsTheWrittenTicketToTheServer()
        {
            var session = _Fixture.Session;
            var incident = Write(session.ModuleManagers.Single(), "Synced");
            Exception error;
            var report = session.EndSync(session.BeginSync(null, null), out error);
            Assert.Null(error);
            Assert.Contains(incident.Tickets[0].CitationNumber, report);
            // Once synced, the incident must no longer be listed among the manager's summaries.
            Assert.DoesNotContain(session.ModuleManagers.Single().Summaries, x => Equals(x.PrimaryKeyValue, incident.IncidentKey));

            // Credentials item 1 with a null device are used to query the server directly for the
            // synced citation.
            var found = DataAccess.Select(new ApplicationCredentialsProvider().GetItem(1, null), new[] { new Ticket { CitationNumber = incident.Tickets[0].CitationNumber } });
            Assert.Single(found);
        }
    }
}
