/*
 * Exposes the updater's one application-scoped setting, DataFolder, through a single synchronized
 * instance; it reads "digiTICKET" when the config file sets no value.
 */
using System.Configuration;

namespace Vellalor.digiTICKET.AutoUpdater.Properties
{
  /// <summary>
  /// The updater's application settings (applicationSettings in its .exe.config).
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    private static readonly Settings _Default = (Settings)Synchronized(new Settings());

    public static Settings Default
    {
      get { return _Default; }
    }

    [ApplicationScopedSetting]
    [DefaultSettingValue("digiTICKET")]
    public string DataFolder
    {
      get { return (string)this["DataFolder"]; }
    }
  }
}
