using System.IO;
using System.Native;
using System.Threading;

namespace System
{
    /// <summary>
    /// Provides information about the current environment and platform.
    /// </summary>
    public static class EnvironmentCF
    {
        /// <summary>
        /// Caches the native command line after the first successful read.
        /// </summary>
        private static string _CommandLine;

        /// <summary>
        /// Gets the command line for this process.
        /// </summary>
        public static string CommandLine
        {
            get
            {
                // This check is not synchronized, so concurrent first reads may each call Win32,
                // and the last write is kept. A null result is never cached and is fetched again
                // on the next read.
                if (_CommandLine == null)
                {
                    _CommandLine = Win32.GetCommandLine();
                }

                return _CommandLine;
            }
        }

        /// <summary>
        /// Gets the fully qualified path of the current working directory.
        /// </summary>
        public static string CurrentDirectory
        {
            get { return Directory.GetCurrentDirectory(); }
        }

        /// <summary>
        /// Gets a unique identifier for the current managed thread.
        /// </summary>
        public static int CurrentManagedThreadId
        {
            get { return Thread.CurrentThread.ManagedThreadId; }
        }

        /// <summary>
        /// Gets an environment's exit code. 
        /// </summary>
        public static int ExitCode
        {
            // This reads the exit code of the running process itself through its current-process
            // handle.
            get { return Win32.GetExitCodeProcess(Win32.GetCurrentProcess()); }
        }

        /// <summary>
        /// Gets a value indicating whether the current application domain is being unloaded or the Common Language Runtime (CLR) is shutting down.
        /// </summary>
        public static bool HasShutdownStarted
        {
            get { return Win32.IsCurrentProcessDying(); }
        }

        /// <summary>
        /// Gets a value indicating whether a 64-bit operating system is running.
        /// </summary>
        public static bool Is64BitOperatingSystem
        {
            get { return Is64BitProcess; }
        }

        /// <summary>
        /// Gets a value indicating whether the current process is a 64-bit process.
        /// </summary>
        public static bool Is64BitProcess
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            get { return (IntPtr.Size == 8); }
        }

        /// <summary>
        /// Gets the NetBIOS name of this local computer.
        /// </summary>
        [Obsolete("Not supported", true)]
        public static string MachineName
        {
            // The error flag on Obsolete makes any direct use fail to compile. This throw is
            // reached only through reflection or late binding.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the newline string defined for this environment.
        /// </summary>
        public static string NewLine
        {
            get { return Environment.NewLine; }
        }

        /// <summary>
        /// Gets an OperatingSystem object that contains the current platform identifier and version number.
        /// </summary>
        public static OperatingSystem OSVersion
        {
            get { return Environment.OSVersion; }
        }

        /// <summary>
        /// Returns the number of processors available to the application.
        /// </summary>
        public static int ProcessorCount
        {
            // This always reports a single processor, whatever the hardware.
            get { return 1; }
        }

        /// <summary>
        /// Gets the current stack trace information.
        /// </summary>
        [Obsolete("Not supported", true)]
        public static object StackTrace
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the fully qualified path of the system directory.
        /// </summary>
        public static string SystemDirectory
        {
            get { return Win32.GetSystemDirectory(); }
        }

        /// <summary>
        /// Gets the number of milliseconds elapsed since the system started.
        /// </summary>
        public static int TickCount
        {
            // Environment.TickCount is a signed 32-bit count. It turns negative after about 24.9
            // days of uptime, so compare intervals by subtraction, not by ordering raw values.
            get { return Environment.TickCount; }
        }

        /// <summary>
        /// Gets the common language runtime (CLR) version. 
        /// </summary>
        public static Version Version
        {
            get { return Environment.Version; }
        }

        /// <summary>
        /// This returns its argument unchanged, so any caller passing a resource key gets the key
        /// itself as the message.
        /// </summary>
        internal static string GetResourceString(string value)
        {
            return value;
        }

        /// <summary>
        /// Immediately terminates a process after writing a message to the Windows Application event log, and then includes the message in error reporting to Microsoft.
        /// </summary>
        /// <param name="message">A message that explains why the process was terminated.</param>
        [Obsolete("Not supported", true)]
        public static void FailFast(string message)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Terminates the application by unloading the current application domain.
        /// </summary>
        /// <param name="message">A message that explains why the process was terminated.</param>
        /// <param name="exception">An exception that represents the error that caused the termination. This is typically the exception in a catch block.</param>
        public static void FailFast(string message, Exception exception)
        {
            // Unloading the current application domain terminates the application.
            AppDomain.Unload(AppDomain.CurrentDomain);
        }

        /// <summary>
        /// Returns a string array containing the command-line arguments for the current process.
        /// </summary>
        /// <returns>
        /// An array of string where each element contains a command-line argument. The first element is the executable file name, and the following zero or more elements contain the remaining command-line arguments.
        /// </returns>
        public static string[] GetCommandLineArgs()
        {
            // The cached command line is parsed again on every call.
            return CommandLineParser.Parse(CommandLine);
        }

        /// <summary>
        /// Gets the path to the system special folder that is identified by the specified enumeration.
        /// </summary>
        /// <param name="folder">An enumerated constant that identifies a system special folder.</param>
        /// <returns>
        /// The path to the specified system special folder, if that folder exists on your computer; otherwise, an empty string ("").
        /// </returns>
        public static string GetFolderPath(Environment.SpecialFolder folder)
        {
            // This overload uses the framework's own SpecialFolder enum and resolves paths through
            // Environment, not Win32.
            return Environment.GetFolderPath(folder);
        }

        /// <summary>
        /// Gets the path to the system special folder that is identified by the specified enumeration.
        /// </summary>
        /// <param name="folder">An enumerated constant that identifies a system special folder.</param>
        /// <returns>
        /// The path to the specified system special folder, if that folder exists on your computer; otherwise, an empty string ("").
        /// </returns>
        public static string GetFolderPath(SpecialFolder folder)
        {
            // The enum value is cast straight to CSIDL, so each SpecialFolder member's number must
            // equal the matching CSIDL value. Renumbering a member changes which folder is
            // returned. Personal and MyDocuments share 5 and resolve to the same path.
            return Win32.GetSpecialFolderPath((CSIDL)folder, 0);
        }

        /// <summary>
        /// Returns the logical drives on this computer.
        /// </summary>
        /// <returns>
        /// An array of string containing the names of the logical drives on this computer.
        /// </returns>
        [Obsolete("Not supported", true)]
        public static string[] GetLogicalDrives()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Specifies enumerated constants used to retrieve directory paths to system special folders.
        /// </summary>
        public enum SpecialFolder
        {
            /// <summary>
            /// The directory that serves as a common repository for application-specific data for the current roaming user. A roaming user works on more than one computer on a network. A roaming user's profile is kept on a server on the network and is loaded onto a system when the user logs on.
            /// </summary>
            ApplicationData = 26,
            /// <summary>
            /// The directory that serves as a common repository for application-specific data that is used by all users.
            /// </summary>
            CommonApplicationData = 35,
            /// <summary>
            /// The directory that serves as a common repository for application-specific data that is used by the current, non-roaming user.
            /// </summary>
            LocalApplicationData = 28,
            /// <summary>
            /// Windows Mobile 6.0: Not supported.
            /// </summary>
            Cookies = 33,
            /// <summary>
            /// The logical Desktop rather than the physical file system location.
            /// </summary>
            Desktop = 0,
            /// <summary>
            /// The directory that serves as a common repository for the user's favorite items.
            /// </summary>
            Favorites = 6,
            /// <summary>
            /// Windows Mobile 6.0: Not supported.
            /// </summary>
            History = 34,
            /// <summary>
            /// Windows Mobile 6.0: Not supported.
            /// </summary>
            InternetCache = 32,
            /// <summary>
            /// The directory that contains the user's program groups.
            /// </summary>
            Programs = 2,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            MyComputer = 17,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            MyMusic = 13,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            MyPictures = 39,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            MyVideos = 14,
            /// <summary>
            /// Windows Mobile 6.0: The directory that contains the user's most recently used documents.
            /// </summary>
            Recent = 8,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            SendTo = 9,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            StartMenu = 11,
            /// <summary>
            /// The directory that corresponds to the user's Startup program group.
            /// </summary>
            Startup = 7,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            System = 37,
            /// <summary>
            /// The directory that serves as a common repository for document templates.
            /// </summary>
            Templates = 21,
            /// <summary>
            /// The directory used to physically store file objects on the desktop.
            /// </summary>
            DesktopDirectory = 16,
            /// <summary>
            /// The directory that serves as a common repository for documents.
            /// </summary>
            Personal = 5,
            /// <summary>
            /// The directory that serves as a common repository for documents.
            /// </summary>
            MyDocuments = 5,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            ProgramFiles = 38,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            CommonProgramFiles = 43,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            AdminTools = 48,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            CDBurning = 59,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            CommonAdminTools = 47,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            CommonDocuments = 46,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            CommonMusic = 53,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            CommonPictures = 54,
            /// <summary>
            /// The directory that contains the start menu items of all users.
            /// </summary>
            CommonStartMenu = 22,
            /// <summary>
            /// The directory that contains the programs of all users.
            /// </summary>
            CommonPrograms = 23,
            /// <summary>
            /// The directory that corresponds to the Startup program group for all users.
            /// </summary>
            CommonStartup = 24,
            /// <summary>
            /// The directory that contains the desktop items of all users.
            /// </summary>
            CommonDesktopDirectory = 25,
            /// <summary>
            /// The directory that serves as a common repository for document templates for all users.
            /// </summary>
            CommonTemplates = 45,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            CommonVideos = 55,
            /// <summary>
            /// Windows Mobile 6.0: Not supported.
            /// </summary>
            Fonts = 20,
            /// <summary>
            /// Windows Mobile 6.0 and 6.1: Not supported.
            /// </summary>
            NetworkShortcuts = 19,
            /// <summary>
            /// Windows Mobile 6.0: Not supported.
            /// </summary>
            PrinterShortcuts = 27,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            UserProfile = 40,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            CommonProgramFilesX86 = 44,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            ProgramFilesX86 = 42,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            SystemX86 = 41,
            /// <summary>
            /// Windows Mobile 6.1: Not supported.
            /// </summary>
            Windows = 36
        }
    }
}
