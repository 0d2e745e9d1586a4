/*
 * Runs data access calls against the local server: login, a select with template parts, save, sync
 * under device credentials, and a save of a lookup type that is refused.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace Data.Tests
{
    [Collection("server")]
    public class ServerTests
    {
        /// <summary>
        /// Login is called with anonymous application credentials; the user comes from its reply.
        /// </summary>
        private static readonly IApplicationCredentials Anonymous = ApplicationCredentialsProvider.Anonymous;

        [Fact]
        public void LogsInAndRefusesAWrongPassword()
        {
            var user = DataAccess.Utilities.Authentication.Login(Anonymous, "officer", "password");
            Assert.Equal(1, user.UserId);

            Assert.ThrowsAny<Exception>(() => DataAccess.Utilities.Authentication.Login(Anonymous, "officer", "wrong"));
        }

        [Fact]
        public void SelectsSavesAndSyncs()
        {
            var credentials = new ApplicationCredentialsProvider().GetItem(1, null);
            // The template asks for the officer's ticket books, so the selected officer comes back
            // with them filled in.
            var template = Officer.GetTemplate(TemplateParts.OfficerTicketBooks);
            template.BadgeNumber = "1234";
            var officer = DataAccess.Select(credentials, new[] { template }).Single();
            Assert.Equal("1000-1099", officer.TicketBooks.Single().TicketNumbers);

            // Save returns the stored ticket, carrying the ID the server assigned.
            var saved = (Ticket)DataAccess.Save(credentials, new Ticket { CitationNumber = "T-100", Fine = 75m }).Result;
            Assert.True(saved.TicketId > 0);
            Assert.Equal("T-100", DataAccess.Select(credentials, new[] { new Ticket { TicketId = saved.TicketId } }).Single().CitationNumber);

            var device = DataAccess.Select(credentials, new[] { new Device { Name = "FIELD-01" } }).Single();
            // Sync needs user-and-device credentials, built here from user 1 and the device record
            // just read.
            var userDevice = (IApplicationUserDeviceCredentials)new ApplicationCredentialsProvider().GetItem(1, device);
            var synced = (Ticket)DataAccess.Sync(userDevice, new Ticket { CitationNumber = "T-101" }).Result;
            Assert.Equal("T-101", synced.CitationNumber);
        }

        [Fact]
        public void ServerLookupsCannotBeSavedFromTheClient()
        {
            var credentials = new ApplicationCredentialsProvider().GetItem(1, null);
            // Save throws InvalidOperationException for a Parameter, a lookup the server owns.
            Assert.Throws<InvalidOperationException>(() => DataAccess.Save(credentials, new Parameter { ParameterId = 99 }));
        }
    }
}
