/*
 * Checks end to end that ApplicationUpdater launches the auto-updater, which asks a local HTTP
 * server for the updates file named in the ini written beside the app's assembly, then logs that
 * nothing newer was found. A python3 script serves a temp folder on a port chosen just before. Its
 * first stdout line is awaited as its ready signal, and its stderr carries the request lines. The
 * finally block kills the server and deletes the ini and the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Vellalor.digiTICKET.Modules.App;
using Xunit;

namespace App.Tests
{
    public class UpdateTests
    {
        /// <summary>The app's updater starts the AutoUpdater beside it with its updater.ini, which asks the update server (stubs/UpdateServer) for its updates file.</summary>
        [Fact]
        public void AutoUpdaterStartedByTheAppChecksTheUpdateServerNamedInItsIni()
        {
            string site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UpdateTests" + Guid.NewGuid().ToString("N"))).FullName;
            string ini = Path.Combine(Path.GetDirectoryName(typeof(ApplicationUpdater).Assembly.Location), "updater.ini");
            // The only listed update is version 1.0, equal to the ini's APPLICATIONVERSION, so the
            // updater finds nothing newer.
            File.WriteAllText(Path.Combine(site, "updates.txt"), ";aiu;\n[Old]\nName=digiTICKET 1.0\nVersion=1.0\nURL=x\nSize=1\n");
            // Binding to port 0 lets the OS pick a free port; stopping the listener frees that
            // port for the server script.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(ini, string.Format("[General]\nAPPLICATIONNAME=digiTICKET\nAPPLICATIONVERSION=1.0\nURL=http://127.0.0.1:{0}/updates.txt\nDOWNLOADSFOLDER={1}\n", port, Path.Combine(site, "updates")));
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/UpdateServer/update_server.py");
            var server = Process.Start(new ProcessStartInfo("python3", string.Format("-u \"{0}\" \"{1}\" {2}", script, site, port)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            try
            {
                server.StandardOutput.ReadLine();
                var log = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format("digiTICKET/Logs/Log{0:yyyy-MM-dd}(AU).txt", DateTime.Now)));
                // Only log text past this offset counts, so lines from earlier runs on the same
                // day can't satisfy the final check.
                long start = log.Exists ? log.Length : 0;
                Exception error;
                Assert.True(new ApplicationUpdater().TryRunAutoUpdater(out error));
                var request = Task.Run(() => server.StandardError.ReadLine());
                Assert.True(request.Wait(TimeSpan.FromSeconds(60)));
                Assert.Contains("GET /updates.txt", request.Result);
                // the updater ends when it finds nothing newer than its ini's version
                Assert.True(SpinWait.SpinUntil(() => { log.Refresh(); return log.Exists && log.Length > start && File.ReadAllText(log.FullName).Substring((int)start).Contains("No newer version found."); }, TimeSpan.FromSeconds(60)));
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                File.Delete(ini);
                Directory.Delete(site, true);
            }
        }
    }
}
