namespace System.Net.Bluetooth
{
    using System;
    using System.Native;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// Singleton that turns Bluetooth stack notifications into .NET events. A single background
    /// thread reads the native queue, and each handler runs on its own thread-pool work item.
    /// </summary>
    public class BluetoothEventMonitor : IDisposable
    {
        /// <summary>
        /// The constructor is private, so this is the only instance. Every subscriber shares one
        /// monitor thread and one stop event.
        /// </summary>
        public static readonly BluetoothEventMonitor Default = new BluetoothEventMonitor();

        /// <summary>
        /// Adding the first handler to any event starts monitoring. Removing the last handler from
        /// all events signals the monitor thread to stop. Every event accessor below follows this
        /// same pattern.
        /// </summary>
        public event EventHandler<BluetoothConnectionEventArgs> Connection
        {
            add
            {
                // The handler must be added before HasEventListener is checked, or the first
                // subscriber would never start the monitor.
                _Connection += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                // The handler must be removed before the check, so that removing the last one sees
                // no listeners and stops monitoring.
                _Connection -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothDisconnectionEventArgs> Disconnection
        {
            add
            {
                _Disconnection += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _Disconnection -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothRoleSwitchEventArgs> RoleSwitch
        {
            add
            {
                _RoleSwitch += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _RoleSwitch -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothModeChangeEventArgs> ModeChange
        {
            add
            {
                _ModeChange += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _ModeChange -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothLinkKeyEventArgs> LinkKeyNotify
        {
            add
            {
                _LinkKeyNotify += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _LinkKeyNotify -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothLinkKeyEventArgs> LinkKeyRevoked
        {
            add
            {
                _LinkKeyRevoked += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _LinkKeyRevoked -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothAVDTPStateChangeEventArgs> AVDTPStateChange
        {
            add
            {
                _AVDTPStateChange += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _AVDTPStateChange -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler<BluetoothPANNumConnectionsEventArgs> PanNumConnectionsChange
        {
            add
            {
                _PanNumConnectionsChange += value;
                // Accessors are not locked. Concurrent add/remove calls on different threads can
                // race on the delegate fields and on the start/stop decision.
                if ( !IsMonitoring && HasEventListener )
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _PanNumConnectionsChange -= value;
                if ( IsMonitoring && !HasEventListener )
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler LocalNameChange
        {
            add
            {
                _LocalNameChange += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _LocalNameChange -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler ClassOfDeviceChange
        {
            add
            {
                _ClassOfDeviceChange += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _ClassOfDeviceChange -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler StackUp
        {
            add
            {
                _StackUp += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _StackUp -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        public event EventHandler StackDown
        {
            add
            {
                _StackDown += value;
                if (!IsMonitoring && HasEventListener)
                {
                    StartMonitoring();
                }
            }
            remove
            {
                _StackDown -= value;
                if (IsMonitoring && !HasEventListener)
                {
                    StopMontoring();
                }
            }
        }

        private EventHandler<BluetoothConnectionEventArgs> _Connection;
        private EventHandler<BluetoothDisconnectionEventArgs> _Disconnection;
        private EventHandler<BluetoothRoleSwitchEventArgs> _RoleSwitch;
        private EventHandler<BluetoothModeChangeEventArgs> _ModeChange;
        private EventHandler<BluetoothLinkKeyEventArgs> _LinkKeyNotify;
        private EventHandler<BluetoothLinkKeyEventArgs> _LinkKeyRevoked;
        private EventHandler<BluetoothAVDTPStateChangeEventArgs> _AVDTPStateChange;
        private EventHandler<BluetoothPANNumConnectionsEventArgs> _PanNumConnectionsChange;
        private EventHandler _LocalNameChange;
        private EventHandler _ClassOfDeviceChange;
        private EventHandler _StackUp;
        private EventHandler _StackDown;
        /// <summary>
        /// Non-null exactly while a monitor thread owns this handle. MonitorThread disposes it and
        /// sets it back to null when it exits.
        /// </summary>
        private SafeHandle _StopMonitoringEventHandle;
        private bool _Disposed;

        /// <summary>
        /// Monitoring counts as active from the moment StartMonitoring creates the handle until
        /// MonitorThread clears it on exit, not only while the thread is waiting.
        /// </summary>
        private bool IsMonitoring
        {
            get { return _StopMonitoringEventHandle != null; }
        }

        /// <summary>
        /// True if any of the twelve events has at least one handler. When this becomes false, the
        /// remove accessors signal the thread to stop.
        /// </summary>
        private bool HasEventListener
        {
            get {
                return (
                    (_Connection != null) ||
                    (_Disconnection != null) ||
                    (_RoleSwitch != null) ||
                    (_ModeChange != null) ||
                    (_LinkKeyNotify != null) || 
                    (_LinkKeyRevoked != null) ||
                    (_AVDTPStateChange != null) ||
                    (_PanNumConnectionsChange != null) ||
                    (_LocalNameChange != null) ||
                    (_ClassOfDeviceChange != null) ||
                    (_StackUp != null) ||
                    (_StackDown != null)
                );
            }
        }

        /// <summary>
        /// Private constructor; use the Default instance.
        /// </summary>
        private BluetoothEventMonitor()
        {}

        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer only calls Dispose(false), which does nothing, so suppressing it loses
            // no cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Create WM MsgQueue objects for receiving Bluetooth event notifications,
        /// then start a background thread to monitor the MsgQueue and fire associated .NET events.
        /// </summary>
        private void StartMonitoring()
        {
            // This guard keeps a second thread from starting while the first still owns the
            // handle. The handle stays set until the thread exits, so a restart right after a stop
            // is skipped until it clears.
            if ( _StopMonitoringEventHandle == null )
            {
                // Create an event to signal when the monitoring thread should stop and start the thread
                // We will dispose this handle in that thread
                _StopMonitoringEventHandle = Win32.CreateEvent(null, false, false, null);
                // The thread's lifetime is tied to the stop event, not to this call.
                // StartMonitoring returns before any notification request is made.
                ThreadPool.QueueUserWorkItem(x => MonitorThread());
            }
        }

        /// <summary>
        /// Signal the background thread to close any open MsgQueue handles and stop looking for events
        /// </summary>
        private void StopMontoring()
        {
            // Fire the stop event.
            // The background thread handles closing opened handles and disposing the event handle.
            if ( _StopMonitoringEventHandle != null )
            { 
                // The event is auto-reset, so this single signal releases exactly one wait, in the
                // monitor thread.
                Win32.SetEvent(_StopMonitoringEventHandle);
            }
        }

        /// <summary>
        /// Queue a Connection notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnConnection(byte[] eventData)
        {
            // Notifications with no subscriber are dropped here, so nothing is queued for them.
            if ( _Connection != null )
            {
                // Handing off to the pool keeps a slow subscriber from blocking the queue reader.
                // Events of the same kind may therefore reach handlers out of order.
                ThreadPool.QueueUserWorkItem(x => OnConnectionThread(eventData));
            }
        }

        /// <summary>
        /// Fire a Connection event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnConnectionThread(byte[] eventData)
        {
            // Checked again because the last handler may have been removed between queueing and
            // running. The same double check appears in every handler below.
            if ( _Connection != null )
            {
                Debug.WriteLine("BTE.CONNECTION");
                // The sender is always null because the class is a singleton. Event data is parsed
                // lazily in the args object.
                _Connection(null, new BluetoothConnectionEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a Disconnection notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnDisconnection(byte[] eventData)
        {
            if ( _Disconnection != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnDisconnectionThread(eventData));
            }
        }

        /// <summary>
        /// Fire a Disconnection event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnDisconnectionThread(byte[] eventData)
        {
            if ( _Disconnection != null )
            {
                Debug.WriteLine("BTE.DISCONNECTION");
                _Disconnection(null, new BluetoothDisconnectionEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a RoleSwitch notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnRoleSwitch(byte[] eventData)
        {
            if ( _RoleSwitch != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnRoleSwitchThread(eventData));
            }
        }

        /// <summary>
        /// Fire a RoleSwitch event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnRoleSwitchThread(byte[] eventData)
        {
            if ( _RoleSwitch != null )
            {
                Debug.WriteLine("BTE.ROLE_SWITCH");
                _RoleSwitch(null, new BluetoothRoleSwitchEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a ModeChange notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnModeChange(byte[] eventData)
        {
            if ( _ModeChange != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnModeChangeThread(eventData));
            }
        }

        /// <summary>
        /// Fire a ModeChange event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnModeChangeThread(byte[] eventData)
        {
            if ( _ModeChange != null )
            {
                Debug.WriteLine("BTE.MODE_CHANGE");
                _ModeChange(null, new BluetoothModeChangeEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a LinkKeyNotify notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnLinkKeyNotify(byte[] eventData)
        {
            if ( _LinkKeyNotify != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnLinkKeyNotifyThread(eventData));
            }
        }

        /// <summary>
        /// Fire a LinkKeyNotify event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnLinkKeyNotifyThread(byte[] eventData)
        {
            if ( _LinkKeyNotify != null )
            {
                Debug.WriteLine("BTE.KEY_NOTIFY");
                _LinkKeyNotify(null, new BluetoothLinkKeyEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a LinkKeyRevoked notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnLinkKeyRevoked(byte[] eventData)
        {
            if ( _LinkKeyRevoked != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnLinkKeyRevokedThread(eventData));
            }
        }

        /// <summary>
        /// Fire a LinkKeyRevoked event
        /// </summary>
        /// <param name="eventData"></param>
        private void OnLinkKeyRevokedThread(byte[] eventData)
        {
            if ( _LinkKeyRevoked != null )
            {
                Debug.WriteLine("BTE.KEY_REVOKED");
                _LinkKeyRevoked(null, new BluetoothLinkKeyEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a AVDTPStateChange notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnAVDTPStateChange(byte[] eventData)
        {
            if ( _AVDTPStateChange != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnAVDTPStateChangeThread(eventData));
            }
        }

        /// <summary>
        /// Fire a AVDTPStateChange event.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnAVDTPStateChangeThread(byte[] eventData)
        {
            if ( _AVDTPStateChange != null )
            {
                Debug.WriteLine("BTE.AVDTP_STATE");
                _AVDTPStateChange(null, new BluetoothAVDTPStateChangeEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a PanNumConnects notification on a background thread so it doesn't interfere with the notification processor.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnPanNumConnectionsChange(byte[] eventData)
        {
            if ( _PanNumConnectionsChange != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnPanNumConnectionsChangeThread(eventData));
            }
        }

        /// <summary>
        /// Fire a Personal Area Network PanNumConnects event.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnPanNumConnectionsChangeThread(byte[] eventData)
        {
            if ( _PanNumConnectionsChange != null )
            {
                Debug.WriteLine("BTE.AN_CONNECTIONS");
                _PanNumConnectionsChange(null, new BluetoothPANNumConnectionsEventArgs(eventData));
            }
        }

        /// <summary>
        /// Queue a LocalNameChange notification on a background thread so it doesn't 
        /// interfere with the notification processor.
        /// </summary>
        private void OnLocalNameChange()
        {
            if (_LocalNameChange != null)
            {
                ThreadPool.QueueUserWorkItem(x => OnLocalNameChangeThread());
            }
        }

        /// <summary>
        /// Fire a LocalNameChange event
        /// </summary>
        private void OnLocalNameChangeThread()
        {
            if (_LocalNameChange != null)
            {
                Debug.WriteLine("BTE.LOCAL_NAME");
                _LocalNameChange(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Queue a ClassOfDeviceChange notification on a background thread so it doesn't 
        /// interfere with the notification processor.
        /// </summary>
        private void OnCODChange()
        {
            if (_ClassOfDeviceChange != null)
            {
                ThreadPool.QueueUserWorkItem(x => OnCODChangeThread());
            }
        }

        /// <summary>
        /// Fire a ClassOfDeviceChange event
        /// </summary>
        private void OnCODChangeThread()
        {
            if (_ClassOfDeviceChange != null)
            {
                Debug.WriteLine("BTE.COD");
                _ClassOfDeviceChange(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Queue a StackUp notification on a background thread so it doesn't interfere with
        /// the notification processor.
        /// </summary>
        private void OnStackUp()
        {
            if ( _StackUp != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnStackUpThread());
            }
        }

        /// <summary>
        /// Fire a StackUp event
        /// </summary>
        private void OnStackUpThread()
        {
            if ( _StackUp != null )
            {
                Debug.WriteLine("BTE.STACK_UP");
                _StackUp(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Queue a StackDown notification on a background thread so it doesn't interfere with
        /// the notification processor.
        /// </summary>
        private void OnStackDown()
        {
            if ( _StackDown != null )
            {
                ThreadPool.QueueUserWorkItem(x => OnStackDownThread());
            }
        }

        /// <summary>
        /// Fire a StackDown event
        /// </summary>
        private void OnStackDownThread()
        {
            if ( _StackDown != null )
            {
                Debug.WriteLine("BTE.STACK_DOWN");
                _StackDown(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Repeatedly wait for Bluetooth event notifications and process them.
        /// </summary>
        private void MonitorThread()
        {
            bool stopRequested = false;
            try
            {
            // Taking ownership here means the handle is closed when this thread exits, whatever
            // path it takes out.
            using ( SafeHandle stopMonitoringEvent = _StopMonitoringEventHandle )
            {
                // One unmanaged buffer sized for a single BTEVENT is reused for every read.
                using ( SafeHandle eventBuffer = Win32.Alloc(Marshal.SizeOf(typeof(BTEVENT))) )
                {
                    // Create a Message Queue on which to receive events and a MessageQueueReceiver
                    MSGQUEUEOPTIONS queueOptions = new MSGQUEUEOPTIONS();
                    queueOptions.Size = Marshal.SizeOf(typeof(MSGQUEUEOPTIONS));
                    queueOptions.Flags = MSGQUEUE.NONE;
                    // The queue buffers at most 10 notifications. Beyond that the stack's writes
                    // depend on queue semantics outside this code.
                    queueOptions.MaxMessages = 10;
                    // Each message is exactly one BTEVENT, so one read fills eventBuffer
                    // completely.
                    queueOptions.MaxMessageSize = Marshal.SizeOf(typeof(BTEVENT));
                    // This process only reads the queue. The stack is the writer through
                    // RequestBluetoothNotifications.
                    queueOptions.ReadAccess = 1;
                    using ( SafeHandle messageQueue = Win32.CreateMsgQueue(null, ref queueOptions) )
                    {
                        if ( messageQueue.IsInvalid )
                        {
                            // The throw is caught at the end of MonitorThread. The using blocks
                            // dispose the stop event, and _StopMonitoringEventHandle is then
                            // cleared.
                            throw new Exception("Create MsgQueue failed");
                        }
                        // Request notifications on the MessageQueue
                        using ( SafeHandle messageQueueReceiver = Win32.RequestBluetoothNotifications(BTE_CLASS.CONNECTIONS|BTE_CLASS.PAIRING|BTE_CLASS.DEVICE|BTE_CLASS.STACK|BTE_CLASS.AVDTP|BTE_CLASS.SERVICE, messageQueue) )
                        {
                            if ( messageQueueReceiver.IsInvalid )
                            {
                                throw new Exception("RequestBluetoothNotifications failed");
                            }

                            // Continue to monitor the notification queue until the monitoring thread is asked to stop
                            WAIT wait = Win32.WaitForMultipleObjects(new SafeHandle[]{messageQueue, _StopMonitoringEventHandle}, false, TimeSpan.FromMilliseconds(-1));
                            // Only the stop event, at index 1, ends the loop. Every other wait
                            // result goes back to waiting.
                            while ( wait != WAIT.OBJECT_1 )
                            {
                                switch ( wait )
                                {
                                    case WAIT.OBJECT_0:
                                        {
                                            // Read the notification from the MessageQueue
                                            int bytesRead, flags;
                                            // The -1 timeout blocks until a message arrives. A
                                            // failed read is skipped without logging.
                                            if ( Win32.ReadMsgQueue(
                                                        messageQueue,
                                                        eventBuffer, Marshal.SizeOf(typeof(BTEVENT)), 
                                                        out bytesRead, -1, 
                                                        out flags) )
                                            {
                                                // Marshall the event and handle it
                                                BTEVENT e = MarshalSafe.ToStruct<BTEVENT>(eventBuffer);
                                                switch ( e.EventId )
                                                {
                                                    case BTE.CONNECTION:
                                                        OnConnection(e.EventData);
                                                        break;
                                                    case BTE.DISCONNECTION:
                                                        OnDisconnection(e.EventData);
                                                        break;
                                                    case BTE.ROLE_SWITCH:
                                                        OnRoleSwitch(e.EventData);
                                                        break;
                                                    case BTE.MODE_CHANGE:
                                                        OnModeChange(e.EventData);
                                                        break;
                                                    // Page timeouts are only logged and have no public
                                                    // event.
                                                    case BTE.PAGE_TIMEOUT:
                                                        Debug.WriteLine("BTE.PAGE_TIMEOUT");
                                                        break;
                                                    case BTE.KEY_NOTIFY:
                                                        OnLinkKeyNotify(e.EventData);
                                                        break;
                                                    case BTE.KEY_REVOKED:
                                                        OnLinkKeyRevoked(e.EventData);
                                                        break;
                                                    case BTE.LOCAL_NAME:
                                                        OnLocalNameChange();
                                                        break;
                                                    case BTE.COD:
                                                        OnCODChange();
                                                        break;
                                                    case BTE.STACK_UP:
                                                        OnStackUp();
                                                        break;
                                                    case BTE.STACK_DOWN:
                                                        OnStackDown();
                                                        break;
                                                    case BTE.AVDTP_STATE:
                                                        OnAVDTPStateChange(e.EventData);
                                                        break;
                                                    case BTE.AN_CONNECTIONS:
                                                        OnPanNumConnectionsChange(e.EventData);
                                                        break;
                                                    // Event ids with no matching case are dropped.
                                                    default:
                                                        // Ignore unknown notifications
                                                        break;
                                                }
                                            }
                                            break;
                                        }

                                    case WAIT.ABANDONED_0:
                                        // abandoned - skip to next iteration
                                        break;

                                    // The wait timeout is infinite, so this result is not
                                    // expected.
                                    case WAIT.TIMEOUT:
                                        // impossible - skip to next iteration
                                        break;

                                    case WAIT.FAILED:
                                        // exceptions not allowed here.
                                        // debug, then wait a while before next iteration (so exceptions don't flood output)
                                        int lastError = Marshal.GetLastWin32Error();
                                        Debug.WriteLine(String.Format("{0} FAILED, Error = {1}", GetType().Name, lastError));
                                        // Backing off one second keeps a persistent failure from
                                        // spinning the CPU and flooding debug output.
                                        Thread.Sleep(1000);
                                        break;
                                }

                                // Surface the notifications until the monitor thread is asked to stop
                                wait = Win32.WaitForMultipleObjects(new SafeHandle[]{messageQueue, _StopMonitoringEventHandle}, false, TimeSpan.FromMilliseconds(-1));
                            }
                            stopRequested = true;

                        }
                    }
                }
            }
            }
            catch ( Exception ex )
            {
                Debug.WriteLine(String.Format("{0} FAILED, {1}", GetType().Name, ex.Message));
            }
            // Clearing this lets a later subscriber start a new thread. Before this point
            // StartMonitoring sees the old handle and skips the start, so a handler added while
            // this thread was stopping restarts monitoring here, unless the monitor was disposed.
            _StopMonitoringEventHandle = null;
            if ( stopRequested && HasEventListener && !_Disposed )
            {
                StartMonitoring();
            }
        }
        /// <summary>
        /// Only a signal is sent. The thread clears the handle itself, so Dispose may return while
        /// the queue is still open.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if ( disposing )
            {
                _Disposed = true;
                // Tell the monitor thread to stop and cleanup native handles
                // This method does not coordinate with the monitor thread to get a guarantee that the
                // thread has exited.  This means we are limiting the complexity of the cleanup code,
                // but may leave a stray message queue open for a while in some race conditions.
                if ( _StopMonitoringEventHandle != null )
                {
                    Win32.SetEvent(_StopMonitoringEventHandle);
                }
            }
        }
        ~BluetoothEventMonitor()
        {
            // Native handles belong to the monitor thread's using blocks, so the finalizer has
            // nothing to release.
            Dispose(false);
        }
      
    }
}
