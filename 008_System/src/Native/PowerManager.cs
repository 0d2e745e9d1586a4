/*
 * Exposes power-state change notifications as a .NET event and passes device power requests
 * through to Win32. The first subscriber to PowerStateChanged starts a thread-pool worker. The
 * worker creates a message queue, asks the system to post power broadcasts to it, and waits on
 * that queue and on a stop event. Each broadcast it reads has its battery percentages normalised
 * and is then passed to OnPowerNotify, which raises the event on the worker thread. Removing the
 * last subscriber signals the stop event, which ends the worker's loop and disposes its handles.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Native
{
    public class PowerManager
    {
        private EventHandler<PowerStateChangedEventArgs> _PowerStateChanged;

        /// <summary>
        /// Signalled to end the worker loop; it is non-null exactly while notifications are active,
        /// which is what PowerNotifyActive reports.
        /// </summary>
        private EventWaitHandle _StopNotificationsWaitHandle;

        public event EventHandler<PowerStateChangedEventArgs> PowerStateChanged
        {
            add
            {
                _PowerStateChanged += value;
                // The first subscriber starts the worker; later subscribers join the one already
                // running.
                if (_PowerStateChanged != null && !this.PowerNotifyActive)
                    this.StartNotifications();
            }
            remove
            {
                _PowerStateChanged -= value;
                // The worker stops only when the last subscriber is removed.
                if (_PowerStateChanged == null && this.PowerNotifyActive)
                    this.StopNotifications();
            }
        }

        public bool PowerNotifyActive { get { return _StopNotificationsWaitHandle != null; } }

        private void StartNotifications()
        {
            if (_StopNotificationsWaitHandle == null)
            {
                // StartNotifications blocks on this event until the worker thread has actually
                // begun running.
                using (var asyncStartWaitHandle = new ManualResetEvent(false))
                {
                    _StopNotificationsWaitHandle = new ManualResetEvent(false);
                    // The worker is static and gets everything it needs in an object array: the
                    // start event, the stop event and the callback, in that order.
                    ThreadPool.QueueUserWorkItem(PowerNotifyThread, new object[] {
                        asyncStartWaitHandle,
                        _StopNotificationsWaitHandle,
                        new Action<POWER_BROADCAST>(this.OnPowerNotify)
                    });
                    // The worker signals this before it uses the event again, so disposing it
                    // after the wait is safe.
                    asyncStartWaitHandle.WaitOne();
                }
            }
        }

        private void StopNotifications()
        {
            if (_StopNotificationsWaitHandle != null)
            {
                _StopNotificationsWaitHandle.Set();
                // Nulling the field lets a later subscription start a fresh worker while the old
                // one is still shutting down.
                _StopNotificationsWaitHandle = null;
            }
        }

        private void OnPowerNotify(POWER_BROADCAST value)
        {
            // Runs on the worker's pool thread, not the subscriber's thread, and always passes
            // null as the sender.
            if (_PowerStateChanged != null)
                _PowerStateChanged(null, new PowerStateChangedEventArgs(value));
        }

        public void DevicePowerNotify(string deviceName, DEVICE_POWER_STATE deviceState)
        {
            Win32.DevicePowerNotify(deviceName, deviceState);
        }

        /// <summary>
        /// Worker loop: it reads the three state items in the order StartNotifications packed them
        /// and runs until the stop event is signalled.
        /// </summary>
        private static void PowerNotifyThread(object state)
        {
            var actualState = (object[])state;
            var asyncStartWaitHandle = (EventWaitHandle)actualState[0];
            var stopNotificationsWaitHandle = (EventWaitHandle)actualState[1];
            var callback = (Action<POWER_BROADCAST>)actualState[2];

            // The start event is signalled before the queue is set up, so StartNotifications
            // returns without waiting for setup to succeed.
            asyncStartWaitHandle.Set();

            // The options give a read-only queue holding up to 32 messages of at most 512 bytes
            // each.
            var msgOptions = new MSGQUEUEOPTIONS()
            {
                Size = Marshal.SizeOf(typeof(MSGQUEUEOPTIONS)),
                Flags = MSGQUEUE.NOPRECOMMIT,
                MaxMessages = 32,
                MaxMessageSize = 512,
                ReadAccess = 1,
            };

            using ( var msgQueue = Win32.CreateMsgQueue( "PowerNotifications", ref msgOptions ) )
            {
                if ( msgQueue.IsInvalid )
                    throw new InvalidOperationException();

                // PBT.ALL requests every kind of power broadcast, all delivered into msgQueue.
                using ( var powerNotifyHandle = Win32.RequestPowerNotifications( msgQueue, PBT.ALL ) )
                {
                    if ( powerNotifyHandle.IsInvalid )
                        throw new InvalidOperationException();

                    // The order matters: index 0 is the queue and index 1 is the stop event, and
                    // the wait results below are compared against those indexes.
                    var waitHandles = new SafeHandle[] { msgQueue, new SafeNoCleanupNecessaryHandle( stopNotificationsWaitHandle.Handle ) };
                    for ( var waiting = false; !waiting; )
                    {
                        // Because waitAll is false, the wait returns as soon as either handle is
                        // signalled, and it has no timeout.
                        var waitResult = Win32.WaitForMultipleObjects( waitHandles.Length, waitHandles, /*waitAll*/false, Win32.INFINITE_TIMESPAN );

                        switch ( waitResult )
                        {
                            // OBJECT_0 + 1 means the stop event at index 1 was signalled. That
                            // result, or ABANDONED_0, ends the loop and lets the using blocks
                            // release the notification request and the queue.
                            case WAIT.OBJECT_0 + 1:
                            case WAIT.ABANDONED_0:
                                waiting = true;
                                continue;

                            case WAIT.OBJECT_0:
                                POWER_BROADCAST broadcast;
                                int bytesRead, flags;

                                // A zero timeout is enough here because the wait has just reported
                                // the queue as readable.
                                if ( Win32.ReadMsgQueue<POWER_BROADCAST>( msgQueue, out broadcast, out bytesRead, 0, out flags ) )
                                {
                                    // Any percentage outside 0 to 100 is replaced with 0; for
                                    // example, 150 becomes 0, while 100 is kept.
                                    if ( broadcast.PowerInfo.BatteryLifePercent < 0 || broadcast.PowerInfo.BatteryLifePercent > 100 )
                                        broadcast.PowerInfo.BatteryLifePercent = 0;
                                    if ( broadcast.PowerInfo.BackupBatteryLifePercent < 0 || broadcast.PowerInfo.BackupBatteryLifePercent > 100 )
                                        broadcast.PowerInfo.BackupBatteryLifePercent = 0;

                                    callback( broadcast );
                                }
                                continue;

                            case WAIT.FAILED:
                                // After a failed wait the worker sleeps 500 ms and waits again,
                                // rather than ending or spinning.
                                Thread.Sleep( 500 );
                                continue;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Carries the broadcast read from the queue, with its battery percentages already normalised
    /// to 0 to 100.
    /// </summary>
    public class PowerStateChangedEventArgs : EventArgs
    {
        public POWER_BROADCAST State { get; private set; }

        internal PowerStateChangedEventArgs(POWER_BROADCAST value)
        {
            this.State = value;
        }
    }
}
