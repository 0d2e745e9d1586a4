using System;
using System.Windows.Forms;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.App.Views;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Security.Authenticator.Views;
using Xunit;

namespace App.Tests
{
    /// <summary>The app as Program.Main creates it opens its view on the login, which refuses a wrong password and opens the session with the right one.</summary>
    [Collection("session")]
    public class StartTests
    {
        [Fact]
        public void AppViewOpensOnLoginThatRefusesAWrongPasswordAndAcceptsTheRightOne()
        {
            using (var app = new digiTICKETApp())
            {
                var login = (IAuthenticator)((ISelectableController)app).SelectedController;
                // the test's thread runs no message loop, so the view must not make it the app's UI thread
                WindowsFormsSynchronizationContext.AutoInstall = false;
                AppView view;
                Assert.True(app.TryGetOrCreateView(ViewContext.Empty, out view));
                Assert.IsType<LoginView>(view.SelectedView);
                Exception error;
                login.EndAuthenticate(login.BeginAuthenticate("officer", "wrong", null, null), out error);
                Assert.NotNull(error);
                Assert.Same(login, ((ISelectableController)app).SelectedController);
                login.EndAuthenticate(login.BeginAuthenticate("officer", "password", null, null), out error);
                Assert.Null(error);
                Assert.IsAssignableFrom<IModulesSession>(((ISelectableController)app).SelectedController);
                Assert.IsNotType<LoginView>(view.SelectedView);
                view.Dispose();
            }
        }
    }
}
