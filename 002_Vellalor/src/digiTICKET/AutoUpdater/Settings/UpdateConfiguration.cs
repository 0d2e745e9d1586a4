using System;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Settings
{
  /// <summary>
  /// One update: a section of the server's updates file. Keys: Name, Version, URL (the package),
  /// Size (bytes), Description, Feature, Enhancement, BugFix (lines separated by '|') and
  /// AutoCloseApplication (the programs to close, see <see cref="AutoCloseSettings"/>).
  /// </summary>
  internal class UpdateConfiguration
  {
    private readonly OrderPreservingDictionary<string, string> _Values;

    public UpdateConfiguration(string section, OrderPreservingDictionary<string, string> values)
    {
      this.Section = section;
      this._Values = values;
      this.AutoCloseApplication = AutoCloseSettings.Parse(this.GetValue("AutoCloseApplication"));
    }

    public string Section { get; private set; }

    public AutoCloseSettings AutoCloseApplication { get; private set; }

    public string[] BugFixes { get { return this.GetLines("BugFix"); } }

    public string[] Descriptions { get { return this.GetLines("Description"); } }

    public string[] Enhancements { get { return this.GetLines("Enhancement"); } }

    public string[] Features { get { return this.GetLines("Feature"); } }

    public string Name { get { return this.GetValue("Name"); } }

    public long Size { get { return long.Parse(this.GetValue("Size")); } }

    public string Url { get { return this.GetValue("URL"); } }

    public Version Version { get { return VersionConverter.Parse(this.GetValue("Version")); } }

    private string[] GetLines(string key)
    {
      string value = this.GetValue(key);
      return value == null ? null : value.Split('|');
    }

    private string GetValue(string key)
    {
      string value;
      this._Values.TryGetValue(key, out value);
      return value;
    }
  }
}
