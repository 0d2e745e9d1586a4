/*
 * Read fills the dictionary line by line, tracking the current section. SaveAs writes sections and
 * pairs back in stored order, so comments, blank lines and lines before the first section are lost
 * on a round trip.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  /// <summary>
  /// A Windows ini file: [Section] lines, then key=value lines; ';' and '#' start comments.
  /// Section and key names ignore case; order is kept; a repeated key keeps its last value.
  /// </summary>
  internal class IniFile : OrderPreservingDictionary<string, OrderPreservingDictionary<string, string>>
  {
    public IniFile()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    public static IniFile Read(FileInfo file)
    {
      using (TextReader reader = file.OpenText())
      {
        return Read(reader);
      }
    }

    public static IniFile Read(TextReader reader)
    {
      IniFile result = new IniFile();
      OrderPreservingDictionary<string, string> section = null;
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        line = line.Trim();
        int equals = line.IndexOf('=');
        if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
        {
          section = new OrderPreservingDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
          // A repeated section header replaces the earlier section, dropping its keys.
          result[line.Substring(1, line.Length - 2).Trim()] = section;
        }
        else if (section != null && equals > 0 && line[0] != ';' && line[0] != '#')
        {
          section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
        }
      }
      return result;
    }

    public void SaveAs(FileInfo file)
    {
      // false overwrites any existing file rather than appending to it.
      using (TextWriter writer = new StreamWriter(file.FullName, false))
      {
        foreach (var section in this)
        {
          writer.WriteLine("[{0}]", section.Key);
          foreach (var pair in section.Value)
          {
            writer.WriteLine("{0}={1}", pair.Key, pair.Value);
          }
          writer.WriteLine();
        }
      }
    }
  }
}
