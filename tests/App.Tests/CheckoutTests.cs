using System;
using System.Linq;
using Xunit;

namespace App.Tests
{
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
            var checkedOut = session.EndCheckoutTicketBooks(session.BeginCheckoutTicketBooks(null, null), out error);
            Assert.Null(error);
            Assert.True(checkedOut);
            Assert.Contains(session.CurrentUser.TicketBooks, x => x.TicketNumbersRemaining > 0);
        }
    }
}
