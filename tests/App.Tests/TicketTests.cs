using System;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// A ticket written through the customer module manager: listed among the previous tickets,
    /// read back from its summary, and sent to the server by the session's sync.
    /// </summary>
    [Collection("session")]
    public class TicketTests
    {
        private readonly SessionFixture _Fixture;

        public TicketTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        private Incident Write(IModuleManager manager, string defendant)
        {
            Exception error;
            var incident = new Incident { IncidentKey = Guid.NewGuid().ToString("N"), Defendant = new Defendant { LastName = defendant } };
            incident.Tickets.Add(new Ticket());
            manager.EndWrite(manager.BeginWrite(incident, null, null), out error);
            Assert.Null(error);
            return incident;
        }

        [Fact]
        public void PreviousTicketsListTheWrittenTicketAndReadItBack()
        {
            var manager = _Fixture.Session.ModuleManagers.Single();
            var incident = Write(manager, "Listed");
            Assert.NotNull(incident.Tickets[0].CitationNumber);

            var item = manager.Summaries.Single(x => Equals(x.PrimaryKeyValue, incident.IncidentKey));
            Exception error;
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
            Assert.DoesNotContain(session.ModuleManagers.Single().Summaries, x => Equals(x.PrimaryKeyValue, incident.IncidentKey));

            var found = DataAccess.Select(new ApplicationCredentialsProvider().GetItem(1, null), new[] { new Ticket { CitationNumber = incident.Tickets[0].CitationNumber } });
            Assert.Single(found);
        }
    }
}
