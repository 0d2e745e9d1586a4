/*
 * Watches a registry key and its whole subtree on a background thread, raising RegChanged each
 * time the system signals a change that matches the filter, and Error when watching fails. Start
 * works out the root hive handle and the subkey path, resets the shared terminate event and
 * launches the thread. MonitorThread checks its arguments, runs ThreadLoop and clears _Thread when
 * the loop ends. Stop sets the terminate event and joins the thread. _ThreadLock serializes Start,
 * Stop and changes to the filter, so the filter must be set before Start.
 */
using System.Native;
using System.IO;
using Microsoft.Win32;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using System;

namespace Microsoft.Win32
{
    public class RegistryMonitor : IDisposable
    {
        private ManualResetEvent _EventTerminate = new ManualResetEvent(false);
        private ErrorEventHandler _Error;
        private REG_NOTIFY_CHANGE _RegFilter = REG_NOTIFY_CHANGE.NAME | REG_NOTIFY_CHANGE.ATTRIBUTES | REG_NOTIFY_CHANGE.LAST_SET | REG_NOTIFY_CHANGE.SECURITY;
        private EventHandler _RegChanged;
        private bool _Disposed = false;
        private RegistryHive? _Hive = null;
        private string _Name = null;
        private object _ThreadLock = new object();
        private Thread _Thread;

        public event ErrorEventHandler Error
        {
            add
            {
                // Subscribing needs no lock: the combined delegate is stored only if _Error still
                // equals the snapshot. If another thread changed it first, the loop retries with
                // the value CompareExchange returned.
                ErrorEventHandler errorEventHandler1 = this._Error;
                ErrorEventHandler comparand;
                do
                {
                    comparand = errorEventHandler1;
                    ErrorEventHandler errorEventHandler2 = (ErrorEventHandler)Delegate.Combine((Delegate)comparand, (Delegate)value);
                    errorEventHandler1 = Interlocked.CompareExchange<ErrorEventHandler>(ref this._Error, errorEventHandler2, comparand);
                }
                while (errorEventHandler1 != comparand);
            }
            remove
            {
                ErrorEventHandler errorEventHandler1 = this._Error;
                ErrorEventHandler comparand;
                do
                {
                    comparand = errorEventHandler1;
                    ErrorEventHandler errorEventHandler2 = (ErrorEventHandler)Delegate.Remove((Delegate)comparand, (Delegate)value);
                    errorEventHandler1 = Interlocked.CompareExchange<ErrorEventHandler>(ref this._Error, errorEventHandler2, comparand);
                }
                while (errorEventHandler1 != comparand);
            }
        }

        public event EventHandler RegChanged
        {
            add
            {
                // Uses the same compare-and-swap retry as the Error event.
                EventHandler eventHandler1 = this._RegChanged;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler1;
                    EventHandler eventHandler2 = (EventHandler)Delegate.Combine((Delegate)comparand, (Delegate)value);
                    eventHandler1 = Interlocked.CompareExchange<EventHandler>(ref this._RegChanged, eventHandler2, comparand);
                }
                while (eventHandler1 != comparand);
            }
            remove
            {
                EventHandler eventHandler1 = this._RegChanged;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler1;
                    EventHandler eventHandler2 = (EventHandler)Delegate.Remove((Delegate)comparand, (Delegate)value);
                    eventHandler1 = Interlocked.CompareExchange<EventHandler>(ref this._RegChanged, eventHandler2, comparand);
                }
                while (eventHandler1 != comparand);
            }
        }

    /// <summary>
    /// Watches the key by its full name, so the first path segment names the hive and is resolved
    /// in Start.
    /// </summary>
    public RegistryMonitor(RegistryKey registryKey) : this(registryKey.Name)
{
}
    
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize((object)this);
    }
        public bool IsMonitoring {
            // True from Start until MonitorThread's finally clears _Thread, so a thread that ended
            // on an error reports false.
            get { return _Thread != null; }
        }

        public REG_NOTIFY_CHANGE RegChangeNotifyFilter {
            get { return _RegFilter; }
            set {
                // The lock keeps the check and the assignment atomic against Start, so the filter
                // cannot change while a thread is being launched.
                lock (_ThreadLock)
                {
                    if (IsMonitoring)
                        throw new InvalidOperationException("Monitoring thread is already running");
                    _RegFilter = value;
                }
            }
        }

    public RegistryMonitor(string name) {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof (name));
      this._Name = name;
    }

    /// <summary>
    /// subKey is not checked here; a null or empty value surfaces later through the Error event.
    /// </summary>
    public RegistryMonitor(RegistryHive registryHive, string subKey) {
      this._Hive = new RegistryHive?(registryHive);
      this._Name = subKey;
    }
    

        private void MonitorThread(SafeHandle registryHive,
                                   string subKeyName) {
            // The argument checks run inside the try so that failures reach subscribers through
            // Error instead of escaping as an unhandled exception on a worker thread.
            try {
                if (registryHive == null)
                    throw new ArgumentNullException("registryHive");
                if (string.IsNullOrEmpty(subKeyName))
                    throw new ArgumentNullException("subKeyName");
                this.ThreadLoop(registryHive, subKeyName);
            }
            catch (Exception ex) {
                this.OnError(ex);
            }
            finally {
                // Clearing _Thread lets a later Start launch a new thread, however the loop ended.
                this._Thread = (Thread) null;
            }
        }

    protected virtual void OnError(Exception e) {
      // Copying the delegate to a local keeps a concurrent unsubscribe from emptying it between
      // the check and the call.
      ErrorEventHandler local = this._Error;
      if (local == null)
        return;
      local((object) this, new ErrorEventArgs(e));
    }

    protected virtual void OnRegChanged() {
      EventHandler local = this._RegChanged;
      if (local == null)
        return;
      // Handlers run on the monitor thread and receive null EventArgs.
      local((object) this, (EventArgs) null);
    }
        public void Start ()
        {
            
            this.EnsureNotDisposed();
            lock (this._ThreadLock)
            {
                if (!this.IsMonitoring)
                {
                    SafeHandle registryHive;
                    string subKeyName;
                    if (this._Hive.HasValue)
                    {
                        registryHive = System.Native.Win32.RegGetSystemKey(this._Hive.Value);
                        subKeyName = this._Name;
                    }
                    else
                    {
                        // For example, "HKEY_CURRENT_USER\Software\App" gives hive segment
                        // "HKEY_CURRENT_USER" and subkey "Software\App". A name with only one
                        // segment gives an empty subkey, which MonitorThread reports through
                        // Error.
                        string[] strArray = this._Name.Split('\\');
                        registryHive = System.Native.Win32.RegGetSystemKey(strArray[0]);
                        subKeyName = string.Join("\\", strArray, 1, strArray.Length - 1);
                    }
                    // Reset clears a Set left by an earlier Stop; without it the new loop would
                    // exit at once.
                    this._EventTerminate.Reset();
                    this._Thread = new Thread(new ThreadStart(() => this.MonitorThread(registryHive, subKeyName)));
                    // A background thread lets the process exit while monitoring is still running.
                    this._Thread.IsBackground = true;
                    this._Thread.Start();
                }
            }
        }

        public void Stop() {
            
            this.EnsureNotDisposed();
            lock (this._ThreadLock)
            {
                Thread thread = this._Thread;
                if (thread == null)
                    return;
                // Set wakes WaitAny in ThreadLoop through its second handle. Join then waits until
                // the loop has closed its key handle.
                this._EventTerminate.Set();
                thread.Join();
            }
        }

        private void ThreadLoop(SafeHandle registryHive, string registrySubKeyName) {
            // The opened key stays open for the thread's lifetime and is closed by using when the
            // loop exits or throws.
            using (SafeHandle hkey = System.Native.Win32.RegOpenKeyEx(registryHive, registrySubKeyName, REG_OPTION.NON_VOLATILE, REGSAM.READ)) {
                AutoResetEvent autoEvent = new AutoResetEvent(false);
                WaitHandle[] waitHandles = new WaitHandle[] {
      (WaitHandle) autoEvent,
      (WaitHandle) this._EventTerminate
    };
                // Polls the terminate event without blocking before each re-registration.
                while (!this._EventTerminate.WaitOne(0, true)) {
                    // With watch-subtree and asynchronous both true, the call returns at once and
                    // signals autoEvent on the next matching change. Each registration fires only
                    // once, so it is renewed on every pass.
                    int code = System.Native.Win32.RegNotifyChangeKeyValue(hkey, true, this._RegFilter, autoEvent.SafeWaitHandle, true);
                    if (code != 0)
                        throw new Win32Exception(code);
                    // Index 0 is autoEvent, so only a registry change raises RegChanged. Index 1
                    // is the terminate event, and the loop condition then ends the loop.
                    if (WaitHandle.WaitAny(waitHandles) == 0)
                        this.OnRegChanged();
                }
            }
        }

        ~RegistryMonitor() {
          // Passing false only marks the instance disposed; it neither stops the thread nor
          // touches the event.
          this.Dispose(false);
        }

    private void EnsureNotDisposed() {
      if (this._Disposed)
        throw new ObjectDisposedException((string) null, "This instance is already disposed");
    }

        private void Dispose(bool disposing) {
            if (disposing) {
                if (!this._Disposed)
                    this.Stop();
                // Exchange nulls the field and hands the old event to using, which disposes it.
                using (Interlocked.Exchange<ManualResetEvent>(ref this._EventTerminate, (ManualResetEvent) null)) {
                }
            }
            this._Disposed = true;
        }
    }
}
