/*
 * Checks sign-in and the shape of the shared session. The officer is signed in with ticket numbers
 * left, bad sign-ins are refused, and the session holds one customer-specific ticket manager with
 * the summary list selected.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Customer.ModuleManager;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class SessionTests
    {
        private readonly SessionFixture _Fixture;

        public SessionTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void LoginSignsInAndRefusesAWrongPasswordAndAnOfficerWithoutTicketBooks()
        {
            Assert.Equal("officer", _Fixture.Session.CurrentUser.UserName);
            Assert.Contains(_Fixture.Session.CurrentUser.TicketBooks, x => x.TicketNumbersRemaining > 0);
            var app = new TestApp();
            // A fresh app keeps these failed sign-ins away from the shared session; any error
            // counts for a wrong password.
            Assert.NotNull(SessionFixture.SignIn(app, "officer", "wrong"));
            // An officer with no ticket book is refused with a validation error.
            Assert.IsType<ValidationException>(SessionFixture.SignIn(app, "nobook", "password"));
        }

        [Fact]
        public void SessionHoldsTheConfiguredCustomersManagerAndTheSummaryList()
        {
            var session = _Fixture.Session;
            Assert.IsType<BelraVioTicketModuleManager>(session.ModuleManagers.Single());
            Assert.Same(session.Extensions.OfType<ISummaryItems>().Single(), session.SelectedController);
        }
    }
}
