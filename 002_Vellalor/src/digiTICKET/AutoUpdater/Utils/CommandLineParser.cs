/*
 * Splits a command-line string into arguments using Windows-style quoting. Whitespace outside
 * quotes ends an argument, double quotes toggle quoting without being kept, and backslashes count
 * as escapes only when a quote follows them. For example, a\\"b c" becomes the single argument a\b
 * c. Null or empty input yields an empty array.
 */
#region Imported modules

using System;
using System.Collections.Generic;
using System.Text;

#endregion // Imported modules

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  /// <summary>
  /// Class used to parse command line arguments.
  /// </summary>
  internal static class CommandLineParser
  {
    #region Public static methods

    /// <summary>
    /// Parses the specified command line.
    /// </summary>
    /// <param name="commandLine">The command line.</param>
    /// <returns></returns>
    public static string[] Parse(string commandLine)
    {
      List<string> args = new List<string>();
      if (!String.IsNullOrEmpty(commandLine))
      {
        int len = commandLine.Length;
        int pos = -1;
        var arg = new StringBuilder();
        // Counts consecutive backslashes just read; every character other than a backslash resets
        // it to 0 at the top of the loop.
        int backslashCount = 0;
        bool quoted = false; ;
        while (++pos < len)
        {
          int oldBackSlashCount = backslashCount;
          backslashCount = 0;
          char c = commandLine[pos];
          if ((!quoted) && Char.IsWhiteSpace(c))
          {
            // An argument is emitted only if non-empty, so a bare "" pair produces no argument and
            // runs of spaces produce nothing.
            if (arg.Length > 0)
            {
              args.Add(arg.ToString());
              arg.Length = 0;
            }
          }
          else
          {
            switch (c)
            {
              case '"':
                if (oldBackSlashCount > 0)
                {
                  if (oldBackSlashCount % 2 == 0)
                  {
                    // An even run of backslashes before a quote keeps half of them and the quote
                    // toggles quoting. For example, four backslashes become two.
                    arg.Length -= oldBackSlashCount / 2;
                    quoted = !quoted;
                  }
                  else
                  {
                    // An odd run keeps (n-1)/2 backslashes plus a literal quote. For example, \"
                    // becomes " and \\\" becomes \".
                    arg.Length -= (oldBackSlashCount + 1) / 2;
                    arg.Append(c);
                  }
                }
                else
                {
                  quoted = !quoted;
                }
                break;
              case '\\':
                // Backslashes are appended eagerly and trimmed later only if a quote follows, so
                // a\b stays a\b.
                backslashCount = oldBackSlashCount + 1;
                arg.Append(c);
                break;
              default:
                arg.Append(c);
                break;
            }
          }
        }
        // Flushes the final argument, which has no trailing whitespace to end it; an unclosed
        // quote just runs to the end of the string.
        if (arg.Length > 0)
        {
          args.Add(arg.ToString());
        }
      }
      return args.ToArray();
    }

    #endregion // Public static methods
  }
}
