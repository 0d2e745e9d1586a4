/*
 * Holds the desktop client's configuration and environment facts in one static class. Settings
 * come from the application configuration file's appSettings section and are placed in a
 * case-insensitive dictionary. In that dictionary, listed keys are Base64-decoded and decrypted,
 * and %%%Key%%% references are expanded. Typed properties read from that dictionary and throw when
 * a required key is missing. Folder, device and hardware facts are computed on first read and
 * cached in static fields, and folders are created as needed. Shutdown goes through
 * OnApplicationClosing, which raises ApplicationClosing once, whether the app domain unloads or
 * CloseApplication is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Native;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Collections.ReadOnly;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Utilities
{
  [SuppressMessage("Microsoft.Naming", "CA1724", Justification = "System naming collision accepted")]
  public static class AppConfig
  {
    public static event EventHandler ApplicationClosing;
    private const String BACKUP_TO_REMOVABLE_KEY = "BackupToRemovable";
    private const String CUSTOMER_KEY = "Customer";
    private const String ENVIRONMENT_KEY = "Environment";
    /// <summary>
    /// Settings whose stored values are Base64 ciphertext. GetFinalAppSettings matches them
    /// case-insensitively and replaces each with its decrypted text.
    /// </summary>
    private static readonly String[] _DecryptKeys = { "DbPwd" };
    /// <summary>
    /// Marker placed on both sides of a reference to another setting, as in %%%Key%%%;
    /// ReplaceSpecialSettingValues expands it.
    /// </summary>
    private const String REPLACE_SETTING_KEY = "%%%";
    private const String SUPPORTED_LOCALE_CODES_KEY = "SupportedLocaleCodes";
    private const String TIME_ZONE_KEY = "TimeZone";
    private const String VERSION_KEY = "Version";

    private static bool _IsDesignModeSet;
    private static bool _IsDesignMode;
    private static bool _GotUseTouchKeyboard;
    private static bool _GotIsTablet;
    private static bool _UseTouchKeyboard;
    private static bool _IsTablet;
    private static String _DeviceName;
    private static String _BaseUrl;
    private static String _AppPath;
    private static String _LogPath;
    private static String _DataPath;
    /// <summary>
    /// OnApplicationClosing sets this so ApplicationClosing is raised at most once.
    /// </summary>
    private static Boolean _IsApplicationClosing = false;

    public static Boolean IsDesignMode
    {
      get
      {
        EnsureIsDesignMode();
        return _IsDesignMode;
      }
    }

    public static bool UseTouchKeyboard
    {
      get
      {
        if (!_GotUseTouchKeyboard)
        {
          // True when Win32 reports no physical keyboard. It is computed on the first read only,
          // so a keyboard attached later is not noticed.
          _UseTouchKeyboard = !Win32.HasPhysicalKeyboard;
          _GotUseTouchKeyboard = true;
        }

        return _UseTouchKeyboard;
      }
    }

    public static bool IsTablet
    {
      get
      {
        if (!_GotIsTablet)
        {
          _IsTablet = Win32.IsTabletDevice;
          _GotIsTablet = true;
        }

        return _IsTablet;
      }
    }

    public static Boolean IsApplicationClosing
    {
      get => _IsApplicationClosing;
      private set => _IsApplicationClosing = value;
    }

    public static IReadOnlyDictionary<String, String> AppSettings
    {
      get { return _AppSettings.Value.AsReadOnly(); }
    }

    public static String CustomerName
    {
      get { return GetAppSetting(CUSTOMER_KEY); }
    }

    public static IReadOnlyList<CultureInfo> SupportedLocales
    {
      // Example: "en,FR" is lower-cased to "en,fr" and each comma-separated code is passed to
      // Locale.Parse. A missing setting throws from GetAppSetting.
      get { return GetAppSetting(SUPPORTED_LOCALE_CODES_KEY).ToLowerInvariant().Split(',').Select(Locale.Parse).AsReadOnlyList(); }
    }

    public static String Environment
    {
      get { return GetAppSetting(ENVIRONMENT_KEY); }
    }

    public static String DeviceName
    {
      get
      {
        EnsureDeviceName();
        return _DeviceName;
      }
    }

    public static String BaseUrl
    {
      get
      {
        EnsureBaseUrl();
        return _BaseUrl;
      }
    }

    public static Uri BaseUri
    {
      // Throws UriFormatException when BaseUrl is not an absolute URI.
      get { return new Uri(BaseUrl, UriKind.Absolute); }
    }

    /// <summary>
    /// This program is the laptop (desktop) client.
    /// </summary>
    public static Platform CurrentPlatform
    {
      get { return Platform.Laptop; }
    }

    public static System.Drawing.Color ApplicationBackgroundColor
    {
      get { return System.Drawing.SystemColors.Control; }
    }

    public static Uri InternetUri
    {
      // The site that tells whether the internet is reachable; the InternetURL setting, else Google.
      get { String value; return new Uri(TryGetAppSetting("InternetURL", out value) ? value : "http://www.google.com/", UriKind.Absolute); }
    }

    public static String TimeZone
    {
      get { return GetAppSetting(TIME_ZONE_KEY); }
    }

    public static ApplicationTimeZone ApplicationTimeZone
    {
      get { return EnumHelper.Parse<ApplicationTimeZone>(TimeZone, true); }
    }

    public static ApplicationTimeZone ServerTimeZone
    {
      get { return ApplicationTimeZone.Central; }
    }

    public static Version Version
    {
      get { return VersionConverter.Parse(GetAppSetting(VERSION_KEY)); }
    }

    public static String AppPath
    {
      get
      {
        EnsureAppPath();
        return _AppPath;
      }
    }

    public static String LogPath
    {
      get
      {
        EnsureLogPath();
        return _LogPath;
      }
    }

    public static String DataPath
    {
      get
      {
        EnsureDataPath();
        return _DataPath;
      }
    }

    public static DirectoryInfo AppDirectory
    {
      get { return new DirectoryInfo(AppPath); }
    }

    public static DirectoryInfo LogDirectory
    {
      get { return new DirectoryInfo(LogPath); }
    }

    public static DirectoryInfo DataDirectory
    {
      get { return new DirectoryInfo(DataPath); }
    }

    public static String BackupPath
    {
      get
      {
        var backupPath = default(String);
        String settingValue;
        // Removable drives are tried only when the setting exists and parses as true.
        // Boolean.Parse throws FormatException for any text other than true or false.
        if (TryGetAppSetting(BACKUP_TO_REMOVABLE_KEY, out settingValue) && Boolean.Parse(settingValue))
        {
          var drives = DriveInfo.GetDrives();
          // The loop has no break, so when several removable drives are ready the last one
          // enumerated wins; each drive found is logged.
          foreach (var drive in drives)
          {
            if ((drive.DriveType == DriveType.Removable) && drive.IsReady)
            {
              backupPath = drive.RootDirectory.FullName;
              Log.Add("Found removable backup: " + backupPath, LogMessageType.Normal);
            }
          }

          // Falls back to the Backup folder under DataPath when no ready removable drive was
          // found.
          if (String.IsNullOrEmpty(backupPath) || !Directory.Exists(backupPath))
          {
            backupPath = FallbackBackupPath;
          }
        }
        else
        {
          backupPath = FallbackBackupPath;
        }

        // Creates the chosen folder if it is absent, so the returned path exists.
        EnsureExists(backupPath);
        return backupPath;
      }
    }

    public static DirectoryInfo BackupDirectory
    {
      get { return new DirectoryInfo(BackupPath); }
    }

    public static String FallbackBackupPath
    {
      get
      {
        // Under DataPath, e.g. <CommonApplicationData>\digiTICKET\Backup; the folder is created if
        // it is missing.
        var backupPath = Path.Combine(DataPath, "Backup");
        EnsureExists(backupPath);
        return backupPath;
      }
    }

    public static DirectoryInfo FallbackBackupDirectory
    {
      get { return new DirectoryInfo(FallbackBackupPath); }
    }

    /// <summary>
    /// Every setting lookup reads from this. GetFinalAppSettings is the factory that builds the
    /// dictionary behind Value, and AddAppSetting writes into that same dictionary.
    /// </summary>
    private static OnDemand<IDictionary<String, String>> _AppSettings = new OnDemand<IDictionary<String, String>>(GetFinalAppSettings);

    private static void EnsureAppPath()
    {
      if (_AppPath == null)
      {
        // The folder of the executing assembly's first module, i.e. where this library's file is
        // loaded from.
        var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        EnsureExists(path);
        _AppPath = path;
      }
    }

    private static void EnsureBaseUrl()
    {
      if (_BaseUrl == null)
      {
        String url;
        // Example: Customer "Zoo" and Environment "Live" look up the key Zoo_Live first, then fall
        // back to the key Live itself. GetAppSetting throws when neither exists. The result is
        // cached after the first read.
        _BaseUrl = TryGetAppSetting(CustomerName + '_' + Environment, out url) ? url : GetAppSetting(Environment);
      }
    }

    private static void EnsureDataPath()
    {
      if (_DataPath == null)
      {
        // <CommonApplicationData>\digiTICKET, a machine-wide folder shared by all users; created
        // on first read.
        var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "digiTICKET");
        EnsureExists(path);
        _DataPath = path;
      }
    }

    private static void EnsureDeviceName()
    {
      if (_DeviceName == null)
      {
        // Built as L-<machine name>-<hardware id> with invariant formatting, then cached for later
        // reads.
        _DeviceName = String.Format(CultureInfo.InvariantCulture, "L-{0}-{1:n}", System.Environment.MachineName, Win32.GetHardwareId());
      }
    }

    private static void EnsureExists(String path)
    {
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
    }

    private static void EnsureIsDesignMode()
    {
      if (!_IsDesignModeSet)
      {
        // Design mode is inferred from the assembly being loaded from a path containing
        // "VisualStudio", as when a designer hosts it. A null Location is treated as empty, so it
        // reads as not design mode.
        _IsDesignMode = (Assembly.GetExecutingAssembly().Location ?? String.Empty).Contains("VisualStudio");
        _IsDesignModeSet = true;
      }
    }

    private static void EnsureLogPath()
    {
      if (_LogPath == null)
      {
        var path = DataPath;
        // Logs lives under DataPath, i.e. <CommonApplicationData>\digiTICKET\Logs.
        var logPath = Path.Combine(path, "Logs");
        EnsureExists(logPath);
        _LogPath = logPath;
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031", Justification = "General exception handling desired here")]
    private static IDictionary<String, String> GetFinalAppSettings()
    {
      IDictionary<String, String> finalAppSettings;
      // In a designer only SupportedLocaleCodes=en exists, so reading any other required setting
      // throws, and no shutdown hook is registered.
      if (IsDesignMode)
      {
        finalAppSettings = new Dictionary<String, String>(StringComparer.CurrentCultureIgnoreCase)
          {
            { SUPPORTED_LOCALE_CODES_KEY, "en" },
          };
      }
      else
      {
        // Hooks DomainUnload so ApplicationClosing is raised even when the app ends without
        // CloseApplication.
        ListenForAppShutdown();
        // With the case-insensitive comparer, "customer" and "Customer" hit the same entry. Two
        // config keys that differ only by case make Add throw, and the catch below wraps that.
        finalAppSettings = new Dictionary<String, String>(StringComparer.CurrentCultureIgnoreCase);

        try
        {
          // ReSharper disable PossibleNullReferenceException
          var appSettings = ConfigurationManager.AppSettings;
          // ReSharper restore PossibleNullReferenceException
          foreach (String key in appSettings.Keys)
          {
            var settingValue = appSettings[key];
            // Listed keys hold Base64 ciphertext. The value is decoded, decrypted with the fixed
            // password and salt, and then turned back into text with digiTICKETEncoding.
            if (_DecryptKeys.Contains(key, StringComparer.CurrentCultureIgnoreCase))
            {
              var buffer = Convert.FromBase64String(settingValue);
              var decryptedBuffer = VellalorCryptoTransformProvider.Default.Decrypt("<SETTINGS_DECRYPTION_PASSWORD>", "<SETTINGS_DECRYPTION_SALT>", buffer, 0, buffer.Length);
              settingValue = digiTICKETEncoding.Default.GetString(decryptedBuffer, 0, decryptedBuffer.Length);
            }

            finalAppSettings.Add(key, settingValue);
          }
        }
        catch (Exception ex)
        {
          // Any read, decode, decrypt or duplicate-key failure surfaces as one
          // InvalidOperationException, with the cause as the inner exception.
          throw new InvalidOperationException("Unable to read application configuration.", ex);
        }

        // Runs outside the try, so reference errors are not wrapped. It works on the decrypted
        // values.
        ReplaceSpecialSettingValues(finalAppSettings);
      }

      return finalAppSettings;
    }

    /// <summary>
    /// Expands %%%Key%%% references in place by splitting each value into literal text and
    /// looked-up values. Example: Url = "%%%Host%%%/api" and Host = "x.org" give the pieces "x.org"
    /// and "/api", so Url becomes "x.org/api". The outer loop repeats while any value still held a
    /// marker, so a looked-up value that itself contains references is expanded on a later pass.
    /// </summary>
    private static void ReplaceSpecialSettingValues(IDictionary<String, String> settings)
    {
      var processed = new List<KeyValuePair<String, String>>();
      do
      {
        processed.Clear();
        // New values are collected in processed and written after the scan, because assigning into
        // settings while enumerating it would break the enumeration.
        foreach (KeyValuePair<String, String> setting in settings.Where(x => x.Value.Contains(REPLACE_SETTING_KEY, StringComparison.Ordinal)))
        {
          var settingToUpdate = setting;
          var pieces = new List<String>();
          var startIndex = 0;
          Int32 endIndex;
          while ((endIndex = settingToUpdate.Value.IndexOf(REPLACE_SETTING_KEY, startIndex, StringComparison.Ordinal)) > -1)
          {
            // Skips empty literal text, e.g. when a value begins with the marker or two references
            // sit side by side.
            if (endIndex > startIndex)
            {
              pieces.Add(settingToUpdate.Value.Substring(startIndex, endIndex - startIndex));
            }

            startIndex = endIndex + REPLACE_SETTING_KEY.Length;
            endIndex = settingToUpdate.Value.IndexOf(REPLACE_SETTING_KEY, startIndex, StringComparison.Ordinal);

            // An opening marker with no closing marker throws.
            if (endIndex == -1)
            {
              throw new InvalidOperationException();
            }

            var replacementKey = settingToUpdate.Value.Substring(startIndex, endIndex - startIndex);
            // The key lookup is case-insensitive; an unknown key throws KeyNotFoundException from
            // the dictionary indexer.
            pieces.Add(settings[replacementKey]);

            startIndex = endIndex + REPLACE_SETTING_KEY.Length;
          }

          // Keeps any text after the last closing marker.
          if (startIndex < settingToUpdate.Value.Length)
          {
            pieces.Add(settingToUpdate.Value.Substring(startIndex));
          }

          processed.Add(new KeyValuePair<String, String>(settingToUpdate.Key, String.Join(String.Empty, pieces.ToArray())));
        }

        foreach (var newSetting in processed)
        {
          var newSettingToAdd = newSetting;
          settings[newSettingToAdd.Key] = newSettingToAdd.Value;
        }
      } while (processed.Count > 0);
    }

    /// <summary>
    /// Adds only when the key is absent (compared case-insensitively). A setting that already
    /// exists keeps its value, and the call is silently ignored.
    /// </summary>
    public static void AddAppSetting(String key, String value)
    {
      if (!_AppSettings.Value.ContainsKey(key))
      {
        _AppSettings.Value.Add(key, value);
      }
    }

    private static void ListenForAppShutdown()
    {
      AppDomain.CurrentDomain.DomainUnload += OnAppShutdown;
    }

    private static void OnAppShutdown(Object sender, EventArgs e)
    {
      OnApplicationClosing(false);
    }

    /// <summary>
    /// Public exit path: logs, raises ApplicationClosing, then forces the WinForms application to
    /// exit.
    /// </summary>
    public static void CloseApplication()
    {
      Log.Add("AppConfig.CloseApplication", LogMessageType.Normal);
      OnApplicationClosing(true);
    }

    private static void OnApplicationClosing(Boolean forceExit)
    {
      // The guard makes repeat calls do nothing, including a later DomainUnload after
      // CloseApplication.
      if (!IsApplicationClosing)
      {
        IsApplicationClosing = true;
        if (ApplicationClosing != null)
        {
          // Handlers receive a null sender because the class is static.
          ApplicationClosing(null, EventArgs.Empty);
        }

        // Only CloseApplication passes true; the DomainUnload path passes false, so no exit is
        // forced there.
        if (forceExit)
        {
          ForceApplicationToExit();
        }
      }
    }

    private static void ForceApplicationToExit()
    {
      Application.Exit();
      if (!ProcessHelper.IsApplicationAlreadyRunning)
      {
        Application.DoEvents();
      }
    }

    public static Boolean IsEnvironmentLive()
    {
      // Case-insensitive match against the Environment setting; throws when that setting is
      // missing.
      return Environment.Equals("Live", StringComparison.OrdinalIgnoreCase);
    }

    public static Boolean IsEnvironmentStaging()
    {
      return Environment.Equals("Staging", StringComparison.OrdinalIgnoreCase);
    }

    public static Boolean IsEnvironmentTesting()
    {
      return Environment.Equals("Testing", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Required-setting lookup: unlike TryGetAppSetting, a missing key throws
    /// InvalidOperationException naming the key.
    /// </summary>
    private static String GetAppSetting(String key)
    {
      String value;
      if (!TryGetAppSetting(key, out value))
      {
        throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Configuration setting '{0}' does not exist", key));
      }

      return value;
    }

    internal static Boolean TryGetAppSetting(String key, out String value)
    {
      return _AppSettings.Value.TryGetValue(key, out value);
    }

    public static DirectoryInfo GetBackupRootDirectory(String backupType)
    {
      // The folder name is <type>Backup on Live and <type>Backup(<Environment>) elsewhere, e.g.
      // SalesBackup(Testing); it is created if absent.
      var backupTypeDirectory = BackupDirectory.GetDirectory(String.Format(CultureInfo.InvariantCulture, "{0}Backup{1}", backupType, IsEnvironmentLive() ? String.Empty : String.Format(CultureInfo.InvariantCulture, "({0})", Environment)));
      backupTypeDirectory.EnsureExists();
      return backupTypeDirectory;
    }

    public static DirectoryInfo GetBackupDirectoryForUser(String backupType, String userName)
    {
      // <backup root>\<userName>, created if absent.
      var userDirectory = GetBackupRootDirectory(backupType).GetDirectory(userName);
      userDirectory.EnsureExists();
      return userDirectory;
    }
  }
}
