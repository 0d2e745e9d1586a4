/*
 * Runs the ticket module end to end on the shared session. A page layout is written into the local
 * UI setting and the manager builds a module from it. The tests then set input values, validate
 * them, and check that writing or closing the module stores the incident locally. PAGES and
 * UsePages are also used by the reissue tests.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class TicketTests
    {
        /// <summary>
        /// Three pages. The last name is required and must match ^[A-Z]{2,20}$, and the year input
        /// defaults to the %IncidentNumberYear% token. A violations page holds a drop-down and a
        /// complex input, and the comments page takes free text.
        /// </summary>
        internal const string PAGES = "<Pages><Page><PageDesc>Defendant</PageDesc><InputElements>"
            + "<InputElement><Name>txtLastName</Name><ControlType>TextBox</ControlType><DataElement>/Incident/Defendant/LastName</DataElement><IsRequired>true</IsRequired><Validation>^[A-Z]{2,20}$</Validation></InputElement>"
            + "<InputElement><Name>txtIncidentYear</Name><ControlType>TextBox</ControlType><DefaultValue>%IncidentNumberYear%</DefaultValue></InputElement>"
            + "</InputElements></Page><Page><PageDesc>Violations</PageDesc><InputElements><InputElement><Name>ddlViolationMRU</Name><ControlType>DropDownList</ControlType></InputElement><InputElement><Name>cpxViolations</Name><ControlType>Complex</ControlType></InputElement></InputElements></Page>"
            + "<Page><PageDesc>Comments</PageDesc><InputElements><InputElement><Name>txtComments</Name><ControlType>MultiLineTextBox</ControlType><DataElement>/Incident/Comments</DataElement></InputElement></InputElements></Page></Pages>";

        private readonly SessionFixture _Fixture;

        public TicketTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>The module's page setting, in place of the copy sign-in fetched from the server.</summary>
        internal static void UsePages(string pages)
        {
            // The setting name is the current platform followed by _Ticket_UI.
            var name = AppConfig.CurrentPlatform + "_Ticket_UI";
            // Updates the stored setting if one exists, otherwise adds it.
            var setting = LocalDataAccess.Select(new[] { new Setting { Name = name } }).FirstOrDefault() ?? new Setting { Name = name };
            setting.Value = pages;
            LocalDataAccess.Save(new[] { setting });
        }

        [Fact]
        public void NewTicketTakesItsPagesFromTheUiSettingValidatesEvaluatesAndSaves()
        {
            UsePages(PAGES);
            var manager = (TicketModuleManager)_Fixture.Session.ModuleManagers.Single();
            Exception error;
            var module = (Module<Incident>)manager.EndCreateModule(manager.BeginCreateModule(null, null), out error);
            Assert.Null(error);
            Assert.Equal(new[] { "Defendant", "Violations", "Comments" }, module.Pages.Select(x => x.PageDesc));
            IInputElement name, year;
            // Using & rather than && makes both lookups run, so year is assigned whatever name's
            // lookup returns.
            Assert.True(module.TryGetInputElement("txtLastName", out name) & module.TryGetInputElement("txtIncidentYear", out year));
            // The year token fills in as the current four-digit year.
            Assert.Equal(DateTime.Now.ToString("yyyy"), year.Value);
            name.Value = "doe1";
            // doe1 fails the pattern on both its lower-case letters and its digit.
            Assert.NotEmpty(name.Validate());
            name.Value = "DOE";
            // DOE is three upper-case letters, inside the 2 to 20 range.
            Assert.Empty(name.Validate());

            // Writing goes through the IModule Begin call and the module's End call.
            module.EndWrite(((IModule)module).BeginWrite(null, null), out error);
            Assert.Null(error);
            // Reading the incident back by its key shows the value reached local storage.
            Assert.Equal("DOE", LocalDataAccess.Select(new[] { new Incident { IncidentKey = module.DataObject.IncidentKey } }).Single().Defendant.LastName);
        }

        /// <summary>Closing a module (its Pause) writes its changed pages, then raises Closed.</summary>
        [Fact]
        public void CloseWritesChangedPagesThenRaisesClosed()
        {
            UsePages(PAGES);
            var manager = (TicketModuleManager)_Fixture.Session.ModuleManagers.Single();
            Exception error;
            var module = (Module<Incident>)manager.EndCreateModule(manager.BeginCreateModule(null, null), out error);
            IInputElement name;
            Assert.True(module.TryGetInputElement("txtLastName", out name));
            name.Value = "PAUSED";
            var closed = false;
            module.Closed += (s, e) => closed = true;
            // Close is expected to write first and raise Closed after, so both checks below hold
            // once it returns.
            module.Close();
            Assert.True(closed);
            // PAUSED was never written explicitly; it is stored only because closing wrote the
            // changed page.
            Assert.Equal("PAUSED", LocalDataAccess.Select(new[] { new Incident { IncidentKey = module.DataObject.IncidentKey } }).Single().Defendant.LastName);
        }
    }
}
