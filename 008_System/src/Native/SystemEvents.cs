/*
 * Turns system notifications into static .NET events. The first subscription to an event registers
 * its NOTIFICATION_EVENT with one shared EventNotificationListener. The listener creates a named
 * event, passes the matching path to Win32.CeRunAppAtEvent, and wakes a thread-pool loop to wait
 * on it; removing the last handler undoes this. The loop waits on a cancel handle, a refresh
 * handle and one handle per registered notification. When a notification handle fires, it looks up
 * the current delegate through GetEventHandler and invokes it. Add and Remove signal refresh or
 * cancel so that the loop rebuilds its wait array, or leaves when nothing remains registered.
 */
using System;
using System.Baseclasses;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Native;

namespace System.Native
{
    public static class SystemEvents
    {
        #region Fields

        /// <summary>
        /// Joined with a name from _SystemNotificationEventNames to form the path given to
        /// Win32.CeRunAppAtEvent; Add creates its handle under the same bare name, so the path and
        /// the handle refer to one named event.
        /// </summary>
        private const string NAMED_EVENTS_ROOT = @"\\.\Notifications\NamedEvents\";

        /// <summary>
        /// One backing delegate per public event. Null means no subscribers, and the accessors use
        /// the change to or from null to decide when to register or unregister the notification
        /// with _EventListener.
        /// </summary>
        private static EventHandler _TimeChange;
        private static EventHandler _SunchonizationComplete;
        private static EventHandler _AcPowerOn;
        private static EventHandler _AcPowerOff;
        private static EventHandler _NetworkConnected;
        private static EventHandler _NetworkDisconnected;
        private static EventHandler _PcCardChange;
        private static EventHandler _IrDiscovered;
        private static EventHandler _SerialDeviceDetected;
        private static EventHandler _DeviceRestoreComplete;
        private static EventHandler _DeviceWake;
        private static EventHandler _TimeZoneChange;
        private static EventHandler _DeviceNameChange;
        private static EventHandler _RndisDeviceDetected;
        private static EventHandler _InternetProxyChange;
        #endregion

        /// <summary>
        /// Add and Remove index this array by the numeric value of a NOTIFICATION_EVENT, so each
        /// name's position must match the value of its enum member.
        /// </summary>
        private static readonly string[] _SystemNotificationEventNames;

        /// <summary>
        /// Shared by every event of this class; because Add throws on duplicates, its dictionary
        /// holds at most one handle per notification.
        /// </summary>
        private static EventNotificationListener _EventListener = new EventNotificationListener();

        static SystemEvents()
        {
            // Fifteen names follow the leading null, one for each notification case the listen
            // loop's switch can dispatch.
            _SystemNotificationEventNames = new string[]
            {
                null,
                "Win32_TimeChange",
                "Win32_SyncCompleted",
                "Win32_ACOn",
                "Win32_ACOff",
                "Win32_NetConnected",
                "Win32_NetDisconnected",
                "Win32_PCCardChange",
                "Win32_IRDiscovered",
                "Win32_SerialDetected",
                "Win32_Restoreded",
                "Win32_DeviceWake",
                "Win32_TimeZoneChange",
                "Win32_NameChanged",
                "Win32_RNDIS",
                "Win32_ProxyChanged",
            };
        }

        #region Events

        /// <summary>
        /// Occurs when the system time has changed.
        /// </summary>
        public static event EventHandler TimeChange
        {
            add
            {
                // Registration happens only on the change from no subscribers to one; adding null
                // leaves the field null and registers nothing. Every other event here repeats this
                // pattern with its own field and NOTIFICATION_EVENT.
                if (_TimeChange == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.TIME_CHANGE);

                _TimeChange += value;
            }
            remove
            {
                // Removing while the field is already null does nothing. Removing a delegate that
                // was never added leaves the field unchanged, so the notification stays
                // registered; only a change to null unregisters it.
                if (_TimeChange != null)
                {
                    _TimeChange -= value;

                    if (_TimeChange == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.TIME_CHANGE);
                }
            }
        }

        /// <summary>
        /// Occurs when data synchronization has finished.
        /// </summary>
        public static event EventHandler SunchonizationComplete
        {
            add
            {
                if (_SunchonizationComplete == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.SYNC_END);

                _SunchonizationComplete += value;
            }
            remove
            {
                if (_SunchonizationComplete != null)
                {
                    _SunchonizationComplete -= value;

                    if (_SunchonizationComplete == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.SYNC_END);
                }
            }
        }

        /// <summary>
        /// Occurs when the device has switched to using AC power.
        /// </summary>
        public static event EventHandler AcPowerOn
        {
            add
            {
                if (_AcPowerOn == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.ON_AC_POWER);

                _AcPowerOn += value;
            }
            remove
            {
                if (_AcPowerOn != null)
                {
                    _AcPowerOn -= value;

                    if (_AcPowerOn == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.ON_AC_POWER);
                }
            }
        }

        /// <summary>
        /// Occurs when the device has switched to using battery power source.
        /// </summary>
        public static event EventHandler AcPowerOff
        {
            add
            {
                if (_AcPowerOff == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.OFF_AC_POWER);

                _AcPowerOff += value;
            }
            remove
            {
                if (_AcPowerOff != null)
                {
                    _AcPowerOff -= value;

                    if (_AcPowerOff == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.OFF_AC_POWER);
                }
            }
        }


        /// <summary>
        /// Occurs when the network connection is re-established.
        /// </summary>
        public static event EventHandler NetworkConnected
        {
            add
            {
                if (_NetworkConnected == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.NET_CONNECT);

                _NetworkConnected += value;
            }
            remove
            {
                if (_NetworkConnected != null)
                {
                    _NetworkConnected -= value;

                    if (_NetworkConnected == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.NET_CONNECT);
                }
            }
        }

        /// <summary>
        /// Occurs when the network connection has ended.
        /// </summary>
        public static event EventHandler NetworkDisconnected
        {
            add
            {
                if (_NetworkDisconnected == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.NET_DISCONNECT);

                _NetworkDisconnected += value;
            }
            remove
            {
                if (_NetworkDisconnected != null)
                {
                    _NetworkDisconnected -= value;

                    if (_NetworkDisconnected == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.NET_DISCONNECT);
                }
            }
        }

        /// <summary>
        /// Occurs when a PCMCIA card is inserted or removed.
        /// </summary>
        public static event EventHandler PcCardChange
        {
            add
            {
                // This must be the same NOTIFICATION_EVENT that GetEventHandler maps back to
                // _PcCardChange, otherwise the listener would wait on it without ever calling
                // these handlers.
                if (_PcCardChange == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.DEVICE_CHANGE);

                _PcCardChange += value;
            }
            remove
            {
                if (_PcCardChange != null)
                {
                    _PcCardChange -= value;

                    if (_PcCardChange == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.DEVICE_CHANGE);
                }
            }
        }

        /// <summary>
        /// Occurs when an IR device has been discovered via its IR interface.
        /// </summary>
        public static event EventHandler IrDiscovered
        {
            add
            {
                if (_IrDiscovered == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.IR_DISCOVERED);

                _IrDiscovered += value;
            }
            remove
            {
                if (_IrDiscovered != null)
                {
                    _IrDiscovered -= value;

                    if (_IrDiscovered == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.IR_DISCOVERED);
                }
            }
        }

        /// <summary>
        /// Occurs when a serial device has been placed on a connection.
        /// </summary>
        public static event EventHandler SerialDeviceDetected
        {
            add
            {
                // RS232_DETECTED pairs with _SerialDeviceDetected here and in GetEventHandler; the
                // two places must be kept in step.
                if (_SerialDeviceDetected == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.RS232_DETECTED);

                _SerialDeviceDetected += value;
            }
            remove
            {
                if (_SerialDeviceDetected != null)
                {
                    _SerialDeviceDetected -= value;

                    if (_SerialDeviceDetected == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.RS232_DETECTED);
                }
            }
        }

        /// <summary>
        /// Occurs when the system has been reset and settings have been restored from persistent store.
        /// </summary>
        public static event EventHandler DeviceRestoreComplete
        {
            add
            {
                if (_DeviceRestoreComplete == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.RESTORE_END);

                _DeviceRestoreComplete += value;
            }
            remove
            {
                if (_DeviceRestoreComplete != null)
                {
                    _DeviceRestoreComplete -= value;

                    if (_DeviceRestoreComplete == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.RESTORE_END);
                }
            }
        }


        /// <summary>
        /// Occurs when the device has woken up.
        /// </summary>
        public static event EventHandler DeviceWake
        {
            add
            {
                if (_DeviceWake == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.WAKEUP);

                _DeviceWake += value;
            }
            remove
            {
                if (_DeviceWake != null)
                {
                    _DeviceWake -= value;

                    if (_DeviceWake == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.WAKEUP);
                }
            }
        }

        /// <summary>
        /// Occurs when the device has changed its time zone.
        /// </summary>
        public static event EventHandler TimeZoneChange
        {
            add
            {
                if (_TimeZoneChange == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.TZ_CHANGE);

                _TimeZoneChange += value;
            }
            remove
            {
                if (_TimeZoneChange != null)
                {
                    _TimeZoneChange -= value;

                    if (_TimeZoneChange == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.TZ_CHANGE);
                }
            }
        }

        /// <summary>
        /// Occurs when the device name has changed.
        /// </summary>
        public static event EventHandler DeviceNameChange
        {
            add
            {
                // MACHINE_NAME_CHANGE pairs with _DeviceNameChange here and in GetEventHandler.
                if (_DeviceNameChange == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.MACHINE_NAME_CHANGE);

                _DeviceNameChange += value;
            }
            remove
            {
                if (_DeviceNameChange != null)
                {
                    _DeviceNameChange -= value;

                    if (_DeviceNameChange == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.MACHINE_NAME_CHANGE);
                }
            }
        }

        /// <summary>
        /// Occurs when a Remote Network Driver Interface Specification (RNDIS) device is detected.
        /// </summary>
        public static event EventHandler RndisDeviceDetected
        {
            add
            {
                if (_RndisDeviceDetected == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.RNDIS_FN_DETECTED);

                _RndisDeviceDetected += value;
            }
            remove
            {
                if (_RndisDeviceDetected != null)
                {
                    _RndisDeviceDetected -= value;

                    if (_RndisDeviceDetected == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.RNDIS_FN_DETECTED);
                }
            }
        }

        /// <summary>
        /// Occurs when the WAN proxy has changed.
        /// </summary>
        public static event EventHandler InternetProxyChange
        {
            add
            {
                if (_InternetProxyChange == null && value != null)
                    _EventListener.Add(NOTIFICATION_EVENT.INTERNET_PROXY_CHANGE);

                _InternetProxyChange += value;
            }
            remove
            {
                if (_InternetProxyChange != null)
                {
                    _InternetProxyChange -= value;

                    if (_InternetProxyChange == null)
                        _EventListener.Remove(NOTIFICATION_EVENT.INTERNET_PROXY_CHANGE);
                }
            }
        }

        #endregion

        #region Mappings

        /// <summary>
        /// The inverse of the pairing made in the event accessors. It returns the delegate as it
        /// stands at call time, which can be null if the last handler was removed after the wait
        /// fired.
        /// </summary>
        private static EventHandler GetEventHandler(NOTIFICATION_EVENT notificationEvent)
        {
            switch (notificationEvent)
            {
                case NOTIFICATION_EVENT.NONE:
                    // Add rejects NONE, so it never reaches the listen loop; values outside the
                    // listed members throw ArgumentOutOfRangeException instead.
                    throw new InvalidOperationException();

                case NOTIFICATION_EVENT.TIME_CHANGE:
                    return _TimeChange;

                case NOTIFICATION_EVENT.SYNC_END:
                    return _SunchonizationComplete;

                case NOTIFICATION_EVENT.ON_AC_POWER:
                    return _AcPowerOn;

                case NOTIFICATION_EVENT.OFF_AC_POWER:
                    return _AcPowerOff;

                case NOTIFICATION_EVENT.NET_CONNECT:
                    return _NetworkConnected;

                case NOTIFICATION_EVENT.NET_DISCONNECT:
                    return _NetworkDisconnected;

                case NOTIFICATION_EVENT.DEVICE_CHANGE:
                    return _PcCardChange;

                case NOTIFICATION_EVENT.IR_DISCOVERED:
                    return _IrDiscovered;

                case NOTIFICATION_EVENT.RS232_DETECTED:
                    return _SerialDeviceDetected;

                case NOTIFICATION_EVENT.RESTORE_END:
                    return _DeviceRestoreComplete;

                case NOTIFICATION_EVENT.WAKEUP:
                    return _DeviceWake;

                case NOTIFICATION_EVENT.TZ_CHANGE:
                    return _TimeZoneChange;

                case NOTIFICATION_EVENT.MACHINE_NAME_CHANGE:
                    return _DeviceNameChange;

                case NOTIFICATION_EVENT.RNDIS_FN_DETECTED:
                    return _RndisDeviceDetected;

                case NOTIFICATION_EVENT.INTERNET_PROXY_CHANGE:
                    return _InternetProxyChange;

                default:
                    throw new ArgumentOutOfRangeException("notificationEvent");
            }
        }
        #endregion

        #region Event Notification Listener

        /// <summary>
        /// Holds one wait handle per registered notification plus the cancel and refresh handles,
        /// and runs at most one listen loop at a time. The lock on _InternalCollection orders Add
        /// and Remove against the loop's snapshot and exit check. _WaitingLock covers the blocking
        /// wait itself.
        /// </summary>
        private class EventNotificationListener :
            Disposable,
            IEnumerable<NOTIFICATION_EVENT>
        {
            /// <summary>
            /// Held by the listen loop for the whole WaitForMultipleObjects call, so Remove can
            /// dispose a handle only after the loop has come out of a wait that might still include
            /// it.
            /// </summary>
            private object _WaitingLock = new object();

            /// <summary>
            /// The cancel and refresh handles are placed at indices 0 and 1 of every wait array, so
            /// these two results name them; notification handles start at OBJECT_2.
            /// </summary>
            private const WAIT CANCEL = WAIT.OBJECT_0;
            private const WAIT REFRESH = WAIT.OBJECT_1;

            /// <summary>
            /// Maps each registered notification to the named event handle created for it in Add.
            /// </summary>
            private IDictionary<NOTIFICATION_EVENT, SafeHandle> _InternalCollection;

            private SafeHandle _CancelEventWaitHandle;
            private SafeHandle _RefreshEventWaitHandle;

            /// <summary>
            /// 1 while a listen loop is running or queued, 2 while it has been asked to stop but
            /// has not yet left, 0 otherwise; changed only through Interlocked so that at most one
            /// loop is started.
            /// </summary>
            private int _IsListening;

            /// <summary>
            /// The two control events are created once here, stay open until Dispose, and head
            /// every wait array the loop builds.
            /// </summary>
            public EventNotificationListener()
            {
                _CancelEventWaitHandle = Win32.CreateEvent(false, false);
                _RefreshEventWaitHandle = Win32.CreateEvent(false, false);

                _InternalCollection = new Dictionary<NOTIFICATION_EVENT, SafeHandle>();
            }

            /// <summary>
            /// Returns an enumerator over the registered notification events
            /// </summary>
            /// <returns>An enumerator of <see cref="System.Native.NOTIFICATION_EVENT"/></returns>
            public IEnumerator<NOTIFICATION_EVENT> GetEnumerator()
            {
                return this._InternalCollection.Keys.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Registers a notification event and starts listening for it
            /// </summary>
            /// <param name="item">A <see cref="System.Native.NOTIFICATION_EVENT"/></param>
            /// <exception cref="System.InvalidOperationException">The collection already contains the item</exception>
            public void Add(NOTIFICATION_EVENT item)
            {
                // NONE is rejected before it can be used as an index into
                // _SystemNotificationEventNames.
                if (item == NOTIFICATION_EVENT.NONE)
                    throw new ArgumentOutOfRangeException("item");

                // Throws instead of letting the later indexer assignment replace a handle that is
                // already stored.
                if (_InternalCollection.ContainsKey(item))
                    throw new InvalidOperationException("Collection already contains item");

                SafeHandle safeWaitHandle = Win32.CreateEvent(false, false, _SystemNotificationEventNames[(int)item]);

                Win32.CeRunAppAtEvent(string.Concat(NAMED_EVENTS_ROOT, _SystemNotificationEventNames[(int)item]), item);

                // The insert and Refresh run under the lock the loop uses for its snapshot. The
                // loop therefore either already sees the new handle, or is woken by the refresh
                // signal and takes a new snapshot that includes it.
                lock (_InternalCollection)
                {
                    _InternalCollection[item] = safeWaitHandle;

                    Refresh();
                }
            }

            /// <summary>
            /// Unregisters a notification event and stops listening for it
            /// </summary>
            /// <param name="item">A <see cref="System.Native.NOTIFICATION_EVENT"/></param>
            /// <returns>true if item was successfully removed; otherwise, false</returns>
            public bool Remove(NOTIFICATION_EVENT item)
            {
                if (item == NOTIFICATION_EVENT.NONE)
                    throw new ArgumentOutOfRangeException("item");

                bool returnValue = false;

                SafeHandle safeWaitHandle;

                // Held until the handle is disposed, so the listen loop cannot rebuild its wait
                // array and wait again before the removed handle is released.
                lock (_InternalCollection)
                if (_InternalCollection.TryGetValue(item, out safeWaitHandle))
                {
                    // Repeats the registration call from Add with NONE in place of the item,
                    // before the handle is taken out of the dictionary.
                    Win32.CeRunAppAtEvent(string.Concat(NAMED_EVENTS_ROOT, _SystemNotificationEventNames[(int)item]), NOTIFICATION_EVENT.NONE);

                    _InternalCollection.Remove(item);

                    // With nothing left, the loop is told to stop; otherwise it rebuilds its array
                    // without this handle. Example: removing TIME_CHANGE while WAKEUP stays
                    // registered signals refresh, and the next array holds cancel, refresh and the
                    // WAKEUP handle.
                    if (_InternalCollection.Count == 0)
                        Cancel();
                    else
                        Refresh();

                    // The loop holds _WaitingLock while it is blocked, so this waits until the
                    // cancel or refresh signal just sent wakes the loop and it leaves its wait.
                    lock (_WaitingLock)
                        safeWaitHandle.Dispose();

                    returnValue = true;
                }

                return returnValue;
            }

            /// <summary>
            /// Releases all resources used by the current instance of the <see cref="EventNotificationListener" /> class.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // Stops the loop before the control handles and the remaining notification handles
                // are closed.
                Cancel();

                _CancelEventWaitHandle.Dispose();
                _RefreshEventWaitHandle.Dispose();

                foreach (SafeHandle safeWaitHandle in _InternalCollection.Values)
                    safeWaitHandle.Dispose();
            }

            private void Cancel()
            {
                // Signals cancel only when a loop is marked as running, and marks it as stopping in
                // the same step; the loop clears the flag when it leaves, so a later Refresh starts
                // a new loop only once the old one is gone.
                if (Interlocked.CompareExchange(ref _IsListening, 2, 1) == 1)
                    Win32.SetEvent(_CancelEventWaitHandle);
            }

            private void Refresh()
            {
                // The first caller to switch the flag from 0 to 1 queues the loop; everyone else
                // keeps the running loop from stopping and signals refresh.
                if (Interlocked.CompareExchange(ref _IsListening, 1, 0) == 0)
                    ThreadPool.QueueUserWorkItem(x => ListenThread());
                else
                {
                    // Also undoes a pending stop: if Cancel had just set 2, the loop's later
                    // compare of 2 against the flag fails, and the loop keeps running.
                    Interlocked.Exchange(ref _IsListening, 1);
                    Win32.SetEvent(_RefreshEventWaitHandle);
                }
            }

            /// <summary>
            /// The flag sequence for a stop racing an add: Remove of the last item sets the flag
            /// from 1 to 2 and signals cancel. If Add's Refresh runs before the loop wakes, it sets
            /// 1 and signals refresh. On OBJECT_0 the compare of 2 against the flag fails, so the
            /// loop stays and picks up the refresh on its next wait. Without that Add, the compare
            /// succeeds, the flag becomes 0, and the loop ends.
            /// </summary>
            private void ListenThread()
            {
                bool returnValue = false;

                while (!returnValue)
                {
                    KeyValuePair<NOTIFICATION_EVENT, SafeHandle>[] items;

                    lock (_InternalCollection)
                    {
                        // Keys and handles are copied in one pass under the lock, so the loop
                        // works from a stable snapshot while Add and Remove change the dictionary.
                        items = _InternalCollection.ToArray();

                        // The flag is cleared under the same lock Add holds while calling Refresh,
                        // so an Add that comes after this point sees 0 and queues a new loop.
                        if (items.Length == 0)
                        {
                            Interlocked.Exchange(ref _IsListening, 0);
                            return;
                        }
                    }

                    NOTIFICATION_EVENT[] notificationEvents = new NOTIFICATION_EVENT[items.Length];
                    // Two extra slots hold the control handles at indices 0 and 1; notification k
                    // goes to index k + 2, next to notificationEvents[k].
                    SafeHandle[] safeWaitHandles = new SafeHandle[items.Length + 2];

                    int indexSafeHandle = 0;
                    int indexNotificationEvent = 0;

                    safeWaitHandles[indexSafeHandle++] = _CancelEventWaitHandle;
                    safeWaitHandles[indexSafeHandle++] = _RefreshEventWaitHandle;

                    foreach (KeyValuePair<NOTIFICATION_EVENT, SafeHandle> item in items)
                    {
                        notificationEvents[indexNotificationEvent++] = item.Key;
                        safeWaitHandles[indexSafeHandle++] = item.Value;
                    }

                    WAIT waitResult;

                    lock (_WaitingLock)
                        waitResult = Win32.WaitForMultipleObjects(safeWaitHandles, false, TimeSpan.FromMilliseconds(-1));

                    // The result names the index of the handle that ended the wait. Example: with
                    // TIME_CHANGE then WAKEUP in the snapshot, the array is cancel, refresh,
                    // TIME_CHANGE, WAKEUP; a WAKEUP signal gives OBJECT_3 and calls InvokeItem
                    // with notificationEvents[1]. Any result without a case leaves returnValue
                    // false, and the loop takes a new snapshot and waits again.
                    switch (waitResult)
                    {
                        case WAIT.OBJECT_0:
                            // Leaves only if no Refresh has kept the loop running since the cancel.
                            lock (_InternalCollection)
                                returnValue = Interlocked.CompareExchange(ref _IsListening, 0, 2) == 2;
                            break;

                        case WAIT.OBJECT_1:
                            // Goes straight back to take a new snapshot that includes added
                            // handles and drops removed ones.
                            continue;

                        case WAIT.OBJECT_2:
                            InvokeItem(notificationEvents[0]);
                            break;

                        case WAIT.OBJECT_3:
                            InvokeItem(notificationEvents[1]);
                            break;

                        case WAIT.OBJECT_4:
                            InvokeItem(notificationEvents[2]);
                            break;

                        case WAIT.OBJECT_5:
                            InvokeItem(notificationEvents[3]);
                            break;

                        case WAIT.OBJECT_6:
                            InvokeItem(notificationEvents[4]);
                            break;

                        case WAIT.OBJECT_7:
                            InvokeItem(notificationEvents[5]);
                            break;

                        case WAIT.OBJECT_8:
                            InvokeItem(notificationEvents[6]);
                            break;

                        case WAIT.OBJECT_9:
                            InvokeItem(notificationEvents[7]);
                            break;

                        case WAIT.OBJECT_10:
                            InvokeItem(notificationEvents[8]);
                            break;

                        case WAIT.OBJECT_11:
                            InvokeItem(notificationEvents[9]);
                            break;

                        case WAIT.OBJECT_12:
                            InvokeItem(notificationEvents[10]);
                            break;

                        case WAIT.OBJECT_13:
                            InvokeItem(notificationEvents[11]);
                            break;

                        case WAIT.OBJECT_14:
                            InvokeItem(notificationEvents[12]);
                            break;

                        case WAIT.OBJECT_15:
                            InvokeItem(notificationEvents[13]);
                            break;

                        // OBJECT_16 is the last case and maps to notificationEvents[14], the
                        // fifteenth notification in the snapshot.
                        case WAIT.OBJECT_16:
                            InvokeItem(notificationEvents[14]);
                            break;
                    }
                }
            }

            /// <summary>
            /// Runs on the listen thread between waits, so the next wait begins only after every
            /// handler has returned.
            /// </summary>
            private static void InvokeItem(NOTIFICATION_EVENT notificationEvent)
            {
                EventHandler eventHandler = GetEventHandler(notificationEvent);

                // The handler may have been removed between the wait and this call, so a null
                // delegate is skipped, and an exception from a handler does not end the listener
                // thread. Handlers always receive a null sender.
                if (eventHandler != null)
                {
                    try
                    {
                        eventHandler(null, EventArgs.Empty);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #endregion
    }
}
