using System.Diagnostics;
using System.IO;

namespace Vellalor.digiTICKET.AutoUpdater.PlatformInstallers
{
  /// <summary>
  /// Installs a Windows Mobile cabinet (.CAB) through the device's wceload.exe.
  /// </summary>
  internal static class MobileInstaller
  {
    private const string CAB_EXTENSION = ".CAB";

    /// <summary>
    /// The updater service the mobile cabinet installs beside the updater.
    /// </summary>
    public static readonly FileInfo UpdaterServiceFile = new FileInfo("AutoUpdaterService.exe");

    public static bool CanInstall(FileInfo package)
    {
      return package.Extension.ToUpperInvariant() == CAB_EXTENSION;
    }

    public static void Install(FileInfo package)
    {
      using (Process process = Process.Start("wceload.exe", string.Format("/noaskdest /noui \"{0}\"", package.FullName)))
      {
        process.WaitForExit();
      }
    }
  }
}
