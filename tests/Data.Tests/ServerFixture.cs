/*
 * Starts a Python server process for the tests in the server collection and stops it afterwards;
 * xUnit builds one fixture for the whole collection, and tests in one collection do not run in
 * parallel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// Runs the digiTICKET server stand-in (stubs/digiTICKETServer) on the port App.config names.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process _Server;

        public ServerFixture()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder to the first ancestor holding the server
            // script.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs/digiTICKETServer/server.py")))
                dir = dir.Parent;
            _Server = Process.Start(new ProcessStartInfo("python3", "server.py --port 18123")
            {
                WorkingDirectory = Path.Combine(dir.FullName, "stubs/digiTICKETServer"),
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Waits for one line of server output, then tries to connect up to 50 times, 100 ms
            // apart, for about five seconds.
            _Server.StandardOutput.ReadLine();
            for (var i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", 18123)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Kill is only for a server still running; the process object is disposed either way.
            if (!_Server.HasExited) _Server.Kill();
            _Server.Dispose();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
