/*
 * Checks offline sign-in. The network monitor is pointed at an address where no server answers,
 * and a fresh app's login is tried first with a wrong password and then with the right one. The
 * test itself stands in as display handler to capture the message the app would show in a dialog.
 * The finally block restores the monitor's original server address and clears the handler, so
 * other tests sharing the session fixture reach the server again.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Net;
using Xunit;

namespace App.Tests
{
    /// <summary>With the server out of reach, the login checks the officer stored at the fixture's online sign-in: a wrong password is refused, the right one (the user ID in capitals, as the login view keeps it) opens the session, after its disconnected warning.</summary>
    [Collection("session")]
    public class LoginTests : IMessageDisplayHandler
    {
        /// <summary>
        /// Last message passed to Display; after the successful sign-in it must hold the
        /// disconnected-state warning.
        /// </summary>
        private string _Shown;

        public LoginTests(SessionFixture fixture)
        {
        }

        public DialogResult Display(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            _Shown = message;
            // Answering OK lets the caller of the warning carry on as if the officer had confirmed
            // it.
            return DialogResult.OK;
        }

        [Fact]
        public void OfflineSignInChecksTheStoredOfficer()
        {
            var monitor = (DefaultNetworkMonitor)NetworkMonitor.Default;
            var server = monitor.CustomerServerUri;
            MessageHandler.DisplayHandler = this;
            monitor.CustomerServerUri = new Uri("http://127.0.0.1:1/");
            // Refreshed after the address change; the IsConnected call that follows is asserted
            // false.
            monitor.Refresh();
            try
            {
                Assert.False(monitor.IsConnected());
                using (var app = new digiTICKETApp())
                {
                    var login = (IAuthenticator)((ISelectableController)app).SelectedController;
                    Exception error;
                    login.EndAuthenticate(login.BeginAuthenticate("officer", "wrong", null, null), out error);
                    Assert.StartsWith("Invalid User ID or Password", error.Message);
                    login.EndAuthenticate(login.BeginAuthenticate("OFFICER", "password", null, null), out error);
                    Assert.Null(error);
                    Assert.IsAssignableFrom<IModulesSession>(((ISelectableController)app).SelectedController);
                    Assert.StartsWith("You are logging into the application in a disconnected state", _Shown);
                }
            }
            finally
            {
                MessageHandler.DisplayHandler = null;
                monitor.CustomerServerUri = server;
                monitor.Refresh();
                // After the original address is restored and refreshed, IsConnected is called once
                // more, so the monitor is queried against the real server before the next test.
                monitor.IsConnected();
            }
        }
    }
}
