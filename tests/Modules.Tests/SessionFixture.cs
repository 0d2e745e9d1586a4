/*
 * Provides one signed-in session for every test class in the session collection. The constructor
 * finds the server script by walking up from the test binaries, starts it with python3 and waits
 * for its first output line. It then fetches configuration anonymously and signs the officer in;
 * the session is whatever controller the app selects after sign-in. Message boxes are answered by
 * this fixture, and Dispose tears down the session and then the server process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace Modules.Tests
{
    /// <summary>
    /// The server stand-in on the port App.config names, its configuration read through the
    /// ApplicationUpdater, and the officer signed in through the app's Login, which opens the session.
    /// </summary>
    public sealed class SessionFixture : IDisposable, IMessageDisplayHandler
    {
        /// <summary>
        /// Server process, killed in Dispose if it is still running.
        /// </summary>
        private readonly Process _Server;
        public readonly TestApp App = new TestApp();
        public readonly ModulesSession Session;

        public SessionFixture()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false; // no message loop runs here: UiThread calls run in place
            ExceptionHandler.ErrorOccurred += (s, e) => e.Handled = true;
            // Routes message boxes to Display below instead of showing them.
            MessageHandler.DisplayHandler = this;
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder to the first ancestor that holds the server
            // script.
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/digiTICKETServer/server.py")))
                dir = dir.Parent;
            _Server = Process.Start(new ProcessStartInfo("python3", "server.py --port 18125")
            {
                WorkingDirectory = Path.Combine(dir.FullName, "stubs/digiTICKETServer"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Blocks until the server writes its first line, so the requests below wait until the
            // server has produced output.
            _Server.StandardOutput.ReadLine();
            try
            {
                // Configuration is fetched with anonymous credentials before any user signs in.
                new ApplicationUpdater().EnsureConfiguration(ApplicationCredentialsProvider.Anonymous);
                Assert.Null(SignIn(App, "officer", "password"));
                // A successful sign-in leaves the session as the app's selected controller.
                Session = (ModulesSession)((ISelectableController)App).SelectedController;
            }
            catch
            {
                // xUnit never gets an object to dispose when the constructor throws, so the server
                // is stopped here before rethrowing.
                Dispose();
                throw;
            }
        }

        /// <summary>Signs in on the app's login screen, its first selected controller.</summary>
        public static Exception SignIn(TestApp app, string userName, string password)
        {
            var login = (Login)((ISelectableController)app).SelectedController;
            Exception error;
            // End takes the Begin call's result; error comes back null on success, which the
            // constructor asserts.
            login.EndAuthenticate(login.BeginAuthenticate(userName, password, null, null), out error);
            return error;
        }

        /// <summary>A message box answers its first button.</summary>
        public DialogResult Display(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // OK and OKCancel get OK; every other button set gets Yes, so yes/no questions are
            // accepted.
            return buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.OKCancel ? DialogResult.OK : DialogResult.Yes;
        }

        public void Dispose()
        {
            // Session is null if the constructor failed before assigning it; the finally still
            // stops the server if disposing the session throws.
            try { Session?.Dispose(); }
            finally
            {
                if (!_Server.HasExited) _Server.Kill();
                _Server.Dispose();
            }
        }
    }

    /// <summary>
    /// Minimal app controller: every branding image, icon, link and help file is null, and the
    /// device is the current one.
    /// </summary>
    public sealed class TestApp : ModulesAppControllerBase
    {
        protected override Image SplashScreenImage => null;
        public override Icon AppIcon => null;
        public override string AppWebLinkText => null;
        public override Uri AppWebLinkUri => null;
        public override object CurrentDevice => Device.CurrentDevice;
        public override Image CustomerLogo => null;
        public override string CustomerLogoFile => null;
        public override string HelpFile => null;
        public override Image Logo => null;
    }

    /// <summary>
    /// One SessionFixture instance is shared by all classes marked with the session collection, and
    /// xUnit runs those classes one after another.
    /// </summary>
    [CollectionDefinition("session")]
    public class SessionCollection : ICollectionFixture<SessionFixture>
    {
    }
}
