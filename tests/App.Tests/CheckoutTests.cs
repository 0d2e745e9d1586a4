using System;
using System.Linq;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Scofflaw;
using Vellalor.digiTICKET.Utilities;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Tests in the "session" collection share one SessionFixture and run one at a time.
    /// </summary>
    [Collection("session")]
    public class CheckoutTests
    {
        private readonly SessionFixture _Fixture;

        public CheckoutTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void CheckoutGivesTheOfficerTicketBooksOnThisDevice()
        {
            var session = _Fixture.Session;
            Exception error;
            // The End call waits for the Begin call to finish. It reports a failure through error
            // instead of throwing.
            var checkedOut = session.EndCheckoutTicketBooks(session.BeginCheckoutTicketBooks(null, null), out error);
            Assert.Null(error);
            Assert.True(checkedOut);
            Assert.Contains(session.CurrentUser.TicketBooks, x => x.TicketNumbersRemaining > 0);
        }

        /// <summary>Sync also brings the server's lookups and offenders to the device and asks the server's time (the clock stand-in refuses to set it).</summary>
        [Fact]
        public void SyncRefreshesTheLookupsAndTheClock()
        {
            // Both tables are emptied first, so the asserts see only what the sync brought.
            LocalDataAccess.Delete<Court>();
            LocalDataAccess.Delete<ScofflawDefendant>();
            var session = _Fixture.Session;
            Exception error;
            session.EndSync(session.BeginSync(null, null), out error);
            Assert.Null(error);
            Assert.Single(LocalDataAccess.Select(new Court { Name = "Municipal Court" }.AsEnumerable()));
            Assert.Equal("DOE", LocalDataAccess.Select<ScofflawDefendant>().Single().LastName);
        }
    }
}
