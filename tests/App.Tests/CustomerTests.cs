using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Bluetooth.Stacks;
using System.Threading;
using Stubs.BluetoothLoopback;
using Stubs.Rw420Printer;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The app started for each customer it holds: only the config's Customer setting (and its
    /// server key) changed, in an application domain of its own, as its own start would read it.
    /// </summary>
    [Collection("session")]
    public class CustomerTests
    {
        [Theory]
        [InlineData("BelraVio", true)]
        [InlineData("CaldaNor", true)]
        [InlineData("DorveTra", true)]
        [InlineData("PritaNix", true)]
        [InlineData("SelsaVex", true)]
        [InlineData("TorriRen", true)]
        [InlineData("ZaldaNia", false)] // its violations page offers no Print (ShowPrintButton)
        public void CustomerWritesPrintsAndSyncsATicketInItsOwnModule(string customer, bool prints)
        {
            var config = Path.Combine(Path.GetTempPath(), "App.Tests." + customer + ".config");
            // Each replacement matches only the whole quoted value. For CaldaNor,
            // "BelraVio_AppTest" becomes "CaldaNor_AppTestCaldaNor". For BelraVio, only the local
            // store's name changes.
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("\"BelraVio\"", "\"" + customer + "\"")
                .Replace("\"AppTest\"", "\"AppTest" + customer + "\"") // a local store of its own
                .Replace("\"BelraVio_AppTest\"", "\"" + customer + "_AppTest" + customer + "\""));
            // Not unloaded: Mono crashes unloading a domain that ran forms.
            var domain = AppDomain.CreateDomain(customer, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            ((CustomerRun)domain.CreateInstanceAndUnwrap(typeof(CustomerRun).Assembly.FullName, typeof(CustomerRun).FullName)).Run(customer, prints);
        }
    }

    /// <summary>The officer's ticket in the customer's app: New Ticket, a violation, Print, Complete, Edit Ticket, Sync.</summary>
    public class CustomerRun : MarshalByRefObject
    {
        public void Run(string customer, bool prints)
        {
            try { RunInDomain(customer, prints); }
            catch (Exception e) { throw new Exception(e.ToString()); } // xunit's own exceptions don't cross domains
        }

        private void RunInDomain(string customer, bool prints)
        {
            // Errors the app reports are marked handled; failures show up through the asserts
            // below instead.
            ExceptionHandler.ErrorOccurred += (s, e) => e.Handled = true;
            // An English culture, as the README starts the app: the lookups' texts are stored per language.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
            // The last name is entered in upper case, and the printed label is searched for it as
            // ZPL field data (^FD ... ^FS).
            var name = customer.ToUpperInvariant();
            new ApplicationUpdater().EnsureConfiguration(ApplicationCredentialsProvider.Anonymous);
            using (var printer = new Rw420PrinterHost())
            using (var app = new digiTICKETApp())
            {
                BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
                PairedPrinterProvider.Paired = PairedPrinterProvider.Rw420;
                var session = SessionFixture.SignIn(app);
                var manager = session.ModuleManagers.Single();
                // The single module manager must come from the customer's own assembly, which
                // shows its module was loaded.
                Assert.EndsWith(customer, manager.GetType().Assembly.GetName().Name);

                var module = Assert.IsAssignableFrom<TicketModule>(TicketTests.NewTicket(session));
                Assert.Equal(new[] { "Defendant", "Violations", "Comments" }, module.Pages.Select(x => x.PageDesc));
                IInputElement input;
                Assert.True(module.TryGetInputElement("txtLastName", out input));
                input.Value = name;

                // The Common Violations drop-down's pick, then Add.
                Assert.True(module.TryGetInputElement("ddlViolationMRU", out input));
                input.Value = "545.151";
                // ViolationsController is non-public and read by reflection, so renaming it breaks
                // this test.
                var violations = (IViolationsController)typeof(TicketModule).GetProperty("ViolationsController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(module);
                violations.AddSelectedViolation();
                Assert.Equal("545.151", module.DataObject.Tickets.Single().OrdinanceId);

                if (prints)
                {
                    ((IInputElementsController)module).InvokeFunction("PrintTickets");
                    // Printing ends asynchronously, so this polls for up to 50 × 100 ms = 5 s.
                    for (var i = 0; i < 50 && !printer.Received.Contains("^FD" + name + "^FS"); i++) Thread.Sleep(100);
                    Assert.Contains("^FD" + name + "^FS", printer.Received);
                }

                // Complete is offered in the toolbar of the last page.
                module.SelectedPage = module.Pages.Last();
                IEnumerable<IVisualToolItem> tools;
                Assert.True(module.TryGetOrCreateToolBarItems(ViewContext.Empty, out tools));
                // Depending on the customer, the button shows "Complete" as its text or as its
                // tooltip.
                tools.OfType<ButtonVisualToolItem>().First(x => x.Text == "Complete" || x.ToolTipText == "Complete").Command.Execute(null);
                var citation = module.DataObject.Tickets.Single().CitationNumber;
                // The listed summary must match both the citation and the defendant, so another
                // stored ticket can't pass.
                var listed = manager.Summaries.Single(x => x.CitationNumber == citation && x.DefendantName.Contains(name));

                // Edit Ticket opens the listed ticket (stored without a vehicle) again.
                Exception error;
                var edited = (TicketModule)manager.EndCreateModule(manager.BeginCreateModule(listed, null, null), out error);
                Assert.Null(error);
                Assert.Equal("545.151", edited.DataObject.Tickets.Single().OrdinanceId);

                var report = session.EndSync(session.BeginSync(null, null), out error);
                Assert.Null(error);
                Assert.Contains(citation, report);
                // Credentials item 1 selects from the server, so the ticket is there after the
                // sync.
                Assert.Single(DataAccess.Select(new ApplicationCredentialsProvider().GetItem(1, null), new[] { new Ticket { CitationNumber = citation } }));
            }
        }
    }
}
