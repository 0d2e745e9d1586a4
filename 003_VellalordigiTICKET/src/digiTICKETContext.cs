/*
 * Drives the application's startup, navigation and shutdown. Initialize reports unhandled
 * exceptions, logs, checks that no other instance runs and shows a splash dialog; the splash's
 * first paint starts an ordered list of startup steps on a background thread, and the last step
 * closes the splash. Open builds the main form and runs the message loop on its first call, and on
 * later calls switches controls on the UI thread. Exit and Logout log the current user out and
 * then close or return to login. Close disposes the context, which unhooks busy notifiers, closes
 * the application and closes the main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Native;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.MenuedControl;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.Client.DataUpdater;
using Vellalor.digiTICKET.Data.Client.Server;
using Vellalor.digiTICKET.Data.DataAccess;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules;
using Vellalor.digiTICKET.Modules.Ticket.Customer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET
{
    class digiTICKETContext : Disposable
    {
        #region Fields

        /// <summary>
        /// Null until the first Open; Open uses null to decide between starting the message loop
        /// and navigating inside the running form.
        /// </summary>
        public digiTICKETForm MainForm { get; private set; }

        /// <summary>
        /// Thrown by VerifyConfigurationLoaded; it is not a ValidationException, so the startup
        /// loop treats it as critical and shuts down.
        /// </summary>
        private const string CONFIG_NOT_LOADED_MESSAGE = "Initial setup requires a network connection. Please connect to a network and restart digiTICKET.";

        #endregion
        #region Constructors
        #endregion
        #region Initialize



        #endregion
        #region Version


        /// <summary>
        /// Live environments omit the environment segment; no space precedes the build part, e.g.
        /// "Version: 2.1 (Test)(Build: 5-7)".
        /// </summary>
        public string VersionText
        {
            get
            {
                string text = string.Format("Version: {0}", AppConfig.Version);
                if (!AppConfig.IsEnvironmentLive())
                {
                    text += string.Format(" ({0})", AppConfig.Environment);
                }
                text += string.Format("({0})", BuildText);
                return text;
            }
        }
        protected string BuildText
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;

                return string.Format("Build: {0}-{1}", version.Build, version.Revision);
            }
        }
        /// <summary>
        /// Open checks this so no form is created or navigated once the application is closing.
        /// </summary>
        public bool IsExiting
        {
            get
            {
                return AppConfig.IsApplicationClosing;
            }
        }

        public void Initialize()
        {
            // Hooked first so failures in the later steps are still reported.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            DebugX.WriteLine(string.Format("Customer - {0} ({1})", AppConfig.CustomerName, AppConfig.Environment));
            Log.Add(string.Format("Customer - {0} ({1})", AppConfig.CustomerName, AppConfig.Environment));

            ulong memUsed = Win32.GetVirtualMemoryUsed();
            Log.Add(string.Format("Memory Used({0})", memUsed), LogMessageType.Debug);

            ProcessHelper.EnsureProcessNotAlreadyRunning();

            // ShowDialog blocks, so Initialize returns only after the startup steps close the
            // splash, whether they finish or abort.
            using (var s = new Splash())
            {
                s.Paint += OnDialogPaint;
                s.ShowDialog();
            }
        }

        /// <summary>
        /// Guards StartBusyManager and StopBusyManager so notifiers and message handlers are added
        /// and removed once each, however often either is called.
        /// </summary>
        private bool _IsListening;

        /// <summary>
        /// Unhooks itself first so later repaints do not run startup again; DoEvents lets the
        /// splash finish drawing before work moves to a background thread.
        /// </summary>
        private void OnDialogPaint(object sender, PaintEventArgs e)
        {
            var form = (Form)sender;
            form.Paint -= OnDialogPaint;
            Application.DoEvents();
            BackgroundThread.Invoke(Initialize, form);
        }
        #region UI Initialization

        /// <summary>
        /// Runs the steps in order. A WebException is ignored and the next step runs, a
        /// ValidationException is handled and startup continues, and any other exception is handled
        /// as critical, closes the context and the splash, and skips the rest. Missing
        /// configuration therefore shows up at VerifyConfigurationLoaded, not at
        /// UpdateConfiguration.
        /// </summary>
        private void Initialize(Form form)
        {
            Action[] initializeActions =
                    {   ConfigureEnvironment,
                     VerifySystemTime,
                     UpdateConfiguration,
                     VerifyConfigurationLoaded,
                     UpdateDeviceRecord,
                     UpdateBadgeImage,
                     UpdateLookupsAndModule,
                     StartBusyManager,
                     FinalProcessing,
                     () => UiThread.Invoke(form.Close)
                 };

            foreach (Action initializeAction in initializeActions)
            {
                try
                {
                    initializeAction();
                }
                catch (WebException) { }
                catch (ValidationException vex)
                {
                    ExceptionHandler.Handle(vex);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex, ErrorImportance.Critical);
                    Close();
                    UiThread.Invoke(form.Close);
                    return;
                }
            }
        }



        private void UpdateLookupsAndModule()
        {
            // The provider ignores the module name and returns a new customer ticket module each
            // time.
            ModuleManager.ModuleProvider = (moduleName) => new Modules.Ticket.Customer.Module();
            ModuleManager.CurrentModuleName = "Ticket";
            // The provider and the current name are set before Update so the update can reach the
            // module through UpdateModule.
            UpdateManager.UpdateModuleDelegate = ModuleManager.UpdateModule;
            UpdateManager.Update();

            // Only non-null controls are shown, marshalled to the UI thread.
            ModuleManager.CurrentModule.CurrentControlChanged += (s, e) =>
            {
                if (e.Value != null)
                {
                    UiThread.Invoke(OpenUiThread, e.Value);
                }
            };

            // The area in the event picks the follow-up; any other area is ignored.
            ModuleManager.CurrentModule.Hidden += (s, e) =>
            {
                switch (e.Value)
                {
                    case NavArea.Logout:
                        Logout();
                        break;
                    case NavArea.Profile:
                        Open(NavControls.ProfileControl);
                        break;
                    case NavArea.Exit:
                        Exit();
                        break;
                }
            };
        }

        private void StartBusyManager()
        {
            if (!_IsListening)
            {
                BusyManager.AddStatusNotifier(CommunicationsHandler.StatusNotifier);
                BusyManager.AddStatusNotifier(UpdateManager.StatusNotifier);
                BusyManager.AddStatusNotifier(DataAccessLocal.StatusNotifier);

                MessageHandler.MessageOpening += OnMessageOpening;
                MessageHandler.MessageClosing += OnMessageClosing;

                _IsListening = true;
            }
        }

        private void StopBusyManager()
        {
            if (_IsListening)
            {
                BusyManager.RemoveStatusNotifier(CommunicationsHandler.StatusNotifier);
                BusyManager.RemoveStatusNotifier(UpdateManager.StatusNotifier);
                BusyManager.RemoveStatusNotifier(DataAccessLocal.StatusNotifier);

                MessageHandler.MessageOpening -= OnMessageOpening;
                MessageHandler.MessageClosing -= OnMessageClosing;

                _IsListening = false;
            }
        }

        /// <summary>
        /// Guards the list so the count test and the change happen as one step.
        /// </summary>
        private object _ActiveMessagesLock = new object();
        /// <summary>
        /// Holds the senders of open messages; BusyManager stays paused while it is non-empty.
        /// </summary>
        private List<object> _ActiveMessages = new List<object>();

        /// <summary>
        /// Only the message that takes the count from zero pauses BusyManager; Pause is called
        /// outside the lock.
        /// </summary>
        internal void OnMessageOpening(object sender, EventArgs e)
        {
            bool first;
            lock (_ActiveMessagesLock)
            {
                first = _ActiveMessages.Count == 0;
                _ActiveMessages.Add(sender);
            }

            if (first)
            {
                BusyManager.Pause();
            }
        }

        /// <summary>
        /// Remove drops one matching entry. If A then B opened, closing A leaves one entry and
        /// closing B resumes BusyManager.
        /// </summary>
        internal void OnMessageClosing(object sender, EventArgs e)
        {
            bool last;
            lock (_ActiveMessagesLock)
            {
                _ActiveMessages.Remove(sender);
                last = _ActiveMessages.Count == 0;
            }

            if (last)
            {
                BusyManager.Resume();
            }
        }

        #endregion


        #endregion

        #region Close

        /// <summary>
        /// Tears down through the inherited Dispose.
        /// </summary>
        public void Close()
        {

            DebugX.WriteLine(String.Format("{0}.Close()", GetType().FriendlyName()));



            base.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            Log.Add("Closing digiTICKET");

            // The finally block still closes the application and the main form if unhooking
            // throws.
            try
            {
                StopBusyManager();
            }
            finally
            {
                AppConfig.CloseApplication();

                if (MainForm != null)
                {
                    // Closing the main form ends the Application.Run started in Open.
                    MainForm.Close();
                }
            }
        }
        #endregion
        #region Open

        /// <summary>
        /// The first call blocks inside Application.Run until the main form closes; later calls
        /// switch controls, invoking onto the UI thread if needed.
        /// </summary>
        public void Open(NavControls control)
        {
            if (!IsExiting)
            {
                if (MainForm == null)
                {
                    MainForm = new digiTICKETForm();

                    // Navigation waits for Load so the form's handle exists when the first control
                    // is set.
                    MainForm.Load += (s, e) =>
                    {
                        BusyManager.Show();
                        OpenUiThread(control);
                        Application.DoEvents();
                    };

                    Application.Run(MainForm);
                }
                else
                {
                    if (MainForm.InvokeRequired)
                    {
                        MainForm.Invoke(OpenUiThread, control);
                    }
                    else
                    {
                        OpenUiThread(control);
                    }
                }
            }
        }



        private void OpenUiThread(NavControls control)
        {
            // Wraps navigation in a busy handler named like "NavigateToLoginControl", released
            // when the switch ends.
            using (BusyManager.CreateHandler("NavigateTo" + control))
            {
                switch (control)
                {
                    case NavControls.Module:
                        ModuleManager.CurrentModule.Show();
                        break;
                    case NavControls.ProfileControl:
                        OpenUiThread(new ProfileControl());
                        break;
                    case NavControls.LoginControl:
                        OpenUiThread(new LoginControl());
                        break;
                    default:
                        // Any value without a case here throws.
                        throw new NotSupportedException("Navigate to control not implemented " + control);
                }
            }
        }

        /// <summary>
        /// Puts a menued control into the main form; callers must already be on the UI thread.
        /// </summary>
        private void OpenUiThread(MenuedUserControlBase control)
        {
            MainForm.SetControl(control);
        }
        #endregion
        #region Exit

        public void Exit()
        {

            DebugX.WriteLine(String.Format("{0}.Exit()", GetType().FriendlyName()));
            DebugX.WriteLine(String.Format("{0}.Exit1()", GetType().FriendlyName()));

            DebugX.WriteLine(String.Format("{0}.Exit2()", GetType().FriendlyName()));

            // A logged-in user is logged out before closing; otherwise the context closes
            // directly.
            if (User.Current != null)
            {
                DebugX.WriteLine(String.Format("{0}.LogOutThen()", GetType().FriendlyName()));
                LogOutThen(Close);
            }
            else
            {
                DebugX.WriteLine(String.Format("{0}.Close()", GetType().FriendlyName()));
                Close();
            }
        }
        #endregion
        #region Logout

        public void Logout()
        {
            DebugX.WriteLine(String.Format("{0}.Logout()", GetType().FriendlyName()));
            // Login reopens whether or not logout succeeded, because LogOutThen runs its action
            // either way.
            LogOutThen(() => Open(NavControls.LoginControl));
        }


        #endregion
        #region Private

        /// <summary>
        /// Runs on a background thread after startup; failures are handled here so they do not
        /// escape that thread.
        /// </summary>
        private static void DelayedProcessing()
        {
            try
            {
                SetupFileCleaner();

                FileSync.StartTimer();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        /// <summary>
        /// Registers folders and file patterns, each with the age beyond which files are cleaned;
        /// e.g. "*.scn" files in the app path go after three days, and the registration is checked
        /// every twelve hours.
        /// </summary>
        private static void SetupFileCleaner()
        {
            FileCleaner.Default.CleanupInterval = TimeSpan.FromHours(12);
            FileCleaner.Default.Add(AppConfig.AppPath, "*.scn", TimeSpan.FromDays(3));
            FileCleaner.Default.Add(AppConfig.LogPath, "Log??-??-??.txt", TimeSpan.FromDays(60));
            FileCleaner.Default.Add(AppConfig.LogPath, "Log??-??-??.exception.txt", TimeSpan.FromDays(120));

            // Skips the backup path when it equals the fallback path, so the same folder is not
            // registered twice.
            if (AppConfig.FallbackBackupPath != AppConfig.BackupPath)
            {
                FileCleaner.Default.Add(AppConfig.BackupPath, "*.zip", TimeSpan.FromDays(60));
                FileCleaner.Default.Add(AppConfig.BackupPath, "*.syn", TimeSpan.FromDays(7));
            }

            FileCleaner.Default.Add(AppConfig.FallbackBackupPath, "*.zip", TimeSpan.FromDays(60));
            FileCleaner.Default.Add(AppConfig.FallbackBackupPath, "*.syn", TimeSpan.FromDays(7));

            FileCleaner.Default.Start(TimeSpan.FromMinutes(10));
        }
        #region Initialization methods

        private static void ConfigureEnvironment()
        {
            Utilities.DeviceHelper.EnsureTimeZone();
            Utilities.DeviceHelper.Ensure4DigitYear();
        }

        private static void CreateFolders()
        {
            // Tries to create the data, log and backup folders and their parents.
            foreach (string folder in new[] { AppConfig.DataPath, AppConfig.LogPath, AppConfig.BackupPath })
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(folder);
                directoryInfo.TryCreateAll();
            }
        }

        private static void VerifySystemTime()
        {
            // The clock is adjusted only with a network connection; offline the step does nothing.
            if (Network.IsConnected)
            {
                TimeSpan offset = Utility.GetSystemTimeOffset();

                Utilities.DeviceHelper.AdjustCurrentTimeBy(offset);
            }
        }

        private static void UpdateConfiguration()
        {
            // Limits the update to configuration; a WebException here is ignored by the startup
            // loop.
            UpdateManager.Update(updateTypes: UpdateTypes.Configuration);
        }

        private static void VerifyConfigurationLoaded()
        {
            if (!Configuration.IsLoaded)
            {
                throw new InvalidOperationException(CONFIG_NOT_LOADED_MESSAGE);
            }
        }

        private static void UpdateDeviceRecord()
        {
            Data.Client.DeviceHelper.UpdateDevice();
        }

        private static void UpdateBadgeImage()
        {
            BadgeHelper.GetFilesFromServer();
        }

        /// <summary>
        /// Schedules DelayedProcessing sixty seconds ahead so file cleanup and sync do not slow
        /// startup.
        /// </summary>
        private static void FinalProcessing()
        {
            BackgroundThread.Invoke(DelayedProcessing, TimeSpan.FromSeconds(60));
        }
        #endregion

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A terminating exception is reported as critical, any other as standard.
            ExceptionHandler.Handle((Exception)e.ExceptionObject, e.IsTerminating ? ErrorImportance.Critical : ErrorImportance.Standard);
        }

        private static void LogOutThen(Action action)
        {
            DebugX.WriteLine(String.Format("{0}.LogOutThen()", typeof(digiTICKETContext).FriendlyName()));
            try
            {
                // Handles any failure, including a current user that is not an Officer, so the
                // action below always runs.
                LogoutHelper.Logout(User.CurrentUserId, (Officer)User.Current);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

            action();
        }

        #endregion
    }
}
