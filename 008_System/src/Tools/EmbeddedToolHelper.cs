using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace System.Tools
{
    /// <summary>
    /// Runs one of the tool executables shipped beside the application (ImageWriter.exe,
    /// XslTransformer.exe) and waits for it. A missing tool or a non-zero exit code throws.
    /// </summary>
    internal static class EmbeddedToolHelper
    {
        public static void Invoke(string executableName, string arguments)
        {
            if (executableName == null) throw new ArgumentNullException("executableName");

            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, executableName);
            if (!File.Exists(path)) throw new FileNotFoundException("Tool not found", path);

            var startInfo = new ProcessStartInfo(path, arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            using (var process = Process.Start(startInfo))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "{0} exited with code {1}: {2}", executableName, process.ExitCode, error));
            }
        }
    }
}
