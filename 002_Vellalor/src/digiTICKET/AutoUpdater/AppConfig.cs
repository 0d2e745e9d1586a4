using System;
using System.IO;
using System.Reflection;

namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// The updater's folders: its own folder, the shared data folder and the log folder in it.
  /// </summary>
  internal static class AppConfig
  {
    /// <summary>
    /// Gets the folder the updater runs from.
    /// </summary>
    public static string AppPath
    {
      get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
    }

    /// <summary>
    /// Gets the data folder: the DataFolder setting under the common application data folder
    /// (a rooted setting stands alone).
    /// </summary>
    public static string DataPath
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Properties.Settings.Default.DataFolder); }
    }

    public static string LogPath
    {
      get { return Path.Combine(DataPath, "Logs"); }
    }
  }
}
