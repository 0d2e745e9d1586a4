/*
 * Reads an ini-format updates file, either from disk or downloaded into memory. It enumerates each
 * section except General (in any case) as a new UpdateConfiguration. SaveAs writes the whole file
 * back, General included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.AutoUpdater.Communications;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Settings
{
  /// <summary>
  /// The updates of an updates file (ini format; every section but General is an update).
  /// </summary>
  internal class UpdateConfigurationCollection : IEnumerable<UpdateConfiguration>
  {
    private const string GENERAL = "General";

    private readonly IniFile _IniFile;

    private UpdateConfigurationCollection(IniFile iniFile)
    {
      this._IniFile = iniFile;
    }

    public static UpdateConfigurationCollection Load(FileInfo file)
    {
      return new UpdateConfigurationCollection(IniFile.Read(file));
    }

    /// <summary>
    /// Downloads and reads the updates file at the URI.
    /// </summary>
    public static UpdateConfigurationCollection Load(string uri)
    {
      // IniFile.Read consumes the whole stream before it is disposed, so nothing reads it
      // afterwards.
      using (MemoryStream stream = new MemoryStream())
      {
        WebHelper.DownloadToStream(new Uri(uri), stream, null);
        // The download leaves the position at the end; without the rewind the reader would find no
        // lines.
        stream.Position = 0;
        return new UpdateConfigurationCollection(IniFile.Read(new StreamReader(stream)));
      }
    }

    public IEnumerator<UpdateConfiguration> GetEnumerator()
    {
      // Lazily built, so each enumeration creates fresh UpdateConfiguration objects and parses
      // AutoCloseApplication again.
      return this._IniFile.Where(section => !section.Key.Equals(GENERAL, StringComparison.OrdinalIgnoreCase))
        .Select(section => new UpdateConfiguration(section.Key, section.Value)).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    public void SaveAs(FileInfo file)
    {
      this._IniFile.SaveAs(file);
    }
  }
}
