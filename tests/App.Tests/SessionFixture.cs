using System;
using System.Diagnostics;
using System.IO;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The server stand-in on the port App.config names, the app's configuration read from it
    /// (ApplicationUpdater) and the officer signed in through the app's own authenticator, which
    /// opens the session the jobs run in. Errors the app would show in a box are only logged.
    /// </summary>
    public sealed class SessionFixture : IDisposable
    {
        private readonly Process _Server;
        internal readonly digiTICKETApp App;
        public readonly IModulesSession Session;

        public SessionFixture()
        {
            ExceptionHandler.ErrorOccurred += (s, e) => e.Handled = true;
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/digiTICKETServer/server.py")))
                dir = dir.Parent;
            _Server = Process.Start(new ProcessStartInfo("python3", "server.py --port 18124")
            {
                WorkingDirectory = Path.Combine(dir.FullName, "stubs/digiTICKETServer"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            _Server.StandardOutput.ReadLine();
            try
            {
                new ApplicationUpdater().EnsureConfiguration(ApplicationCredentialsProvider.Anonymous);
                App = new digiTICKETApp();
                Session = SignIn(App);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Signs the officer in through the app's own login; returns the session it opens.</summary>
        internal static IModulesSession SignIn(digiTICKETApp app)
        {
            var login = (IAuthenticator)((ISelectableController)app).SelectedController;
            Exception error;
            login.EndAuthenticate(login.BeginAuthenticate("officer", "password", null, null), out error);
            Assert.Null(error);
            Assert.False(BusyHandler.Default.IsBusy); // the sign-in's busy handle is given back
            return (IModulesSession)((ISelectableController)app).SelectedController;
        }

        public void Dispose()
        {
            if (App != null) App.Dispose();
            if (!_Server.HasExited) _Server.Kill();
            _Server.Dispose();
        }
    }

    [CollectionDefinition("session")]
    public class SessionCollection : ICollectionFixture<SessionFixture>
    {
    }
}
