/*
 * Runs the auto-updater's Updater in-process against a python3 HTTP server that serves a temp
 * "site" folder, with "inst" as the installed folder and "dl/updates" as the downloads folder. The
 * constructor picks a free port, starts the server and waits for its first output line. Dispose
 * kills the server and deletes everything. RunInstalledUpdater writes the ini and sets Common's
 * private statics by reflection before calling Updater.ProcessUpdates, while an Application.Idle
 * handler acts on the visible forms. Other tests cover logging, ini parsing and numeric version
 * comparison.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.AutoUpdater;
using Vellalor.digiTICKET.AutoUpdater.Settings;
using Vellalor.digiTICKET.AutoUpdater.Utils;
using Xunit;

namespace AutoUpdater.Tests
{
    /// <summary>
    /// Runs the updater against the stand-in update server (stubs/UpdateServer) serving a temp folder.
    /// </summary>
    public class AutoUpdaterTests : IDisposable
    {
        /// <summary>
        /// A new Guid for each instance, and xUnit builds one instance per test, so tests never
        /// share folders or servers.
        /// </summary>
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "AutoUpdaterTests" + Guid.NewGuid().ToString("N"));
        private readonly Process _Server;
        private readonly int _Port;

        public AutoUpdaterTests()
        {
            Directory.CreateDirectory(PathOf("site"));
            Directory.CreateDirectory(PathOf("inst"));
            File.WriteAllText(PathOf("site/digiTICKET.txt"), "new package");
            // [Old] is 1.5 with an empty auto-close entry, and [New] is 2.0 pointing at the
            // package, whose Size of 11 is the length of "new package". The {port} placeholder is
            // filled in once the port is known.
            File.WriteAllText(PathOf("site/updates.txt"), ";aiu;\n[Old]\nName=digiTICKET 1.5\nVersion=1.5\nURL=x\nSize=1\nAutoCloseApplication=;;\n" +
                "[New]\nName = digiTICKET 2.0\nVersion = 2.0\nURL = http://127.0.0.1:{port}/digiTICKET.txt\nSize = 11\nFeature = A|B\nAutoCloseApplication = [APPDIR]digiTICKET.exe;;AutoRestart\n");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(PathOf("site/updates.txt"), File.ReadAllText(PathOf("site/updates.txt")).Replace("{port}", _Port.ToString()));
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/UpdateServer/update_server.py");
            _Server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" \"{1}\" {2}", script, PathOf("site"), _Port)) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server prints its first line, which is taken as the sign that it is
            // listening.
            _Server.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            _Server.Kill();
            _Server.WaitForExit();
            Directory.Delete(_Root, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_Root, name);
        }

        /// <summary>
        /// Sets up the installed updater as its command line would (settings file, installed and
        /// downloads folders), then runs it while <paramref name="onIdle"/> acts on its open forms.
        /// </summary>
        private void RunInstalledUpdater(string installedVersion, int port, Action<Form> onIdle)
        {
            // The ini is rewritten on every run, so installedVersion sets APPLICATIONVERSION and
            // port picks which server is asked.
            File.WriteAllText(PathOf("inst/updater.ini"), string.Format("[General]\nAPPLICATIONNAME=digiTICKET\nAPPLICATIONVERSION={0}\nURL=http://127.0.0.1:{1}/updates.txt\nDOWNLOADSFOLDER={2}\n", installedVersion, port, PathOf("dl/updates")));
            // These statics persist across tests in the process, so every run sets all five again.
            SetCommon("_UpdaterSettingsFileName", "updater.ini");
            SetCommon("_CurrentLocation", ExecutionLocation.Install);
            SetCommon("_InstalledDirectory", new DirectoryInfo(PathOf("inst")));
            SetCommon("_DownloadsDirectory", Directory.CreateDirectory(PathOf("dl/updates")));
            SetCommon("_ApplicationName", null);
            EventHandler idle = (sender, e) =>
            {
                // ToArray takes a snapshot because onIdle may close a form, which changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                    onIdle(form);
            };
            Application.Idle += idle;
            try
            {
                // Idle is raised by the message loops that run while ProcessUpdates shows its
                // forms, which is how onIdle reaches them.
                Updater.ProcessUpdates();
            }
            finally
            {
                // The handler is removed so that later tests' runs don't trigger it.
                Application.Idle -= idle;
            }
        }

        private static void SetCommon(string field, object value)
        {
            typeof(Common).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Activates the form, as the window manager does when the user clicks into it (a bare Xvfb
        /// has none), then clicks the button.
        /// </summary>
        private static void Click(Form form, string button)
        {
            // OnActivated is protected, so it is invoked through reflection.
            typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }

        [Fact]
        public void CheckFindsNewerUpdateOnServer()
        {
            // Installed 2.0 equals the newest server update, so no dialog may appear. The run
            // still sets up Common for the load below.
            RunInstalledUpdater("2.0", _Port, form => { throw new InvalidOperationException("no dialog expected"); });
            UpdateConfigurationCollection updates = Common.LoadServerUpdateConfigurationCollection();

            // Compared with 1.0, [New] at 2.0 is returned rather than [Old] at 1.5.
            UpdateConfiguration update = Updater.GetNewerUpdate(updates, new Version(1, 0));

            Assert.Equal("digiTICKET 2.0", update.Name);
            Assert.Equal(new[] { "A", "B" }, update.Features);
            // "[APPDIR]digiTICKET.exe" yields the bare process name, without the folder prefix or
            // the extension.
            Assert.Equal(new[] { "digiTICKET" }, update.AutoCloseApplication.ProcessNames);
        }

        [Fact]
        public void DownloadAndInstallCopiesPackageAndRecordsVersion()
        {
            var seen = new System.Collections.Generic.List<string>();
            RunInstalledUpdater("1.0", _Port, form =>
            {
                // Idle fires repeatedly while a form stays open, so each form is acted on only
                // once.
                if (seen.Contains(form.Name)) return;
                seen.Add(form.Name);
                if (form.Name == "UpdateDialog") Click(form, "UpdateNowButton");
                if (form.Name == "UpdateSummary") Click(form, "NextButton");
            });

            // The Download dialog can close before an idle moment finds it open, so the files below show the download.
            Assert.Equal(new[] { "UpdateDialog", "UpdateSummary" }, seen.Take(2));
            Assert.Equal("new package", File.ReadAllText(PathOf("dl/updates/digiTICKET.txt")));
            // The '_' copy started in the downloads folder installs the package.
            string installed = PathOf("inst/digiTICKET.txt");
            for (int i = 0; i < 300 && !(File.Exists(installed) && File.ReadAllText(PathOf("inst/updater.ini")).Contains("APPLICATIONVERSION=2.0.0.0")); i++)
                Thread.Sleep(100);
            Assert.Equal("new package", File.ReadAllText(installed));
            Assert.Contains("APPLICATIONVERSION=2.0.0.0", File.ReadAllText(PathOf("inst/updater.ini")));
        }

        [Fact]
        public void FailedDownloadClosesItsDialogAndInstallsNothing()
        {
            // Without the package on the server, the download has to fail.
            File.Delete(PathOf("site/digiTICKET.txt"));
            bool hung = false;
            var started = Stopwatch.StartNew();
            RunInstalledUpdater("1.0", _Port, form =>
            {
                if (form.Name == "UpdateDialog") Click(form, "UpdateNowButton");
                if (form.Name == "UpdateSummary") Click(form, "NextButton");
                // A Download form still open after 20 s counts as hung and is closed so the run
                // can end.
                if (form.Name == "Download" && started.Elapsed > TimeSpan.FromSeconds(20))
                {
                    hung = true;
                    form.Close();
                }
            });

            Assert.False(hung);
            // The install step (the '_' copy, started once the updates file is saved there) is not started.
            Assert.False(File.Exists(PathOf("dl/updates.txt")));
            Assert.False(File.Exists(PathOf("inst/digiTICKET.txt")));
            Assert.Contains("APPLICATIONVERSION=1.0", File.ReadAllText(PathOf("inst/updater.ini")));
        }

        [Fact]
        public void PostponeHidesDialogForFirstDuration()
        {
            bool postponed = false;
            int interval = 0;
            RunInstalledUpdater("1.0", _Port, form =>
            {
                // The first visible form gets its postpone button clicked. It should then be
                // hidden, with PostponeTimer running.
                Click(form, "btnPostpone");
                var timer = (System.Windows.Forms.Timer)form.GetType().GetField("PostponeTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                postponed = !form.Visible && timer.Enabled;
                interval = timer.Interval;
                form.Close();
            });

            Assert.True(postponed);
            // 10 minutes in milliseconds, which is 600000.
            Assert.Equal(10 * 60 * 1000, interval);
            Assert.False(File.Exists(PathOf("dl/updates/digiTICKET.txt")));
        }

        [Fact]
        public void UnreachableServerEndsWithoutDialog()
        {
            // Port 1 has no server, so the check fails to connect and ends after logging.
            RunInstalledUpdater("1.0", 1, form => { throw new InvalidOperationException("no dialog expected"); });

            string log = File.ReadAllText(LogFile());
            Assert.Contains("Not connected to network.", log);
        }

        [Fact]
        public void LogGoesOnAfterItsFileWasHeldOnce()
        {
            // LogFile is private and static, so it is read by reflection to get the path Log
            // writes to.
            var logFile = (FileInfo)typeof(Log).GetProperty("LogFile", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Held as the other updater copy holds it while it writes.
            using (new FileStream(logFile.FullName, FileMode.Append, FileAccess.Write, FileShare.None))
            {
                // FileShare.None blocks this write. The test only requires that writes after the
                // handle is released succeed.
                Log.Add("written while the log is held", LogMessageType.Normal);
            }
            string message = "written after " + Guid.NewGuid().ToString("N");
            Log.Add(message, LogMessageType.Normal);

            Assert.Contains(message, File.ReadAllText(LogFile()));
        }

        private static string LogFile()
        {
            // Picks the most recently written (AU) log and leaves out the .exception.txt files.
            return Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "digiTICKET", "Logs"), "Log*(AU)*.txt")
                .Where(f => !f.EndsWith(".exception.txt")).OrderBy(File.GetLastWriteTimeUtc).Last();
        }

        [Fact]
        public void IniReadKeepsSectionsAndIgnoresCommentsAndCase()
        {
            // The loose key before any section is dropped and "# note" is ignored. The later "url"
            // replaces "URL" in a single entry, and section and key lookups ignore case.
            IniFile ini = IniFile.Read(new StringReader(";aiu;\nloose=1\n[General]\nURL = http://a/b?c=d\n# note\nurl=http://x/updates.txt\n\n[Up1]\nName=n\n"));

            Assert.Equal(new[] { "General", "Up1" }, ini.Keys);
            Assert.Equal("http://x/updates.txt", ini["general"]["URL"]);
            Assert.Equal(1, ini["General"].Count);
            Assert.Equal("n", ini["UP1"]["name"]);
        }

        [Theory]
        [InlineData("1.2", "1.2.0.0", false)]
        [InlineData("1.9", "1.10", true)]
        [InlineData("2.0.1", "2.0", false)]
        public void NewerUpdateComparesVersionsNumerically(string installed, string server, bool newer)
        {
            var updates = UpdateConfigurationCollectionOf("[General]\nX=1\n[A]\nVersion=" + server + "\n");

            Assert.Equal(newer, Updater.GetNewerUpdate(updates, VersionConverter.Parse(installed)) != null);
        }

        private UpdateConfigurationCollection UpdateConfigurationCollectionOf(string text)
        {
            // u.txt is overwritten on each call, so each case loads only its own text.
            File.WriteAllText(PathOf("u.txt"), text);
            return UpdateConfigurationCollection.Load(new FileInfo(PathOf("u.txt")));
        }
    }
}
