/*
 * Drives a full reissue through the shared session. The ticket pages gain a vehicle page, the
 * manager's private reissue controller is swapped for one that accepts every offered item, and
 * BeginReissue/EndReissue build a new module from a source incident. The assertions check that
 * defendant, vehicle and comments reach the new incident as new objects under a new key. They also
 * check that the source's ticket is not carried over and that the module's inputs show the copied
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class ReissueTests
    {
        /// <summary>The ticket's pages, with a vehicle page.</summary>
        internal static readonly string Pages = TicketTests.PAGES.Replace("</Pages>", "<Page><PageDesc>Vehicle</PageDesc><InputElements>"
            + "<InputElement><Name>txtVIN</Name><ControlType>TextBox</ControlType><DataElement>/Incident/Vehicle/Vin</DataElement></InputElement></InputElements></Page></Pages>");

        private readonly SessionFixture _Fixture;

        public ReissueTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>The reissue dialog answered as a user ticking every item it offers.</summary>
        private sealed class EveryItemReissueController : ReissueController
        {
            public EveryItemReissueController(IModuleManager moduleManager) : base(moduleManager) { }

            /// <summary>
            /// Replaces the selection step: instead of waiting on a user, the result is every item
            /// the descriptor offers.
            /// </summary>
            protected override IAsyncResult BeginGetSelectedItems(IReissueDescriptor reissueDescriptor, AsyncCallback callback, object state)
            {
                // ToList hands back a materialised list rather than a lazy query over the
                // descriptor.
                return AsyncResult.Begin(callback, state, new Func<IEnumerable<IReissueItem>>(() => reissueDescriptor.Items.ToList()));
            }
        }

        [Fact]
        public void ReissueCopiesTheOfferedPartsIntoANewTicket()
        {
            // Stores the page setting that the manager builds the new module from.
            TicketTests.UsePages(Pages);
            var manager = (TicketModuleManager)_Fixture.Session.ModuleManagers.Single();
            // Reflection sets the private field, so the reissue uses the controller above instead
            // of asking a user.
            typeof(TicketModuleManager).GetField("_ReissueController", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(manager, new EveryItemReissueController(manager));
            // Source incident with a key, one value each on defendant, vehicle and comments, and
            // one ticket numbered 7.
            var source = new Incident { IncidentKey = "R1", Comments = "WET ROAD", Defendant = new Defendant { LastName = "DOE" }, Vehicle = new Vehicle { Vin = "1G1ZT53826F109149" } };
            source.Tickets.Add(new Ticket { RawCitationNumber = 7, CitationNumber = "7" });

            Exception error;
            // EndReissue takes the Begin call's result and returns the new module, with any
            // failure reported through error.
            var module = manager.EndReissue(manager.BeginReissue(source, null, null), out error);

            Assert.Null(error);
            var copy = (Incident)module.DataObject;
            Assert.Equal(new[] { "DOE", "1G1ZT53826F109149", "WET ROAD" }, new[] { copy.Defendant.LastName, copy.Vehicle.Vin, copy.Comments });
            // The defendant is a new object, not the source's reference.
            Assert.NotSame(source.Defendant, copy.Defendant);
            Assert.NotEqual("R1", copy.IncidentKey);
            // The citation numbered 7 belongs to the source and must not be copied.
            Assert.DoesNotContain(copy.Tickets, x => x.RawCitationNumber == 7);
            IInputElement name;
            Assert.True(((Module<Incident>)module).TryGetInputElement("txtLastName", out name));
            // The last name input shows the copied value, so the module loaded its inputs from the
            // new incident.
            Assert.Equal("DOE", name.Value);
        }
    }
}
