using System;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Xunit;

namespace App.Tests
{
    /// <summary>The session's Logout (its Close) returns the app to a new login.</summary>
    [Collection("session")]
    public class SessionTests
    {
        [Fact]
        public void LogoutReturnsToTheLogin()
        {
            using (var app = new digiTICKETApp())
            {
                var login = (IAuthenticator)((ISelectableController)app).SelectedController;
                Exception error;
                login.EndAuthenticate(login.BeginAuthenticate("officer", "password", null, null), out error);
                Assert.Null(error);
                var session = (IModulesSession)((ISelectableController)app).SelectedController;

                Assert.True(session.CanClose);
                session.Close();
                Assert.IsAssignableFrom<IAuthenticator>(((ISelectableController)app).SelectedController);
                Assert.NotSame(login, ((ISelectableController)app).SelectedController);
            }
        }
    }
}
