using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Native;
using System.Reflection;

namespace System.Diagnostics
{
    /// <summary>
    /// Provides access to local and remote processes.
    /// </summary>
    public class ProcessCF
        : Component
    {
        /// <summary>
        /// Filled lazily by EnsureMainModule and kept for the life of this instance. Refresh does
        /// not reset it.
        /// </summary>
        private ProcessModule _MainModule;
        /// <summary>
        /// Every member except MainModule, ProcessName and MainWindowTitle passes straight through
        /// to this wrapped Process.
        /// </summary>
        private Process _Process;

        /// <summary>
        /// Occurs when a process exits.
        /// </summary>
        public event EventHandler Exited
        {
            // Handlers attach to the wrapped Process and are raised only while EnableRaisingEvents
            // is true.
            add { this._Process.Exited += value; }

            remove { this._Process.Exited -= value; }
        }

        /// <summary>
        /// Gets the name of the process. The process name is a friendly name intended for display to users. 
        /// It is not necessarily a name that uniquely identifies a process. 
        /// Multiple processes can have the same friendly name.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public string ProcessName
        {
            get
            {
                // Built from the main module name, not from the wrapped Process. Example: module
                // "app.exe" gives "app".
                return Path.GetFileNameWithoutExtension( this.MainModule.ModuleName );
            }
        }

        /// <summary>
        /// Gets the main module for the associated process.
        /// </summary>
        public ProcessModule MainModule
        {
            get
            {
                this.EnsureMainModule();

                return this._MainModule;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the System.Diagnostics.Process component raises events.
        /// </summary>
        public bool EnableRaisingEvents
        {
            get
            {
                return this._Process.EnableRaisingEvents;
            }

            set
            {
                this._Process.EnableRaisingEvents = value;
            }
        }

        /// <summary>
        ///  Gets the value that the associated process specified when it terminated.
        /// </summary>
        public int ExitCode
        {
            get
            {
                return this._Process.ExitCode;
            }
        }

        /// <summary>
        ///  Gets a value indicating whether the associated process has been terminated.
        /// </summary>
        public bool HasExited
        {
            get
            {
                return this._Process.HasExited;
            }
        }

        /// <summary>
        ///  Gets the unique identifier for the associated process.
        /// </summary>
        public int Id
        {
            get
            {
                return this._Process.Id;
            }
        }

        /// <summary>
        /// Gets the window handle of the main window of the associated process.
        /// </summary>
        public IntPtr MainWindowHandle
        {
            get
            {
                return this._Process.MainWindowHandle;
            }
        }

        /// <summary>
        ///  Gets a value indicating whether the user interface of the process is responding.
        /// </summary>
        public bool Responding
        {
            get
            {
                return this._Process.Responding;
            }
        }

        /// <summary>
        ///  Gets or sets the properties to pass to the <see cref="ProcessCF.Start()"/> method of the <see cref="ProcessCF"/>.
        /// </summary>
        public ProcessStartInfo StartInfo
        {
            get
            {
                return this._Process.StartInfo;
            }

            set
            {
                this._Process.StartInfo = value;
            }
        }

        /// <summary>
        /// Gets the caption of main window.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public string MainWindowTitle
        {
            get
            {
                // Read through Win32 on every access; not cached.
                return Win32.GetWindowText( this.MainWindowHandle );
            }
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="ProcessCF"/> class.
        /// </summary>
        public ProcessCF()
            : this( new Process() )
        {
        }

        /// <summary>
        /// Private so the static Start methods can wrap a Process returned by Process.Start.
        /// </summary>
        private ProcessCF( Process process )
        {
            this._Process = process;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ProcessCF"/>.
        /// </summary>
        public void Close()
        {
            this._Process.Close();
        }

        /// <summary>
        /// Closes a process that has a user interface by sending a close message to its main window.
        /// </summary>
        /// <returns><value>true</value> if the close message was successfully sent.</returns>
        public bool CloseMainWindow()
        {
            return this._Process.CloseMainWindow();
        }

        /// <summary>
        /// Releases the resources used by the <see cref="ProcessCF"/>.
        /// </summary>
        /// <param name="disposing">true to release the underlying process component.</param>
        protected override void Dispose( bool disposing )
        {
            // Disposes the wrapped Process only on an explicit dispose.
            if( disposing )
            {
                this._Process.Dispose();
            }
        }

        /// <summary>
        /// Immediately stops the associated process.
        /// </summary>
        public void Kill()
        {
            this._Process.Kill();
        }

        /// <summary>
        /// Discards any information about the associated process that has been cached inside the process component.
        /// </summary>
        public void Refresh()
        {
            this._Process.Refresh();
        }

        /// <summary>
        /// Starts (or reuses) the process resource that is specified by the <see cref="StartInfo"/> property of this component and associates it with the component.
        /// </summary>
        /// <returns><value>true</value> Successful started.</returns>
        public bool Start()
        {
            return this._Process.Start();
        }

        /// <summary>
        /// Causes the <see cref="ProcessCF"/> to wait, synchronously, for the associated process to exit.
        /// </summary>
        public void WaitForExit()
        {
            this._Process.WaitForExit();
        }

        /// <summary>
        /// Causes the <see cref="ProcessCF"/> to wait, synchronously, for the associated process to exit.
        /// </summary>
        /// <param name="milliseconds">Time to wait in milliseconds</param>
        /// <returns><value>true</value> Process has exited.</returns>
        public bool WaitForExit( int milliseconds )
        {
            return this._Process.WaitForExit( milliseconds );
        }

        /// <summary>
        /// Searches a fresh snapshot of process entries for this Id and keeps entry index 0 as the
        /// module. First throws InvalidOperationException when no entry matches, for example once
        /// the process has exited.
        /// </summary>
        private void EnsureMainModule()
        {
            if( this._MainModule == null )
            {
                var entries = Win32.GetProcessEntries();
                var entry = entries.First( x => x.ProcessId == this.Id );
                this._MainModule = new ProcessModule( entry, 0 );
            }
        }

        /// <summary>
        /// Gets all processes whose executable file name matches the given name.
        /// </summary>
        /// <returns>All matching processes on the system.</returns>
        public static Process[] GetProcessesByName( string fileName )
        {
            // Compares the name without extension using ==, so matching is case-sensitive: "App"
            // does not match "app.exe". Each match becomes a new Process built from its id.
            return Win32.GetProcessEntries()
                .Where( x => Path.GetFileNameWithoutExtension( x.ExeFile ) == fileName )
                .Select( x => ProcessCF.GetProcess( x.ProcessId ) )
                .ToArray();
        }

        /// <summary>
        /// Uses reflection to reach the non-public Process constructor that takes an id. The
        /// process is not opened or checked here.
        /// </summary>
        private static Process GetProcess( int processId )
        {
            var ctor = typeof( Process ).GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null,
                    new Type[] { typeof( int ) },
                    new ParameterModifier[] { new ParameterModifier( 1 ) } );

            return (Process)ctor.Invoke( new object[] { processId } );
        }

        /// <summary>
        /// Gets all processes.
        /// </summary>
        /// <returns>All processes associated to system.</returns>
        public static Process[] GetProcesses()
        {
            // One Process per snapshot entry. An entry's process can exit before the returned
            // object is used.
            return Win32.GetProcessEntries()
                .Select( x => ProcessCF.GetProcess( x.ProcessId ) )
                .ToArray();
        }

        /// <summary>
        /// Gets the current process.
        /// </summary>
        /// <returns>A <see cref="Process"/> that represents current process.</returns>
        public static Process GetCurrentProcess()
        {
            return Process.GetCurrentProcess();
        }

        /// <summary>
        /// Gets a specific process by id.
        /// </summary>
        /// <param name="processId">Process id</param>
        /// <returns>A <see cref="Process"/> that represents the process with the given id.</returns>
        public static Process GetProcessById( int processId )
        {
            return Process.GetProcessById( processId );
        }

        /// <summary>
        /// Starts the process resource that is specified by the parameter containing process start information (for example, the file name of the process to start) and associates the resource with a new <see cref="ProcessCF"/> component.
        /// </summary>
        /// <param name="startInfo">The <see cref="ProcessStartInfo"/> that contains the information that is used to start the process, including the file name and any command-line arguments.</param>
        /// <returns>
        /// A new <see cref="ProcessCF"/> component that is associated with the process resource.
        /// </returns>
        public static ProcessCF Start( ProcessStartInfo startInfo )
        {
            // Process.Start can return null when no new process is started; the wrapper is created
            // regardless.
            return new ProcessCF( Process.Start( startInfo ) );
        }

        /// <summary>
        /// Starts the process resource that is specified by the parameter containing process start information (for example, the file name of the process to start) and associates the resource with a new <see cref="ProcessCF"/> component.
        /// </summary>
        /// <param name="fileName">The file name of the process that is started.</param>
        /// <param name="arguments">The command-line arguments to use when starting the process.</param>
        /// <returns>
        /// A new <see cref="ProcessCF"/> component that is mapped to the process resource.
        /// </returns>
        public static ProcessCF Start( string fileName, string arguments )
        {
            return ProcessCF.Start( new ProcessStartInfo( fileName, arguments ) );
        }

        /// <summary>
        /// Starts the process resource that is specified by the parameter containing process start information (for example, the file name of the process to start) and associates the resource with a new <see cref="ProcessCF"/> component.
        /// </summary>
        /// <param name="fileName">The file name of the process that is started without parameters. </param>
        /// <returns>
        /// A new <see cref="ProcessCF"/> component that is mapped to the process resource.
        /// </returns>
        public static ProcessCF Start( string fileName )
        {
            // Passes null arguments, which ProcessStartInfo reads back as an empty string.
            return ProcessCF.Start( new ProcessStartInfo( fileName, null ) );
        }
    }
}
