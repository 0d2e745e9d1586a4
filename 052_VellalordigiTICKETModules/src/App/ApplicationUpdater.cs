/*
 * Pulls server data into local storage and adjusts the device from it. Configuration, lookups,
 * templates and scofflaws go through Update or straight into LocalDataAccess.Save, and files are
 * downloaded over HTTP. The clock is set from the server's offset, and the AutoUpdater process is
 * started beside this assembly. Each Ensure method checks its arguments and lets failures throw;
 * each Try method wraps the matching Ensure call in TryInvoke and hands back the exception
 * instead. The class keeps no state, so its calls may come in any order.
 */
namespace Vellalor.digiTICKET.Modules.App {
    using Data;
    using Data.Client;
    using Data.DataFramework;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using Utilities;
    using Utilities.Collections;
    using Utilities.Net;
    using Utilities.Providers;
    using IO = System.IO;

    /// <summary>
    /// Brings the device's configuration, lookups, templates, scofflaws, files and clock up to date
    /// from the server, and starts the AutoUpdater.
    /// </summary>
    public class ApplicationUpdater : IApplicationUpdater {
        private const string AUTO_UPDATER_FILE_NAME = "Vellalor.digiTICKET.AutoUpdater.exe";

        private const string CONFIGURATION_SETTING_NAME = "Configuration";

        /// <summary>
        /// The updater's settings file beside it, the first argument the AutoUpdater reads.
        /// </summary>
        private const string UPDATER_SETTINGS_FILE_NAME = "updater.ini";

        /// <summary>
        /// Reads the server's copy of each template's records and keeps them locally.
        /// </summary>
        private static void Update<T>(IApplicationCredentials credentials, IEnumerable<T> templates) where T : IDatabaseObject {
            // Saving only a non-empty result means a server answer with no records leaves the
            // local copies as they are instead of erasing them.
            var items = DataAccess.Select(credentials, templates).ToArray();
            if (items.Length > 0)
                LocalDataAccess.Save(items);
        }

        public void EnsureConfiguration(IApplicationCredentials credentials) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            // This template asks the server; a fresh one of the same name then reads what local
            // storage holds. That is the server's copy when the update ran, and the copy stored
            // earlier when offline.
            var template = new Setting { Name = CONFIGURATION_SETTING_NAME };
            // Offline the stored configuration is read, as the older UpdateFromServer did.
            if (NetworkMonitor.Default.IsConnected())
                Update(credentials, template.AsEnumerable());
            var setting = LocalDataAccess.Select(new Setting { Name = CONFIGURATION_SETTING_NAME }.AsEnumerable()).SingleOrDefault();
            // With no stored setting the configuration is left as it was; SingleOrDefault throws
            // if more than one stored setting has this name.
            if (setting != null)
                Configuration.Configuration.FromXml(setting.ValueAsTextReader);
        }

        public IDevice EnsureDevice(IApplicationCredentials credentials) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            var deviceCredentials = credentials as IApplicationDeviceCredentials;
            // Only device credentials carry a device; credentials of any other kind are refused
            // instead of being answered with null.
            if (deviceCredentials == null) throw new ArgumentException("Credentials carry no device", "credentials");
            return deviceCredentials.Device;
        }

        public void EnsureFiles(IEnumerable<KeyValuePair<IO.FileInfo, Uri>> files) {
            if (files == null) throw new ArgumentNullException("files");
            using (var client = new WebClient()) {
                foreach (var file in files) {
                    // The target folder is created first because DownloadFile writes into an
                    // existing directory. One WebClient serves all files, and a failed download
                    // ends the loop with the earlier files already written.
                    file.Key.Directory.Create();
                    client.DownloadFile(file.Value, file.Key.FullName);
                }
            }
        }

        public void EnsureLookups(IApplicationCredentials credentials, IEnumerable<Type> requiredLookupTypes) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            if (requiredLookupTypes == null) throw new ArgumentNullException("requiredLookupTypes");
            // Each lookup type is instantiated through its parameterless constructor to serve as
            // an empty template; a type that is not IDataFramework fails the cast here.
            EnsureTemplates(credentials, requiredLookupTypes.Select(x => (IDataFramework)Activator.CreateInstance(x)).ToArray());
        }

        public void EnsureSystemTime(IApplicationCredentials credentials) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            // The server's offset is added to the device's local time, so an offset of +90 seconds
            // moves a 10:00:00 clock to 10:01:30.
            System.Native.Win32.SetLocalTime(DateTime.Now.Add(DataAccess.Utilities.GetSystemTimeOffset(credentials)));
        }

        public void EnsureTemplates(IApplicationCredentials credentials, IEnumerable<IDataFramework> templates) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            if (templates == null) throw new ArgumentNullException("templates");
            foreach (var template in templates)
                Update(credentials, new[] { (IDatabaseObject)template });
        }

        public void EnsureScofflaws(IApplicationUserCredentials credentials, IEnumerable<Type> scofflawTypes) {
            if (credentials == null) throw new ArgumentNullException("credentials");
            if (scofflawTypes == null) throw new ArgumentNullException("scofflawTypes");
            foreach (var type in scofflawTypes)
                LocalDataAccess.Save(DataAccess.Utilities.Scofflaw.SelectNewer(credentials, type, System.Data.SqlTypes.SqlDateTime.MinValue.Value, new Range<int>(0, int.MaxValue)));
        }

        public bool TryRunAutoUpdater(out Exception error) {
            error = null;
            try {
                var folder = IO.Path.GetDirectoryName(typeof(ApplicationUpdater).Assembly.Location);
                var file = IO.Path.Combine(folder, AUTO_UPDATER_FILE_NAME);
                // The settings file name is quoted so the AutoUpdater receives it as one argument.
                var arguments = "\"" + UPDATER_SETTINGS_FILE_NAME + "\"";
                // Under Mono an .exe is started through the mono runtime.
                var startInfo = Type.GetType("Mono.Runtime") != null
                    ? new ProcessStartInfo("mono", "\"" + file + "\" " + arguments)
                    : new ProcessStartInfo(file, arguments);
                // The process is started without the shell and is not waited on, so success means
                // only that it started.
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            catch (Exception ex) {
                error = ex;
            }
            return error == null;
        }

        public bool TryUpdateConfiguration(IApplicationCredentials credentials, out Exception error) {
            return TryInvoke(() => EnsureConfiguration(credentials), out error);
        }

        public bool TryUpdateFiles(IEnumerable<KeyValuePair<IO.FileInfo, Uri>> files, out Exception error) {
            return TryInvoke(() => EnsureFiles(files), out error);
        }

        public bool TryUpdateLookups(IApplicationCredentials credentials, out Exception error) {
            return TryInvoke(() => EnsureLookups(credentials, DataFrameworkObject.LookupTypes), out error);
        }

        public bool TryUpdateTemplates(IApplicationCredentials credentials, IEnumerable<IDataFramework> templates, out Exception error) {
            return TryInvoke(() => EnsureTemplates(credentials, templates), out error);
        }

        public bool TryUpdateScofflaws(IApplicationCredentials credentials, IEnumerable<Type> scofflawTypes, out Exception error) {
            // The cast to user credentials sits inside the lambda, so credentials of another kind
            // end up as an InvalidCastException in error, not as a throw.
            return TryInvoke(() => EnsureScofflaws((IApplicationUserCredentials)credentials, scofflawTypes), out error);
        }

        public void VerifySystemTime() {
            // Offline the clock is left alone; online the credentials come from a new provider
            // asked with null arguments.
            if (NetworkMonitor.Default.IsConnected())
                EnsureSystemTime(new ApplicationCredentialsProvider().GetItem(null, null));
        }

        private static bool TryInvoke(Action action, out Exception error) {
            error = null;
            try {
                // Any exception is caught here, so true means the action completed and false
                // always comes with the exception.
                action();
            }
            catch (Exception ex) {
                error = ex;
            }
            return error == null;
        }
    }
}
