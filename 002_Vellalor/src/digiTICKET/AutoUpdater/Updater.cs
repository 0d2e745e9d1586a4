using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.AutoUpdater.Dialogs;
using Vellalor.digiTICKET.AutoUpdater.PlatformInstallers;
using Vellalor.digiTICKET.AutoUpdater.Settings;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// The installed updater checks the server's updates file; when it names a version newer than
  /// APPLICATIONVERSION it asks (UpdateDialog, UpdateSummary), downloads the package into the
  /// downloads folder and starts its '_'-named copy there, which installs the package into the
  /// installed folder and records the new version.
  /// </summary>
  internal static class Updater
  {
    public static void ProcessUpdates()
    {
      try
      {
        if (Common.CurrentLocation == ExecutionLocation.Downloads)
        {
          InstallUpdate();
        }
        else
        {
          CheckForUpdates();
        }
      }
      catch (Exception exception)
      {
        // A server that cannot be reached is only logged; the next run checks again.
        ExceptionHandler.Handle(exception, ExceptionHandler.IsConnectionError(exception) ? ErrorImportance.Ignore : ErrorImportance.Normal);
      }
    }

    private static void CheckForUpdates()
    {
      UpdateConfigurationCollection updates = Common.LoadServerUpdateConfigurationCollection();
      UpdateConfiguration update = GetNewerUpdate(updates, UpdaterSettings.Load(Common.GetInstalledFile(UpdaterFileType.UpdaterSettings)).ApplicationVersion);
      if (update == null)
      {
        Log.Add("No newer version found.", LogMessageType.Normal);
        return;
      }
      Log.Add(string.Format("Update {0} found.", update.Version), LogMessageType.Normal);
      using (UpdateDialog updateDialog = new UpdateDialog(Common.ApplicationName, update))
      {
        // Run, not ShowDialog: postponing hides the dialog until its timer shows it again.
        Application.Run(updateDialog);
        if (updateDialog.DialogResult != DialogResult.OK)
          return;
      }
      using (UpdateSummary updateSummary = new UpdateSummary(update))
      {
        if (updateSummary.ShowDialog() != DialogResult.OK)
          return;
      }
      FileInfo package = GetPackageFile(update);
      using (FileStream stream = package.Create())
      using (Download download = new Download(new Uri(update.Url), stream))
      {
        download.ShowDialog();
        // A failed or interrupted download closes the dialog too; its package is not installed.
        if (download.Error != null)
          throw download.Error;
      }
      updates.SaveAs(Common.GetDownloadsFile(UpdaterFileType.UpdatesConfiguration));
      StartDownloadsUpdater();
    }

    /// <summary>
    /// Gets the newest update when it is newer than the installed version; otherwise null.
    /// </summary>
    public static UpdateConfiguration GetNewerUpdate(UpdateConfigurationCollection updates, Version installedVersion)
    {
      UpdateConfiguration newest = updates.OrderByDescending(update => update.Version).FirstOrDefault();
      return newest != null && newest.Version > installedVersion ? newest : null;
    }

    private static FileInfo GetPackageFile(UpdateConfiguration update)
    {
      return new FileInfo(Path.Combine(Common.GetDownloadsFile(UpdaterFileType.AutoUpdater).DirectoryName, Path.GetFileName(new Uri(update.Url).LocalPath)));
    }

    private static void InstallUpdate()
    {
      UpdateConfiguration update = UpdateConfigurationCollection.Load(Common.GetDownloadsFile(UpdaterFileType.UpdatesConfiguration)).OrderByDescending(x => x.Version).First();
      string[] running = update.AutoCloseApplication.ProcessNames.Intersect(Win32.RunningProcessNames, StringComparer.OrdinalIgnoreCase).ToArray();
      if (running.Length > 0)
        throw new MatchingProcessExecutingException(running);
      FileInfo package = GetPackageFile(update);
      if (MobileInstaller.CanInstall(package))
      {
        MobileInstaller.Install(package);
      }
      else
      {
        package.CopyTo(Path.Combine(Common.GetInstalledDirectory(UpdaterFileType.AutoUpdater).FullName, package.Name), true);
      }
      FileInfo settingsFile = Common.GetInstalledFile(UpdaterFileType.UpdaterSettings);
      IniFile settings = IniFile.Read(settingsFile);
      settings["General"]["APPLICATIONVERSION"] = update.Version.ToString();
      settings.SaveAs(settingsFile);
      Log.Add(string.Format("Update {0} installed.", update.Version), LogMessageType.Normal);
    }

    /// <summary>
    /// Copies the updater (and the System layer and Utilities it loads) into the downloads folder
    /// under its '_' name and starts it with the settings file name and the installed folder.
    /// </summary>
    private static void StartDownloadsUpdater()
    {
      FileInfo downloadsUpdater = Common.GetDownloadsFile(UpdaterFileType.AutoUpdater);
      Win32.GetExecutingAssemblyFile().CopyTo(downloadsUpdater.FullName, true);
      FileInfo systemLayer = new FileInfo(typeof(VersionCF).Assembly.Location);
      systemLayer.CopyTo(Path.Combine(downloadsUpdater.DirectoryName, systemLayer.Name), true);
      FileInfo utilities = new FileInfo(typeof(Utilities.Threading.SafeTimer).Assembly.Location);
      utilities.CopyTo(Path.Combine(downloadsUpdater.DirectoryName, utilities.Name), true);
      string arguments = string.Format("\"{0}\" \"{1}\"", Common.GetInstalledFile(UpdaterFileType.UpdaterSettings).FullName, Common.GetInstalledDirectory(UpdaterFileType.AutoUpdater).FullName);
      Process.Start(new ProcessStartInfo(downloadsUpdater.FullName, arguments) { UseShellExecute = false });
    }
  }
}
