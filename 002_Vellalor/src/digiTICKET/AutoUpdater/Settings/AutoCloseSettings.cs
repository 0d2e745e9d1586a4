/*
 * Parses an auto-close setting of the form "apps;x;restart", where apps is a '|'-separated list of
 * application entries. Each entry yields a process name: the text after its last ']' up to the
 * first '.'. For example, "[C:\App]Foo.exe|Bar;x;AutoRestart" gives Applications
 * ["[C:\App]Foo.exe","Bar"], ProcessNames ["Foo","Bar"] and AutoRestart true. Any failure,
 * including a wrong part count or null input, is logged and swallowed, and the partly filled
 * result is returned.
 */
#region Imported modules

using System;
using System.Linq;

using Debug = System.Diagnostics.Debug;
#endregion // Imported modules

namespace Vellalor.digiTICKET.AutoUpdater.Settings
{
  public class AutoCloseSettings
  {
    /// <summary>
    /// Shared by all instances and overwritten with the application list of the most recent
    /// successful split.
    /// </summary>
    public static string[] Apps;
    public string[] Applications { get;  private set; }
    public string[] ProcessNames { get;  private set; }
    public bool AutoRestart { get;  private set; }
    public static AutoCloseSettings Parse(string value)
    {
      var result = new AutoCloseSettings();
      try
      {
        string[] valuesCollection = value.Split(';');
        // This throw is caught by the method's own catch, so callers get a result whose
        // Applications and ProcessNames are null.
        if (valuesCollection.Length != 3)
        {
          Log.Add(string.Format("EXCEPTION : Invalid AutoCloseApplication value : {0}", value), LogMessageType.Debug);
          throw new InvalidOperationException(string.Format("Invalid AutoCloseApplication value : {0}", value));
        }
        // Entries are trimmed, and blank ones are dropped so that a trailing '|' adds no empty
        // application.
        var appcollection = valuesCollection[0].Split('|').Select(application => application.Trim()).Where(app => app != string.Empty).ToList();
        result.Applications = appcollection.ToArray();
        Apps = result.Applications;
        
        result.ProcessNames = new string[appcollection.Count];
        if (valuesCollection[valuesCollection.Length - 1].Equals("AlwaysRestart"))
        {
          result.AutoRestart = true;
        }
        else
        {
          result.AutoRestart = false;
        }
        for(int i = 0 ; i < appcollection.Count ; i ++)
        {
          var application = appcollection[i];
          var closeBracketPosition = application.LastIndexOf(']');
          // An entry without ']' is kept whole, extension included; "Bar.exe" with no bracket
          // stays "Bar.exe".
          if (closeBracketPosition > -1)
          {
            application = application.Substring(closeBracketPosition + 1); 
            if (application.Contains("."))
              application = application.Split('.')[0];
          }
          result.ProcessNames[i] = application;
        }
        // Restart is enabled by either "AlwaysRestart" (exact case, checked above) or
        // "AutoRestart" in any case; any other text leaves it false.
        if (valuesCollection[2].Equals("AutoRestart", StringComparison.OrdinalIgnoreCase))
        {
          result.AutoRestart = true;
        }
      }
      catch (Exception ex)
      {
        Log.Add(string.Format("EXCEPTION in AutoCloseSettings : {0}", ex), LogMessageType.Debug);
      } 
      return result;
      
    }
  }
}
