/*
 * Runs client data refreshes. A caller names the kinds of data it wants, and a kind is kept only
 * if its flag is set, it is allowed now and its last successful refresh is older than the
 * freshness window. The chosen updater delegates then run one after another under a status
 * registration. Success times live in a static per-kind table shared by every call, so repeat
 * requests within the window are skipped. Connection failures are swallowed, the first version
 * failure is reported after all kinds have run, and any other failure ends the run.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Validation;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Data.DataFramework;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Versioning;
using System.Reflection;

namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
    public static class UpdateManager
    {
        #region Constants

        /// <summary>
        /// UpdateManager class name
        /// </summary>
        private const string UPDATE_MANAGER = "UpdateManager";

        #endregion

        #region Static Fields

        /// <summary>
        /// Time that datasource remains 'fresh'
        /// </summary>
        private static readonly TimeSpan _MinDataTimeout = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Time of the last successful refresh per kind. A kind with no entry counts as never
        /// refreshed, and a failed refresh leaves the old time in place, so the next call tries
        /// that kind again.
        /// </summary>
        private static Dictionary<UpdateTypes, DateTime> _LastUpdated = new Dictionary<UpdateTypes, DateTime>();

        /// <summary>
        /// Shared status of the updater: a new run is refused unless it reports Completed, and
        /// callers can watch it through StatusNotifier.
        /// </summary>
        private static readonly ActivityStatusMonitor _StatusHandler = new ActivityStatusMonitor(typeof(UpdateManager).Name);

        #endregion

        #region Properties

        private static UpdateItemDelegate _UpdateModuleDelegate;
        /// <summary>
        /// Updater for the module kind, supplied from outside; GetUpdateItems throws if the module
        /// kind is due while this is still null.
        /// </summary>
        public static UpdateItemDelegate UpdateModuleDelegate
        {
            get { return _UpdateModuleDelegate; }
            set { _UpdateModuleDelegate = value; }
        }

        /// <summary>
        /// Page size passed to the server update of configuration settings.
        /// </summary>
        private const int PAGE_SIZE = 500;

        /// <summary>
        /// Gets the timespan that the datasource remains fresh (the larger of the minimum and the configured timeout)
        /// </summary>
        private static TimeSpan DataTimeout
        {
            get
            {
                TimeSpan result = _MinDataTimeout;

                if (Configuration.IsLoaded)
                {
                    // The setting is given in minutes; the result never drops
                    // below the 20 second minimum.
                    TimeSpan serverValue = TimeSpan.FromMinutes(Configuration.Current.ClientShared.Utilities.SystemDataUpdater.DataOldAfterMins);

                    // For a setting of 5 the window is 5 minutes; for a setting of 0 it stays at
                    // 20 seconds.
                    result = Range.Max(_MinDataTimeout, serverValue);
                }

                return result;
            }
        }

        public static IActivityStatusNotifier StatusNotifier
        {
            get { return _StatusHandler; }
        }

        #endregion

        #region Static Methods

        public static void Update(int? userId)
        {
            Update(userId, UpdateTypes.All);
        }

        /// <summary>
        /// Builds the set of updaters that are due, with ShouldUpdate deciding each kind; an empty
        /// result means nothing needs refreshing.
        /// </summary>
        private static IDictionary<UpdateTypes, UpdateItemDelegate> GetUpdateItems(UpdateTypes types)
        {
            IDictionary<UpdateTypes, UpdateItemDelegate> result = new Dictionary<UpdateTypes, UpdateItemDelegate>();

            if (ShouldUpdate(types, UpdateTypes.Config)) { result.Add(UpdateTypes.Config, UpdateConfiguration); }
            if (ShouldUpdate(types, UpdateTypes.Lookups)) { result.Add(UpdateTypes.Lookups, LookupsUpdater.UpdateLookups); }
            if (ShouldUpdate(types, UpdateTypes.Misc)) { result.Add(UpdateTypes.Misc, UpdateMisc); }
            if (ShouldUpdate(types, UpdateTypes.Module))
            {
                if (UpdateModuleDelegate == null)
                    throw new InvalidOperationException("UpdateModuleDelegate not set");

                result.Add(UpdateTypes.Module, UpdateModuleDelegate);
            }

            return result;
        }

        /// <summary>
        /// Refuses to start while the status handler reports anything but Completed, and returns
        /// without registering any activity when no kind is due.
        /// </summary>
        public static void Update(int? userId, UpdateTypes types)
        {
            DebugX.WriteLine("UpdateManager.UpdateAsync");

            if(_StatusHandler.Status != ActivityStatus.Completed)
                throw new InvalidProgramException("The database updater is already running");

            IDictionary<UpdateTypes, UpdateItemDelegate> updateItems = GetUpdateItems(types);

            if (updateItems.Count != 0)
            {
                Update(userId, updateItems);
            }
        }
        /// <summary>
        /// Calls each updater with the user id and stamps its kind with the current UTC time only
        /// after the call returns without error.
        /// </summary>
        private static void Update(int? userId, IEnumerable<KeyValuePair<UpdateTypes, UpdateItemDelegate>> updateItemDelegates)
        {
            using (_StatusHandler.CreateRegisteration(UPDATE_MANAGER))
            {
                Exception lastVersionException = null;

                foreach (KeyValuePair<UpdateTypes, UpdateItemDelegate> updateItemDelegate in updateItemDelegates)
                {
                    UpdateTypes type = updateItemDelegate.Key;
                    UpdateItemDelegate item = updateItemDelegate.Value;

                    DebugX.WriteLine(string.Format("UpdateManager.Update{0}", type));

                    _StatusHandler.SetActivityDetail(UPDATE_MANAGER, string.Format("UpdateManager.Update{0}", type));

                    try
                    {
                        item(userId);

                        _LastUpdated[type] = DateTime.UtcNow;
                    }
                    catch (Exception ex)
                    {
                        // Suppress client update errors
                        if (VersionException.IsVersionException(ex))
                        {
                            // Only the first version failure is kept, so the user sees a single
                            // message for the whole run.
                            lastVersionException = lastVersionException ?? ex;
                        }
                        else if (!ExceptionHandler.IsConnectionError(ex))
                        {
                            // An error that is neither a version nor a connection error ends the
                            // run and leaves the remaining kinds unrefreshed; the using block
                            // still disposes the status registration.
                            throw;
                        }
                    }

                    DebugX.WriteLine(string.Format("UpdateManager.Update{0} - Completed", type));
                }

                if (lastVersionException != null)
                {
                    // Display error to user though
                    ExceptionHandler.Handle(lastVersionException);
                }
            }
        }

        private static Setting GetConfigurationTemplate()
        {
            return new Setting
            {
                Name = "Configuration"
            };
        }

        /// <summary>
        /// Pulls configuration settings from the server, then reloads the in-memory configuration
        /// only if records were updated or none is loaded yet.
        /// </summary>
        private static void UpdateConfiguration(int? userId)
        {
            Setting configurationTemplate = GetConfigurationTemplate();

            // Record count
            int updatedCount = UpdateFromServer.Update(userId, configurationTemplate, PAGE_SIZE);

            if (updatedCount > 0 || !Configuration.IsLoaded)
            {
                // Load Configuration
                configurationTemplate = GetConfigurationTemplate();

                // SingleOrDefault throws if more than one local setting matches; when none exists,
                // the current configuration is left as it is.
                Setting configSetting = DataAccessLocal.Select(userId, configurationTemplate)
                    .SingleOrDefault();

                if (configSetting != null)
                    Configuration.FromXml(configSetting.ValueAsTextReader);
            }
        }

        private static void UpdateMisc(int? userId)
        {
            CourtDocket.UpdateLocal(userId);
        }

        /// <summary>
        /// With a 20 second window, a kind refreshed at 10:00:00 counts as recent until 10:00:20. A
        /// kind not yet seen gets DateTime.MinValue, so it counts as due.
        /// </summary>
        private static bool HasRecentlyChecked(UpdateTypes type)
        {
            if (!_LastUpdated.ContainsKey(type))
                _LastUpdated[type] = DateTime.MinValue;

            return _LastUpdated[type].Add(DataTimeout) > DateTime.UtcNow;
        }

        private static bool ShouldUpdate(UpdateTypes types, UpdateTypes checkType)
        {
            // Each later check runs only if the earlier ones pass, so HasRecentlyChecked adds a
            // table entry only for kinds that are both requested and allowed.
            bool result = (types & checkType) == checkType;

            result = result && CanUpdate(checkType);
            result = result && !HasRecentlyChecked(checkType);

            return result;
        }

        /// <summary>
        /// Misc needs a logged-in user; any value not listed here throws.
        /// </summary>
        private static bool CanUpdate(UpdateTypes type)
        {
            switch (type)
            {
                case UpdateTypes.None:
                case UpdateTypes.Config:
                case UpdateTypes.Lookups:
                    return true;
                case UpdateTypes.Misc:
                    return User.Current != null; // Only available once logged in
                case UpdateTypes.Module:
                case UpdateTypes.All:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// A null error, a connection error (treated as a warning) or a version error is not fatal;
        /// any other error is.
        /// </summary>
        public static bool IsFatal(Exception error)
        {
            return error != null && !IsWarning(error) && !VersionException.IsVersionException(error);
        }
        public static bool IsWarning(Exception error)
        {
            return ExceptionHandler.IsConnectionError(error);
        }

        #endregion
    }
}
