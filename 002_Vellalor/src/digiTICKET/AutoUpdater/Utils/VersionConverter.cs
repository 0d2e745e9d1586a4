using System;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  internal static class VersionConverter
  {
    /// <summary>
    /// Parses two to four dotted numbers; missing parts read as 0, so "1.2" equals "1.2.0.0".
    /// </summary>
    public static Version Parse(string value)
    {
      Version result;
      if (!VersionCF.TryParse(value, out result))
      {
        throw new FormatException(string.Format("Invalid version '{0}'", value));
      }
      return result;
    }
  }
}
