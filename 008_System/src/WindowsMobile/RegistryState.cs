/*
 * Watches a registry value and raises Changed when it meets a comparison condition built from
 * ComparisonType, ComparisonValue and BitMask. A transient registration is tied to a hidden
 * notification window and ends when the object is disposed or loses its last handler. A persistent
 * one is stored under SYSTEM\NOTIFICATIONS by launch id, can launch an application, and can be
 * reloaded by a later instance. The notification window forwards each change to
 * OnNotificationWindowChanged, which re-reads the current value. The comparison settings can only
 * be changed before either kind of registration exists.
 */
namespace System.WindowsMobile
{
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Native;
    using System.Runtime.InteropServices;

    public class RegistryState : StateBase
    {
        /// <summary>
        /// Passed to RegistryNotifyApp together with the notification window's name when
        /// registering persistently.
        /// </summary>
        internal const string NETCF_CLASS_NAME = "#NETCF_AGL_MSG_";
        /// <summary>
        /// Key path under HKEY_LOCAL_MACHINE; Load and IsApplicationLauncherEnabled append the
        /// launch id to find a persistent registration.
        /// </summary>
        internal const string NOTIFICATION_LOCATION = @"SYSTEM\NOTIFICATIONS\";
        private string _ApplicationArguments;
        private string _ApplicationLaunchId;
        private string _ApplicationToLaunch;
        private int _BitMask;
        private StatusComparisonType _ComparisonType;
        private object _ComparisonValue;
        private NotificationWindow _NotificationWindow;
        /// <summary>
        /// Non-null while a transient registration is active. UnregisterTransient disposes and
        /// clears it.
        /// </summary>
        private SafeHandle _NotifyHandle;
        private bool _Persistent;
        private bool _UseCustomMessagePump;
        /// <summary>
        /// Filled lazily by GetValueKind, or earlier by the first successful GetRegistryValue, and
        /// used when writing CurrentValue.
        /// </summary>
        private OnDemand<RegistryValueKind> _ValueKind;

        public override string ApplicationArguments
        {
            get
            {
                return this._ApplicationArguments;
            }
        }

        public override string ApplicationLaunchId
        {
            get
            {
                return this._ApplicationLaunchId;
            }
        }

        public override string ApplicationToLaunch
        {
            get
            {
                return this._ApplicationToLaunch;
            }
        }

        public override int BitMask
        {
            get
            {
                return this._BitMask;
            }
            set
            {
                // Throws once a transient or persistent registration exists.
                this.ValidateChangeableComparisonState();
                this._BitMask = value;
            }
        }

        public override StatusComparisonType ComparisonType
        {
            get
            {
                return this._ComparisonType;
            }
            set
            {
                this.ValidateChangeableComparisonState();
                this._ComparisonType = value;
            }
        }

        public override object ComparisonValue
        {
            get
            {
                return this._ComparisonValue;
            }
            set
            {
                this.ValidateChangeableComparisonState();
                this._ComparisonValue = value;
            }
        }

        /// <summary>
        /// Reads and writes the live registry value on every access, without caching.
        /// </summary>
        public override object CurrentValue
        {
            get
            {
                return this.GetRegistryValue();
            }
            set
            {
                this.SetRegistryValue(value);
            }
        }

        public string Key { get; private set; }

        public string ValueName { get; private set; }

        private RegistryValueKind ValueKind
        {
            get
            {
                return this._ValueKind.Value;
            }
        }

        /// <summary>
        /// Both public constructor families chain here, so the lazy value kind is always set up.
        /// </summary>
        private RegistryState()
        {
            this._ValueKind = new OnDemand<RegistryValueKind>(new Func<RegistryValueKind>(this.GetValueKind));
        }

        /// <summary>
        /// When a registration exists for the id, its settings are loaded and the object becomes
        /// persistent. Otherwise Key stays null, so CurrentValue reads return null and writes do
        /// nothing.
        /// </summary>
        public RegistryState(string applicationLaunchId, bool useFormThread)
            : this()
        {
            this._UseCustomMessagePump = false;
            if (IsApplicationLauncherEnabled(applicationLaunchId))
            {
                this.Load(applicationLaunchId);
                // Set only after Load, because Load assigns ComparisonValue, BitMask and
                // ComparisonType through their setters, which would throw if _Persistent were
                // already true.
                this._Persistent = true;
                this._UseCustomMessagePump = !useFormThread;
            }
        }

        public RegistryState(string applicationLaunchId)
            : this(applicationLaunchId, true)
        {
        }

        public RegistryState(string key, string valueName)
            : this(key, valueName, true)
        {
        }

        public RegistryState(string key, string valueName, bool useFormThread)
            : this()
        {
            this._UseCustomMessagePump = !useFormThread;
            this.Key = key;
            this.ValueName = valueName;
        }

        private RegistryValueKind GetValueKind()
        {
            RegistryValueKind result;
            Win32.RegQueryValueEx(this.Key, this.ValueName, out result);
            return result;
        }

        /// <summary>
        /// Persistent: only names the window with the launch id, since the system registration
        /// already exists. Transient: creates the window-targeted notification.
        /// </summary>
        protected override void OnFirstChangedAdded()
        {
            this.EnsureNotificationWindow(null);
            if (this._Persistent)
            {
                this._NotificationWindow.SetWindowName(this._ApplicationLaunchId);
            }
            else
            {
                this.RegisterTransient();
            }
        }

        /// <summary>
        /// A persistent registration is left in the registry; only the window and any transient
        /// handle are released.
        /// </summary>
        protected override void OnLastChangedRemoved()
        {
            if (this._NotificationWindow != null)
            {
                this._NotificationWindow.Dispose();
                this._NotificationWindow = null;
            }
            if (!this._Persistent)
            {
                this.UnregisterTransient();
            }
        }

        /// <summary>
        /// The caller owns both returned handles; the register methods dispose them with using
        /// blocks right after the native call.
        /// </summary>
        private void CreateConditionPointers(out SafeHandle condition, out SafeHandle allocatedString)
        {
            condition = Win32.CreateNotificationCondition((COMPARISONTYPE)((int)this.ComparisonType), this.ComparisonValue, this.BitMask, out allocatedString);
        }

        /// <summary>
        /// Disables the application launch functionality of this state object.
        /// </summary>
        public override void DisableApplicationLauncher()
        {
            // Registers transient monitoring before stopping the persistent registration. Does
            // nothing when no launch id was ever set.
            if (this._ApplicationLaunchId != null)
            {
                this.RegisterTransient();
                UnregisterPersistent(this.ApplicationLaunchId);
                this._Persistent = false;
            }
        }

        public override void EnableApplicationLauncher(string applicationLaunchId)
        {
            // Uses this module's file name and no arguments.
            this.EnableApplicationLauncher(applicationLaunchId, Win32.GetModuleFileName(), string.Empty);
        }

        public override void EnableApplicationLauncher(string applicationLaunchId, string applicationFileName)
        {
            this.EnableApplicationLauncher(applicationLaunchId, applicationFileName, string.Empty);
        }

        /// <summary>
        /// Enables application launching for this state object. The state object will
        /// launch the previously-registered application /app arg when the state change occurs.
        /// </summary>
        /// <param name="applicationLaunchId">
        /// The unique key that gets used in the registry to launch apps. Naming scheme
        /// I use is ApplicationID #-> ChangeEvent eg MyCampanyID.Application1.BatteryLevel
        /// </param>
        /// <param name="applicationFileName">
        /// The fully-qualified file name of the application to launch. If this value
        /// is not specified, the path of the current application (including the current
        /// process command line) is used.
        /// </param>
        public override void EnableApplicationLauncher(string applicationLaunchId, string applicationFileName, string arguments)
        {
            // Drops the transient handle after registering persistently, so the two kinds are not
            // both active.
            this._ApplicationLaunchId = applicationLaunchId;
            this._ApplicationToLaunch = applicationFileName;
            this._ApplicationArguments = arguments;
            this.RegisterPersistent(applicationLaunchId, applicationFileName, arguments);
            this.UnregisterTransient();
        }

        protected override void Dispose(bool disposing)
        {
            // The persistent registration survives disposal so it can still launch the application
            // later.
            if ((this._NotifyHandle != null) && !this._Persistent)
            {
                this.UnregisterTransient();
            }
            if (this._NotificationWindow != null)
            {
                this._NotificationWindow.Dispose();
                this._NotificationWindow = null;
            }
        }

        /// <summary>
        /// Returns null for a missing key or on any exception. The kind reported by the first
        /// successful read is stored, so later writes skip a separate query.
        /// </summary>
        private object GetRegistryValue()
        {
            try
            {
                if (string.IsNullOrEmpty(this.Key))
                {
                    return null;
                }
                RegistryValueKind valueKind;
                var result = Win32.RegQueryValueEx(this.Key, this.ValueName, out valueKind);
                if (!this._ValueKind.ValueKnown)
                {
                    this._ValueKind.Value = valueKind;
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reading ValueKind may trigger GetValueKind if no read has happened yet.
        /// </summary>
        private void SetRegistryValue(object value)
        {
            if (!string.IsNullOrEmpty(this.Key))
            {
                Win32.RegSetValueEx(this.Key, this.ValueName, this.ValueKind, value);
            }
        }

        /// <summary>
        /// Only values present in the stored registration override the defaults. A missing "HKEY"
        /// value gives an empty key prefix.
        /// </summary>
        private void Load(string applicationLaunchId)
        {
            SafeHandle hkey;
            if (Win32.RegTryOpenKeyEx(Win32.HKEY_LOCAL_MACHINE, NOTIFICATION_LOCATION + applicationLaunchId, 0, out hkey))
            {
                this._ApplicationLaunchId = applicationLaunchId;
                var rootKey = Win32.RegQueryValueEx(hkey, "HKEY");
                var conditionKeyPrefix = rootKey != null ? Win32.GetSystemKeyName(new IntPtr((int) rootKey)) : string.Empty;
                this.Key = conditionKeyPrefix + (string)Win32.RegQueryValueEx(hkey, "Key");
                this.ValueName = (string)Win32.RegQueryValueEx(hkey, "Value Name");
                object conditionalTarget = Win32.RegQueryValueEx(hkey, "Conditional Target");
                if (conditionalTarget != null)
                {
                    this.ComparisonValue = conditionalTarget;
                }
                var mask = Win32.RegQueryValueEx(hkey, "Conditional Mask");
                if (mask != null)
                {
                    this.BitMask = (int) mask;
                }
                var comparison = Win32.RegQueryValueEx(hkey, "Conditional Comparison");
                if (comparison != null)
                {
                    this.ComparisonType = (StatusComparisonType) comparison;
                }
                object application = Win32.RegQueryValueEx(hkey, "Application");
                if (application != null)
                {
                    this._ApplicationArguments = string.Empty;
                    var commandLine = (string) application;
                    // Splits the stored command line. For example, "\"\\My App\\a.exe\" -s" gives
                    // file \My App\a.exe and arguments "-s", while "a.exe -s" splits at the first
                    // space. A leading quote with no closing quote throws.
                    if (commandLine.StartsWith("\""))
                    {
                        int index = commandLine.IndexOf('"', 1);
                        if (index == -1)
                        {
                            throw new ArgumentException("Only one quote found in application");
                        }
                        this._ApplicationToLaunch = commandLine.Substring(1, index - 1);
                        if (commandLine.Length > (index + 1))
                        {
                            this._ApplicationArguments = commandLine.Substring(index + 1).Trim();
                        }
                    }
                    else
                    {
                        int spaceIndex = commandLine.IndexOf(' ');
                        if (spaceIndex == -1)
                        {
                            this._ApplicationToLaunch = commandLine;
                        }
                        else
                        {
                            this._ApplicationToLaunch = commandLine.Substring(0, spaceIndex);
                            this._ApplicationArguments = commandLine.Substring(spaceIndex).Trim();
                        }
                    }
                }
            }
        }

        private void OnNotificationWindowChanged(object sender, ChangeEventArgs args)
        {
            // Ignores the window's event data and reports the value freshly read from the
            // registry.
            this.OnChanged(new ChangeEventArgs(this.CurrentValue));
        }

        private NotificationWindow CreateNotificationWindow()
        {
            NotificationWindow nw = NotificationWindow.Create(this._UseCustomMessagePump);
            nw.Changed += new EventHandler<ChangeEventArgs>(this.OnNotificationWindowChanged);
            return nw;
        }

        /// <summary>
        /// Creates the window at most once; a null or empty name leaves its current name unchanged.
        /// </summary>
        private void EnsureNotificationWindow(string name)
        {
            if (this._NotificationWindow == null)
            {
                this._NotificationWindow = this.CreateNotificationWindow();
            }
            if (!string.IsNullOrEmpty(name))
            {
                this._NotificationWindow.SetWindowName(name);
            }
        }

        private void RegisterPersistent(string applicationLaunchId, string applicationFileName, string arguments)
        {
            // Clears any earlier registration under the current ApplicationLaunchId before
            // re-registering.
            UnregisterPersistent(this.ApplicationLaunchId);
            this.EnsureNotificationWindow(applicationLaunchId);
            // File name, then a space, then arguments. For example, \My App\a.exe with "-s"
            // becomes "\"\\My App\\a.exe\" -s". With empty arguments it ends in a space, which
            // Load trims.
            string applicationData = string.Format("{0} {1}", FormatApplicationFileName(applicationFileName), arguments);
            SafeHandle condition;
            SafeHandle allocatedString;
            this.CreateConditionPointers(out condition, out allocatedString);
            using (condition)
            using (allocatedString)
            {
                Win32.RegistryNotifyApp(this.Key, this.ValueName, applicationLaunchId, applicationData, NETCF_CLASS_NAME, this._NotificationWindow.WindowName, 0x8001, RegistryNotfiyAppFlags.NoNameOnCommandLine, condition);
            }
            this._Persistent = true;
        }

        private void RegisterTransient()
        {
            this.EnsureNotificationWindow(null);
            SafeHandle condition;
            SafeHandle allocatedString;
            this.CreateConditionPointers(out condition, out allocatedString);
            using (condition)
            using (allocatedString)
            {
                // The returned handle is kept so UnregisterTransient can end this registration.
                this._NotifyHandle = Win32.RegistryNotifyWindow(this.Key, this.ValueName, this._NotificationWindow.Hwnd, 0x8001, 0, condition);
            }
            this._Persistent = false;
        }

        private void UnregisterTransient()
        {
            if (this._NotifyHandle != null)
            {
                this._NotifyHandle.Dispose();
                this._NotifyHandle = null;
            }
        }

        /// <summary>
        /// The condition is built from these fields at registration time, so they are locked
        /// afterwards.
        /// </summary>
        private void ValidateChangeableComparisonState()
        {
            if ((this._NotifyHandle != null) || this._Persistent)
            {
                throw new StateException("The comparison condition cannot be changed after the methods EnableApplicationLauncher or Changed are called");
            }
        }

        private static string FormatApplicationFileName(string applicationFileName)
        {
            var result = applicationFileName;
            // Adds quotes only when the name has a space and no quote yet, matching the quoted
            // form Load parses.
            if ((result.IndexOf(" ") != -1) && (result.IndexOf("\"") == -1))
            {
                result = string.Format("\"{0}\"", result);
            }
            return result;
        }

        private static void UnregisterPersistent(string applicationLaunchId)
        {
            Win32.RegistryStopNotification(applicationLaunchId);
        }

        /// <summary>
        /// Lets a persistent registration be removed by id without creating an instance.
        /// </summary>
        public static void DisableApplicationLauncher(string applicationLaunchId)
        {
            UnregisterPersistent(applicationLaunchId);
        }

        /// <summary>
        /// Checks whether an application is enabled for launching via the registry state classes.
        /// </summary>
        public static bool IsApplicationLauncherEnabled(string applicationLaunchId)
        {
            // Opens the key only to test that it exists, then releases the handle at once.
            bool enabled = false;
            SafeHandle hkey;
            if (Win32.RegTryOpenKeyEx(Win32.HKEY_LOCAL_MACHINE, NOTIFICATION_LOCATION + applicationLaunchId, 0, out hkey))
            {
                hkey.Dispose();
                enabled = true;
            }
            return enabled;
        }
    }
}
