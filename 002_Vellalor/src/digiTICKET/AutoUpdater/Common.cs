/*
 * Resolves the updater's file and directory paths. These depend on whether the executing assembly
 * is the installed copy or a downloads copy whose file name begins with an underscore. Each value
 * is computed on first use by an Ensure method and cached in a static field for the process
 * lifetime. The getters chain: the downloads directory may need the settings file name, which is
 * the first command-line argument, while a downloads copy learns the installed directory from the
 * second argument. GetDownloadsFile and GetInstalledFile map each UpdaterFileType to a path in the
 * matching place, and GetServerUpdatesUri reads the settings to decide where the server update
 * list comes from.
 */
#region Imported modules

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

using Vellalor.digiTICKET.AutoUpdater.PlatformInstallers;
using Vellalor.digiTICKET.AutoUpdater.Settings;
using Vellalor.digiTICKET.AutoUpdater.Utils;

#endregion // Imported modules

namespace Vellalor.digiTICKET.AutoUpdater
{
  internal static class Common
  {
    #region Constant and static fields

    private const string ADVANCED_INSTALLER_UPDATER_FILE_NAME = "Updater.exe";

    /// <summary>
    /// A downloads copy of the updater carries this prefix before the installed file name, for
    /// example "_AutoUpdater.exe" beside an installed "AutoUpdater.exe".
    /// </summary>
    private const char DOWNLOADS_UPDATER_FILE_NAME_PREFIX = '_';

    public const string UPDATES_CONFIGURATION_FILE = "updates.txt";

    private static string _ApplicationName;

    /// <summary>
    /// Nullable so that "not yet determined" can be told apart from either enum value.
    /// </summary>
    private static ExecutionLocation? _CurrentLocation;

    private static DirectoryInfo _DownloadsDirectory;

    private static DirectoryInfo _InstalledDirectory;

    private static string _UpdaterSettingsFileName;

    #endregion // Constant and static fields
    #region Private static properties

    public static string ApplicationName
    {
      get
      {
        EnsureApplicationName();
        return _ApplicationName;
      }
    }

    /// <summary>
    /// Gets the current location.
    /// </summary>
    public static ExecutionLocation CurrentLocation
    {
      get
      {
        EnsureCurrentLocation();
        return _CurrentLocation.GetValueOrDefault();
      }
    }

    private static DirectoryInfo DownloadsDirectory
    {
      get
      {
        EnsureDownloadsDirectory();
        return _DownloadsDirectory;
      }
    }

    private static DirectoryInfo InstalledDirectory 
    {
      get 
      {
        EnsureInstalledDirectory();
        return _InstalledDirectory;
      }
    } // InstalledDirectory

    private static string UpdaterSettingsFileName 
    {
      get 
      {
        EnsureUpdaterSettingsFileName();
        return _UpdaterSettingsFileName;
      }
    } // UpdaterSettingsFileName

    #endregion // Private static properties
    #region Private static methods

    private static void EnsureApplicationName()
    {
      if (_ApplicationName == null)
      {
        // Reads the settings file from the installed directory, which in turn needs
        // InstalledDirectory and UpdaterSettingsFileName to resolve first.
        _ApplicationName = UpdaterSettings.Load(Common.GetInstalledFile(UpdaterFileType.UpdaterSettings)).ApplicationName;
      }
    }

    /// <summary>
    /// Ensures the current location.
    /// </summary>
    private static void EnsureCurrentLocation()
    {
      if (!_CurrentLocation.HasValue)
      {
        // Classifies the running copy by its file name alone: a leading underscore means
        // Downloads, anything else means Install.
        _CurrentLocation = Common.GetExecutingAssemblyFile().Name.StartsWith(DOWNLOADS_UPDATER_FILE_NAME_PREFIX.ToString(), StringComparison.Ordinal) ? ExecutionLocation.Downloads : ExecutionLocation.Install;
      }
    }

    private static void EnsureDownloadsDirectory()
    {
      if (_DownloadsDirectory == null)
      {
        // A downloads copy uses its own folder. An installed copy reads DownloadsFolder from the
        // settings file, which is found by joining AppConfig.AppPath with the settings file name
        // from the command line.
        DirectoryInfo directory = CurrentLocation == ExecutionLocation.Downloads ?
          Win32.GetExecutingAssemblyFile().GetDirectorySafe() : GetDownloadsDirectoryFromUpdaterSettings(new FileInfo(Path.Combine(AppConfig.AppPath, UpdaterSettingsFileName)));
        // The directory is created if absent, so later file lookups under it have a parent to
        // write into.
        if (!directory.Exists)
        {
          directory.Create();
        }
        _DownloadsDirectory = directory;
      }
    }

    private static void EnsureInstalledDirectory()
    {
      if (_InstalledDirectory == null)
      {
        // An installed copy uses its own folder, while a downloads copy cannot know it and takes
        // it from the command line.
        _InstalledDirectory = CurrentLocation == ExecutionLocation.Install ?
          Win32.GetExecutingAssemblyFile().Directory : GetInstalledDirectoryFromCommandLine();
      }
    }

    /// <summary>
    /// Ensures the name of the updater settings file.
    /// </summary>
    private static void EnsureUpdaterSettingsFileName()
    {
      if (_UpdaterSettingsFileName == null)
      {
        _UpdaterSettingsFileName = GetUpdaterSettingsFileNameFromCommandLine();
      }
    }

    /// <summary>
    /// Gets the downloads directory from updater settings.
    /// </summary>
    /// <param name="updaterSettingsFile">The updater settings file.</param>
    /// <returns></returns>
    private static DirectoryInfo GetDownloadsDirectoryFromUpdaterSettings(FileInfo updaterSettingsFile)
    {
      UpdaterSettings settings = UpdaterSettings.Load(updaterSettingsFile);
      // The configured DownloadsFolder string is used as given; a relative value resolves against
      // the process's current directory.
      return new DirectoryInfo(settings.DownloadsFolder);
    }

    public static FileInfo GetDownloadsFile(UpdaterFileType updaterFileType)
    {
      switch (updaterFileType)
      {
        case UpdaterFileType.UpdaterSettings:
          return new FileInfo(Path.Combine(DownloadsDirectory.FullName, UpdaterSettingsFileName));
        case UpdaterFileType.AutoUpdater:
          // When running from downloads, the running file is the downloads copy; otherwise its
          // path is built by prefixing the executing file name with the underscore.
          return CurrentLocation == ExecutionLocation.Downloads ? Win32.GetExecutingAssemblyFile() : new FileInfo(Path.Combine(DownloadsDirectory.FullName, DOWNLOADS_UPDATER_FILE_NAME_PREFIX + Win32.GetExecutingAssemblyFile().Name));
        case UpdaterFileType.UpdatesConfiguration:
          // Here the updates list sits in the parent of the downloads directory, whereas
          // GetInstalledFile looks for it inside the downloads directory itself.
          return new FileInfo(Path.Combine(DownloadsDirectory.Parent.FullName, UPDATES_CONFIGURATION_FILE));
        case UpdaterFileType.AutoUpdaterService:
          return new FileInfo(Path.Combine(InstalledDirectory.FullName, MobileInstaller.UpdaterServiceFile.Name));
        default:
          throw new ArgumentOutOfRangeException("updaterFileType");
      }
    }

    /// <summary>
    /// Gets the executing assembly file.
    /// </summary>
    /// <returns></returns>
    private static FileInfo GetExecutingAssemblyFile()
    {
      // CodeBase is a URI string (file:///...), so its local path names the file, which must exist
      // or the call throws.
      FileInfo result = new FileInfo(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
      // Checked explicitly because FileInfo does not throw for a missing file, and CurrentLocation
      // is decided from this file's name.
      if (!result.Exists)
        throw new InvalidOperationException(string.Format("Assembly '{0}' does not exist.", result.FullName));
      return result;
    }

    public static DirectoryInfo GetInstalledDirectory(UpdaterFileType updaterFileType)
    {
      switch (updaterFileType)
      {
        case UpdaterFileType.UpdaterSettings:
        case UpdaterFileType.AutoUpdater:
          return InstalledDirectory;
        case UpdaterFileType.UpdatesConfiguration:
          return new DirectoryInfo(AppConfig.DataPath);
        default:
          throw new ArgumentOutOfRangeException("updaterFileType");
      }
    }

    /// <summary>
    /// Gets the installed directory from command line.
    /// </summary>
    /// <returns></returns>
    private static DirectoryInfo GetInstalledDirectoryFromCommandLine()
    {
      string[] commandLineArgs = Win32.GetCommandLineArgs();
      if (commandLineArgs == null || commandLineArgs.Length < 2)
        throw new InvalidOperationException("Unable to get installed path from command line arguments");

      // The second argument is the installed path; surrounding quotes are stripped so that a path
      // with spaces passed in quotes still resolves.
      string installedDirectory = commandLineArgs[1].Trim('"');
      return new DirectoryInfo(installedDirectory);
    }

    public static FileInfo GetInstalledFile(UpdaterFileType updaterFileType)
    {
      switch (updaterFileType)
      {
        case UpdaterFileType.UpdaterSettings:
          return new FileInfo(Path.Combine(InstalledDirectory.FullName, UpdaterSettingsFileName));
        case UpdaterFileType.AutoUpdater:
          // Drops the first character, the underscore prefix, so "_AutoUpdater.exe" running from
          // downloads maps to "AutoUpdater.exe" in the installed directory.
          return CurrentLocation == ExecutionLocation.Downloads ? new FileInfo(Path.Combine(InstalledDirectory.FullName, Win32.GetExecutingAssemblyFile().Name.Substring(1))) : Win32.GetExecutingAssemblyFile();
        case UpdaterFileType.UpdatesConfiguration:
          return new FileInfo(Path.Combine(DownloadsDirectory.FullName, UPDATES_CONFIGURATION_FILE));
        case UpdaterFileType.AutoUpdaterService:
          return new FileInfo(Path.Combine(InstalledDirectory.FullName, MobileInstaller.UpdaterServiceFile.Name));
        default:
          throw new ArgumentOutOfRangeException("updaterFileType");
      }
    }

    private static string GetServerUpdatesUri()
    {
      string serverUpdatesUri = UpdaterSettings.Load(GetInstalledFile(UpdaterFileType.UpdaterSettings)).Uri;
      // A "file" scheme (matched case-insensitively) means updates come from local files. The list
      // address is then derived from the local updates list instead of the configured URI.
      if (serverUpdatesUri.StartsWith("file", StringComparison.OrdinalIgnoreCase))
      {
        var localUpdates = UpdateConfigurationCollection.Load(Common.GetDownloadsFile(UpdaterFileType.UpdatesConfiguration));
        // Max throws on an empty list, so a local updates list with no entries stops this path
        // with an exception.
        var targetVersion = localUpdates.Max(x => x.Version);
        var url = UpdateConfigurationCollection.Load(Common.GetDownloadsFile(UpdaterFileType.UpdatesConfiguration)).First(x => x.Version == targetVersion).Url;
        // Swaps the installer file name in the newest entry's URL for the updates list name. For
        // example, ".../Laptop.exe" becomes ".../updates.txt", which is next to the installer.
        serverUpdatesUri = url.Replace("Laptop.exe", Common.UPDATES_CONFIGURATION_FILE);
      }
      return serverUpdatesUri;
    }
    /// <summary>
    /// Gets the name of the updater settings file from the command line.
    /// </summary>
    /// <returns></returns>
    private static string GetUpdaterSettingsFileNameFromCommandLine()
    {
      string[] commandLineArgs = Win32.GetCommandLineArgs();
      if (commandLineArgs == null || commandLineArgs.Length < 1)
        throw new InvalidOperationException("Unable to get updater settings file name from command line arguments");

      // The first argument names the settings file; quotes are trimmed as for the installed path.
      return commandLineArgs[0].Trim('"');
    }


    #endregion // Private static methods
    
    public static UpdateConfigurationCollection LoadServerUpdateConfigurationCollection()
    {
      // Every call resolves the URI again and reloads the collection; nothing is cached here.
      return UpdateConfigurationCollection.Load(GetServerUpdatesUri());
    }
  }
}
