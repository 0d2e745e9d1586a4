using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Versioning;
using Vellalor.digiTICKET.Data.DataObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

#region File Sync Explanation
//
// digiTICKET - File Sync
//
//  Purpose
//      Push logs, exceptions, .send files, bad scan files and backups from the client to the server.
//
//   How it works:
//   1.) Search the log, data and backup directories (including subdirectories) for files older than 24 hours
//   2.) Push the files to the server as bytes (SyncedFile class), up to 2 MB per batch
//   3.) The server processes the files and returns those it handled
//   4.) Handled backups are renamed to .syn; all other handled files are deleted by the client.
// 
//  Notes:
//  * After a successful sync the timer restarts with the normal delay.
//  * If the network is not connected, the sync waits for the connection state to change and then starts again after the initial delay.
// 
#endregion
namespace Vellalor.digiTICKET.Data.Client
{
    /// <summary>
    /// Utility class which manages pushing local files to the server.
    /// </summary>
    public static class FileSync
    {
        #region private members

        //Initial Delay = 10 seconds
        private static readonly TimeSpan _InitialDelay = TimeSpan.FromSeconds(10);

        //Normal delay = 12 hours.
        private static readonly TimeSpan _NormalDelay = TimeSpan.FromHours(12);
        /// <summary>
        /// 2 MB (2 * 1024 * 1024 bytes). This is a soft cap per batch: the file that crosses it is
        /// still included, so a single 5 MB file is sent as a one-file batch.
        /// </summary>
        private const int MAX_SYNC_SIZE = 2097152;

        //Age Threshold = 24 hours.  Will not sync files written within the last 24 hours
        private static readonly TimeSpan _MinimumAgeThreshold = TimeSpan.FromHours(24);

        private static SafeTimer _LazyFilePushTimer;

        ///Helper Class to represent the files we'll push to the server
        class PushFileInformation
        {
            /// Local path to the files.
            public string DevicePath { get; set; }
            /// Defaults to null.
            public string Destination { get; set; }
            /// Describes which files to look for.
            public IEnumerable<string> FileSpec { get; set; }

            /// <summary>
            /// Backups are renamed to .syn after upload instead of being deleted.
            /// </summary>
            public bool IsBackup { get; set; }
        }
        #endregion

        /// <summary>
        /// Tries to get the files from the client to be pushed to the server.
        /// </summary>
        /// <param name="result">An <see cref="IEnumerable{SyncedFile}"/> containing the files to be pushed to the server.</param>
        /// <returns>True if there are files found in the <see cref="IEnumerable{SyncedFile}"/>, false otherwise.</returns>
        private static bool TryGetSyncFiles(out IEnumerable<SyncedFile> result)
        {
            List<SyncedFile> files = new List<SyncedFile>();
            // Remaining byte budget for this batch. Files are added until it reaches zero or
            // below.
            int max = MAX_SYNC_SIZE;
            if (max > 0)
            {
                // The source is a lazy iterator, so breaking here stops the directory scan early.
                // Each call rescans from the start, which relies on handled files having been
                // deleted or renamed.
                foreach (var synced in GetSyncedFilesFromPushFileInfos(GetPushFileInfos()))
                {
                    files.Add(synced);
                    // Subtracting after adding means one large file can overshoot the budget. For
                    // example, 1.5 MB then 1 MB gives a 2.5 MB batch.
                    max -= synced.FileSize;
                    if (max <= 0)
                    {
                        break;
                    }
                }
            }
            // Null rather than an empty list, so callers rely on the return value and never
            // enumerate an empty batch.
            result = files.Count > 0 ? files : null;
            return result != null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method because it does work each time it is called.")]
        private static IEnumerable<PushFileInformation> GetPushFileInfos()
        {
            var pushFileInfos = new List<PushFileInformation>();
            pushFileInfos.Add(new PushFileInformation { DevicePath = AppConfig.LogPath, Destination = "Logs", FileSpec = new[] { "Log*.txt", "Log*.exception.txt", "*.send" }, IsBackup = false });
            // No Destination is set, so bad scan files are sent with a null destination.
            pushFileInfos.Add(new PushFileInformation { DevicePath = AppConfig.DataPath, FileSpec = new[] { "BadScan*.dat" }, IsBackup = false });
            pushFileInfos.Add(new PushFileInformation { DevicePath = AppConfig.BackupPath, Destination = "Backups", FileSpec = new[] { "*.zip" }, IsBackup = true });
            // Skip the fallback when it is the same directory, so backups are not queued twice.
            if (AppConfig.FallbackBackupPath != AppConfig.BackupPath)
            {
                pushFileInfos.Add(new PushFileInformation { DevicePath = AppConfig.FallbackBackupPath, Destination = "Backups", FileSpec = new[] { "*.zip" }, IsBackup = true });
            }
            return pushFileInfos;
        }

        /// <summary>
        /// Enumerate the files described by <see cref="PushFileInformation"/>.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{SyncedFile}"/>, of those files found.</returns>
        /// <param name="pushFileInfos">the <see cref="PushFileInformation"/> describing the files to be synced.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a guard for an entire application.  It has to catch anything that happens because non of this should be exposed to user so simply bail on the process if anything goes wrong.")]
        private static IEnumerable<SyncedFile> GetSyncedFilesFromPushFileInfos(IEnumerable<PushFileInformation> pushFileInfos)
        {
            foreach (var pushFileInfo in pushFileInfos)
            {
                var directory = new DirectoryInfo(pushFileInfo.DevicePath);
                if (directory.Exists)
                {
                    // SearchOption.AllDirectories also picks up files in subfolders. Renamed .syn
                    // backups no longer match "*.zip", so they are not sent again.
                    foreach (var file in directory.GetFiles(pushFileInfo.FileSpec, SearchOption.AllDirectories))
                    {
                        // Only files last written more than 24 hours ago are sent. Comparing in
                        // UTC keeps the check correct across local time changes.
                        if (file.LastWriteTime.ToUniversalTime().Add(_MinimumAgeThreshold) < DateTime.UtcNow)
                        {
                            SyncOperation syncOperation = (pushFileInfo.IsBackup ? SyncOperation.Backup : SyncOperation.Push);
                            yield return new SyncedFile(syncOperation, file, pushFileInfo.Destination);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the timer for the <see cref="FileSync"/>
        /// </summary>
        /// <seealso cref="StopTimer"/> 
        public static void StartTimer()
        {
            StartTimer(_InitialDelay);
        }
        /// <summary>
        /// Starts the timer for the <see cref="FileSync"/>
        /// </summary>
        /// <seealso cref="StopTimer"/>      
        /// <param name="timeout">The delay before the timer fires.</param>
        private static void StartTimer(TimeSpan timeout)
        {
            if (_LazyFilePushTimer == null)
            {
                // The timer is one-shot (period Infinite), and a timer that already exists is kept
                // as is. Each firing has to call StopTimer before a new delay can be scheduled.
                _LazyFilePushTimer = new SafeTimer(OnLazyFilePushTimerAlert, null, timeout, SafeTimer.Infinite);
            }
        }

        /// <summary>
        /// Stops the timer for the <see cref="FileSync"/>
        /// </summary>
        /// <seealso cref="StartTimer()"/> 
        private static void StopTimer()
        {
            if (_LazyFilePushTimer != null)
            {
                _LazyFilePushTimer.Dispose();
                _LazyFilePushTimer = null;
            }
        }

        private static object _SyncRoot = new object();

        /// <summary>
        /// Stops the timer and pushes the pending files to the server while holding the sync lock.
        /// Handled logs, exceptions, .send files and bad scan files are deleted locally; handled backups are renamed to .syn.
        /// </summary>
        private static void OnLazyFilePushTimerAlert(object state)
        {
            // Clearing the timer first lets OnLazyFilePush schedule the next run. Otherwise
            // StartTimer would see a timer that still exists and do nothing.
            StopTimer();
            // Serialises pushes, so two firings cannot upload or delete the same files at once.
            lock (_SyncRoot)
            {
                OnLazyFilePush();
            }
        }

        /// <summary>
        /// Attempts to sync the files from the client to the server.
        /// </summary>
        private static void OnLazyFilePush()
        {
            try
            {
                if (Network.IsConnected)
                {
                    // SyncFiles handles its own exceptions, so after any in-loop failure the
                    // 12-hour delay is still used.
                    SyncFiles();

                   // Restart timer for normal delay
                   
                    StartTimer(_NormalDelay);
                }
                else
                {
                    OnLazyFilePushDisconnected();
                }
            }
            catch (Exception ex)
            {
                // A connection exception occurred
                if (ExceptionHandler.IsConnectionError(ex))
                {
                    // No timer is restarted here. The next run depends only on the
                    // connection-state event.
                    OnLazyFilePushDisconnected();
                }
                else if (VersionException.IsVersionException(ex))
                {
                    //Do Nothing because the exception was already handled
                }
                else
                {
                    ExceptionHandler.Handle(ex);
                    // Try again after the initial delay
                    StartTimer(_InitialDelay);
                }
            }
        }

        private static void OnLazyFilePushDisconnected()
        {
            // Each call adds a subscription, and the handler removes only one of them. Repeated
            // disconnects before a state change can therefore leave extra handlers.
            Network.ConnectionStateChanged += OnNetworkConnectionStateChanged;
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a guard for an entire application.  Intentionally swallowing silently.")]
        private static void SyncFiles()
        {
            if (!Network.IsConnected)
            {
                throw ExceptionHandler.GetNotConnectedError();
            }
            try
            {
                IEnumerable<SyncedFile> processedFiles;
                // Loops until no eligible files remain, or until the server handles none of a
                // batch, since the same files would otherwise be found again on every pass.
                while (TryGetSyncFiles(out processedFiles))
                {
                    bool anyHandled = false;
                    foreach (var successfulFile in Server.Utility.SyncFiles(User.CurrentUserId, processedFiles))
                    {
                        anyHandled = true;
                        FileInfo localFile = successfulFile.GetLocalFile();
                        switch (successfulFile.SyncOperation)
                        {
                            case SyncOperation.Push:
                                Log.Add(localFile.Name + " cleaned by FileSync.");
                                localFile.Delete();
                                break;

                            case SyncOperation.Backup:
                                // Keeps the backup in its directory but with a .syn extension, so
                                // "*.zip" no longer selects it.
                                localFile.MoveTo(Path.Combine(successfulFile.DevicePath, Path.GetFileNameWithoutExtension(successfulFile.Name) + ".syn"));
                                break;

                            default:
                                // Any other operation value stops the loop; the catch below
                                // handles it.
                                throw new InvalidOperationException();
                        }
                    }
                    if (!anyHandled)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Any state change triggers a retry, including one that is still disconnected. The retry
        /// then re-registers through the disconnected path.
        /// </summary>
        private static void OnNetworkConnectionStateChanged(object sender, ValueChangedEventArgs<NetworkConnectionStates> e)
        {
            // Unhook the event 
            Network.ConnectionStateChanged -= OnNetworkConnectionStateChanged;
            // Try again after the initial delay
            StartTimer(_InitialDelay);
        }
    }
}
