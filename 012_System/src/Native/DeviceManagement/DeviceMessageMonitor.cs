#define DEBUG

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Provides a way to monitor for device arrival and removal events.
    /// </summary>
    public abstract partial class DeviceMessageMonitor : IMessageMonitor, IDisposable
    {
        #region Event Type Member Indexes
        ///<summary>See DBT_DEVNODES_CHANGED.</summary>
        private const int DEV_NODES_CHANGED = 0;
        ///<summary>See DBT_CONFIGCHANGED.</summary>
        private const int CONFIG_CHANGED = 1;
        ///<summary>See DBT_CONFIGCHANGECANCELED.</summary>
        private const int CONFIG_CHANGE_CANCELED = 2;
        ///<summary>See DBT_DEVICEQUERYREMOVEFAILED.</summary>
        private const int DEVICE_QUERY_REMOVE_FAILED = 3;
        ///<summary>See DBT_DEVICEREMOVEPENDING.</summary>
        private const int DEVICE_REMOVE_PENDING = 4;
        ///<summary>See DBT_DEVICETYPESPECIFIC.</summary>
        private const int DEVICE_TYPE_SPECIFIC = 5;
        ///<summary>See DBT_CUSTOMEVENT.</summary>
        private const int CUSTOM_EVENT = 6;
        ///<summary>See DBT_USERDEFINED.</summary>
        private const int USER_DEFINED = 7;
        ///<summary>See DBT_DEVICEARRIVAL.</summary>
        private const int DEVICE_ARRIVAL = 8;
        ///<summary>See DBT_DEVICEREMOVECOMPLETE.</summary>
        private const int DEVICE_REMOVE_COMPLETE = 9;
        /// <summary>
        /// Count of DBT_* events for which DeviceMessageMonitor handles.
        /// </summary>
        private const int EVENT_HANDLER_COUNT = 10;
        #endregion

        #region Cancel Event Type Member Indexes
        ///<summary>DBT_QUERYCHANGECONFIG</summary>
        private const int QUERY_CHANGE_CONFIG = 0;
        ///<summary>DBT_DEVICEQUERYREMOVE</summary>
        private const int DEVICE_QUERY_REMOVE = 1;
        /// <summary>
        /// Count of DBT_* events that can be canceled, for which DeviceMessageMonitor handles.
        /// </summary>
        private const int CANCEL_EVENT_HANDLER_COUNT = 2;
        #endregion
        /// <summary>
        /// One slot per handled DBT_* event, indexed by the event-type constants above; a slot
        /// holds the combined delegate of all listeners for that event, or null when none are
        /// attached.
        /// </summary>
        private readonly EventHandler<DeviceChangeEventArgs>[] _EventHandlers = new EventHandler<DeviceChangeEventArgs>[EVENT_HANDLER_COUNT];
        /// <summary>
        /// Cancelable events are kept apart because their handlers take CancelDeviceChangeEventArgs
        /// and their result is passed back as the message's handled flag.
        /// </summary>
        private readonly EventHandler<CancelDeviceChangeEventArgs>[] _CancelEventHandlers = new EventHandler<CancelDeviceChangeEventArgs>[CANCEL_EVENT_HANDLER_COUNT];
        private readonly object _SyncRoot = new Object();
        private SafeHandle _DeviceNotificationHandle;
        private IntPtr _hRecipient = IntPtr.Zero;
        private Int32 _EventCount = 0;


        #region Properties
        #region Events
        #region Cancelable
        /// <summary>
        /// A device has been added to or removed from the system.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DevNodesChanged
        {
            add { OnAddEventHandler(DEV_NODES_CHANGED, value); }
            remove { OnRemoveEventHandler(DEV_NODES_CHANGED, value); }
        }
        /// <summary>
        /// A window message is sent to both the host receiving WM_DEVICECHANGE and to top-level applications and drivers to request 
        /// permission to change the current configuration (either to dock or undock the computer, or to yield ownership of a device 
        /// on the docking station or a removable drive).
        /// </summary>
        public event EventHandler<CancelDeviceChangeEventArgs> QueryChangeConfig
        {
            add { OnAddEventHandler(DEV_NODES_CHANGED, value); }
            remove { OnRemoveEventHandler(DEV_NODES_CHANGED, value); }
        }

        /// <summary>
        /// The current configuration has changed, due to a dock or undock.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> ConfigChanged
        {
            add { OnAddEventHandler(CONFIG_CHANGED, value); }
            remove { OnRemoveEventHandler(CONFIG_CHANGED, value); }
        }

        /// <summary>
        /// The request to change the current configuration (dock or undock) has been canceled.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> ConfigChangeCanceled
        {
            add { OnAddEventHandler(CONFIG_CHANGE_CANCELED, value); }
            remove { OnRemoveEventHandler(CONFIG_CHANGE_CANCELED, value); }
        }

        /// <summary>
        /// A device or piece of media has been inserted and is now available.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceArrival
        {
            add { OnAddEventHandler(DEVICE_ARRIVAL, value); }
            remove { OnRemoveEventHandler(DEVICE_ARRIVAL, value); }
        }

        /// <summary>
        /// Request permission to remove a device or piece of media. Any application can deny this request 
        /// and cancel the removal.
        /// </summary>
        public event EventHandler<CancelDeviceChangeEventArgs> DeviceQueryRemove
        {
            add { OnAddEventHandler(DEVICE_QUERY_REMOVE, value); }
            remove { OnRemoveEventHandler(DEVICE_QUERY_REMOVE, value); }
        }

        /// <summary>
        /// A request to remove a device or piece of media has been canceled.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceQueryRemoveFailed
        {
            add { OnAddEventHandler(DEVICE_QUERY_REMOVE_FAILED, value); }
            remove { OnRemoveEventHandler(DEVICE_QUERY_REMOVE_FAILED, value); }
        }
        #endregion Cancelable        

        /// <summary>
        /// A device or piece of media is about to be removed.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceRemovePending
        {
            add { OnAddEventHandler(DEVICE_REMOVE_PENDING, value); }
            remove { OnRemoveEventHandler(DEVICE_REMOVE_PENDING, value); }
        }
        /// <summary>
        /// A device or piece of media has been removed
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceRemoveComplete
        {
            add { OnAddEventHandler(DEVICE_REMOVE_COMPLETE, value); }
            remove { OnRemoveEventHandler(DEVICE_REMOVE_COMPLETE, value); }
        }

        /// <summary>
        /// A device-specific event has occurred.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceTypeSpecific
        {
            add { OnAddEventHandler(DEVICE_TYPE_SPECIFIC, value); }
            remove { OnRemoveEventHandler(DEVICE_TYPE_SPECIFIC, value); }
        }

        /// <summary>
        /// A custom event has occurred.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> CustomEvent
        {
            add { OnAddEventHandler(CUSTOM_EVENT, value); }
            remove { OnRemoveEventHandler(CUSTOM_EVENT, value); }
        }

        /// <summary>
        /// Specified only for informational messages.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> UserDefined
        {
            add { OnAddEventHandler(USER_DEFINED, value); }
            remove { OnRemoveEventHandler(USER_DEFINED, value); }
        }
        #endregion
        /// <summary>
        /// A Boolean variable indicating whether the object has already been disposed of through a call to the Dispose method.
        /// </summary>        
        protected bool IsDisposed
        {
            get;
            private set;
        }
        #endregion
        protected DeviceMessageMonitor()
        { }

        /// <summary>
        /// True to register for all device interface classes.
        /// </summary>
        protected abstract bool RegisterAllInterfaceClasses { get; }

        /// <summary>
        /// Gets a safe handle that will reference unmanaged memory containing the device notification filter.
        /// </summary>
        protected abstract SafeHandle NotificationFilter { get; }

        /// <summary>
        /// GetDeviceInst expects a DEV_BROADCAST_XXX struct as appropriate for the DBT_* events being handled.
        /// </summary>
        /// <param name="eventType">DBT_*, not checked by method.</param>
        /// <param name="devBroadcast">DEV_BROADCAST_XXX, not checked by method.</param>
        /// <returns></returns>
        protected abstract uint GetDeviceInst(uint eventType, object devBroadcast);

        #region IDisposable
        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                Dispose(disposing: true);
                IsDisposed = true;
                GC.SuppressFinalize(obj: this);
            }
        }
        #endregion IDisposable

        #region IMessageMonitor
        public void OnWindowMessage(IntPtr hRecipient, ref Message m, ref bool handled)
        {
            // The first message seen fixes the recipient window; later calls with a different
            // handle do not change it. Registration waits until a window handle is known because
            // RegisterDeviceNotification needs one.
            if (_hRecipient == IntPtr.Zero)
            {
                _hRecipient = hRecipient;
                if (_DeviceNotificationHandle == null)
                {
                    RegisterDeviceNotificationLocked();
                }
            }

            // Events that carry no broadcast data in LParam reach their listeners without a
            // device struct.
            if ((!handled) && (m.Msg == (Int32)WindowMessageType.WM_DEVICECHANGE) && (m.LParam == IntPtr.Zero))
            {
                DBT eventType = (DBT)((UInt32)m.WParam.ToInt32());
                if ((eventType == DBT.DEVNODES_CHANGED) || (eventType == DBT.CONFIGCHANGED) || (eventType == DBT.CONFIGCHANGECANCELED) || (eventType == DBT.QUERYCHANGECONFIG))
                {
                    Object eventHandler = GetEventHandler(eventType);
                    if (eventHandler != null)
                    {
                        handled = OnEvent(eventType, null, eventHandler);
                    }
                }
            }

            // Messages already handled by an earlier monitor, other message types, and
            // notifications with no broadcast data in LParam are skipped by this block.
            if ((!handled) && (m.Msg == (Int32)WindowMessageType.WM_DEVICECHANGE) && (m.LParam != IntPtr.Zero))
            {
                // WParam carries the DBT_* event code; it is read as a 32-bit value and
                // reinterpreted as unsigned to match the DBT enum.
                DBT eventType = (DBT)((UInt32)m.WParam.ToInt32());
                // A null result means no listener is attached for this event, so the broadcast
                // data is never read.
                Object eventHandler = GetEventHandler(eventType);
                if (eventHandler != null)
                {
                    // Only the common header is read first; its device type decides which full
                    // DEV_BROADCAST_* struct to marshal next.
                    DEV_BROADCAST_HDR devBroadcastHeader = Win32.PtrToStruct<DEV_BROADCAST_HDR>(m.LParam);
                    // The subclass rejects device types it does not handle before the full struct
                    // is read, so unsupported types never reach GetDevBroadcastStruct and its
                    // exception.
                    if (IsDeviceTypeApplicable(deviceType: devBroadcastHeader.DeviceType))
                    {
                        Object devBroadcast = GetDevBroadcastStruct(devBroadcastHeader.DeviceType, ref m);
                        if (IsDeviceBroadcastApplicable(eventType, devBroadcast))
                        {
                            // For cancelable events a true result means a listener refused the
                            // change, and it is returned through handled.
                            handled = OnEvent(eventType, devBroadcast, eventHandler);
                        }
                    }
                }
            }
        }
        #endregion IMessageMonitor

        #region Helper Methods
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "I"), SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "I")]
        private void RegisterDeviceNotificationLocked()
        {
            // Registration happens once per instance; a second call while a handle exists, or
            // before the recipient is known, does nothing.
            if ((_DeviceNotificationHandle == null) && (_hRecipient != IntPtr.Zero))
            {
                Debug.WriteLine("RegisterDeviceNotification");
                DEVICE_NOTIFY flags = DEVICE_NOTIFY.WINDOW_HANDLE;
                // ALL_INTERFACE_CLASSES makes the filter's class GUID ignored, so notifications
                // come for every interface class.
                if (RegisterAllInterfaceClasses)
                {
                    flags |= DEVICE_NOTIFY.ALL_INTERFACE_CLASSES;
                }

                // The filter memory is only needed during the call, so it is released as soon as
                // RegisterDeviceNotification returns.
                using (SafeHandle notificationFilter = NotificationFilter)
                {
                    _DeviceNotificationHandle = Win32.RegisterDeviceNotification(_hRecipient, notificationFilter, flags);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "I")]
        private void UnRegisterDeviceNotificationLocked()
        {
            if (_DeviceNotificationHandle != null)
            {
                Debug.WriteLine("UnRegisterDeviceNotification");
                _DeviceNotificationHandle.Dispose();
                _DeviceNotificationHandle = null;
            }
        }

        /// <summary>
        /// Returns true only when a cancelable handler set Cancel; plain handlers always yield
        /// false.
        /// </summary>
        private Boolean OnEvent(DBT eventType, Object devBroadcast, Object eventHandler)
        {
            Debug.WriteLine(String.Format("DBT {0}, DEV_BROADCAST {1}, Handler {2}", eventType, devBroadcast, eventHandler.GetHashCode()));
            Boolean cancel;
            // The device instance is resolved lazily, so listeners that never ask for it avoid the
            // lookup cost and any exception it throws.
            Func<UInt32> getDeviceInst = () => GetDeviceInst((UInt32)eventType, devBroadcast);
            if (eventHandler is EventHandler<DeviceChangeEventArgs>)
            {
                ((EventHandler<DeviceChangeEventArgs>)eventHandler).Invoke(this, new DeviceChangeEventArgs(getDeviceInst));
                cancel = false;
            }
            else if (eventHandler is EventHandler<CancelDeviceChangeEventArgs>)
            {
                // Cancel starts false, so the change is allowed unless some listener sets it. With
                // several listeners attached, the last value written wins.
                CancelDeviceChangeEventArgs args = new CancelDeviceChangeEventArgs(getDeviceInst, false);
                ((EventHandler<CancelDeviceChangeEventArgs>)eventHandler).Invoke(this, args);
                cancel = args.Cancel;
            }
            else
            {
                // Reached only if a slot holds a delegate of neither handler type.
                throw new InvalidOperationException();
            }

            return cancel;
        }

        /// <summary>
        /// Maps a DBT_* code to its handler slot. Codes outside the handled set throw instead of
        /// returning null, so unexpected codes arriving with non-zero LParam surface as an
        /// exception.
        /// </summary>
        private Object GetEventHandler(DBT eventType)
        {
            switch (eventType)
            {
                case DBT.DEVNODES_CHANGED: return _EventHandlers[DEV_NODES_CHANGED];
                case DBT.QUERYCHANGECONFIG: return _CancelEventHandlers[QUERY_CHANGE_CONFIG];
                case DBT.CONFIGCHANGED: return _EventHandlers[CONFIG_CHANGED];
                case DBT.CONFIGCHANGECANCELED: return _EventHandlers[CONFIG_CHANGE_CANCELED];
                case DBT.DEVICEARRIVAL: return _EventHandlers[DEVICE_ARRIVAL];
                case DBT.DEVICEQUERYREMOVE: return _CancelEventHandlers[DEVICE_QUERY_REMOVE];
                case DBT.DEVICEQUERYREMOVEFAILED: return _EventHandlers[DEVICE_QUERY_REMOVE_FAILED];
                case DBT.DEVICEREMOVEPENDING: return _EventHandlers[DEVICE_REMOVE_PENDING];
                case DBT.DEVICEREMOVECOMPLETE: return _EventHandlers[DEVICE_REMOVE_COMPLETE];
                case DBT.DEVICETYPESPECIFIC: return _EventHandlers[DEVICE_TYPE_SPECIFIC];
                case DBT.CUSTOMEVENT: return _EventHandlers[CUSTOM_EVENT];
                case DBT.USERDEFINED: return _EventHandlers[USER_DEFINED];
                default: throw new ArgumentOutOfRangeException("eventType");
            }
        }


        /// <summary>
        /// Destructor; only called during non-deterministic finalization. Don't do anything here but call Dispose().
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Actually there are no fundementals in this object, so not required, still here for extensions")]
        ~DeviceMessageMonitor()
        {
            // The finalizer runs cleanup without touching managed state, and marks the instance so
            // an explicit Dispose later does nothing.
            if (!IsDisposed)
            {
                Dispose(disposing: false);
                IsDisposed = true;
            }
        }
        /// <summary>
        /// Dispose managed resources here if passed True, or else cleanup unmanaged resources if False.
        /// </summary>
        /// <param name="disposing">True if the object is disposing.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Dispose", Justification = "Base Dispose method")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Base Dispose method")]
        protected virtual void Dispose(bool disposing)
        {
            // Releasing the safe handle unregisters the notification; setting it to null lets a
            // repeated call do nothing.
            if (_DeviceNotificationHandle != null)
            {
                _DeviceNotificationHandle.Dispose();
                _DeviceNotificationHandle = null;
            }
        }

        /// <summary>
        /// LParam is read again as the concrete struct named by the header's device type. Unknown
        /// device types throw.
        /// </summary>
        private static Object GetDevBroadcastStruct(DBT_DEVTYP deviceType, ref Message m)
        {
            switch (deviceType)
            {
                case DBT_DEVTYP.Oem: return Win32.PtrToStruct<DEV_BROADCAST_OEM>(m.LParam);
                case DBT_DEVTYP.DevNode: return Win32.PtrToStruct<DEV_BROADCAST_DEVNODE>(m.LParam);
                case DBT_DEVTYP.Volume: return Win32.PtrToStruct<DEV_BROADCAST_VOLUME>(m.LParam);
                case DBT_DEVTYP.Port: return Win32.PtrToStruct<DEV_BROADCAST_PORT>(m.LParam);
                case DBT_DEVTYP.Net: return Win32.PtrToStruct<DEV_BROADCAST_NET>(m.LParam);
                case DBT_DEVTYP.DeviceInterface: return Win32.PtrToStruct<DEV_BROADCAST_DEVICEINTERFACE>(m.LParam);
                case DBT_DEVTYP.Handle: return Win32.PtrToStruct<DEV_BROADCAST_HANDLE>(m.LParam);
                default: throw new ArgumentOutOfRangeException("deviceType");
            }
        }
        #endregion

        #region Device Specific Helpers
        /// <summary>
        /// Decides from the header alone whether a broadcast of this device type concerns the
        /// monitor.
        /// </summary>
        internal abstract Boolean IsDeviceTypeApplicable(DBT_DEVTYP deviceType);
        /// <summary>
        /// Decides from the full broadcast struct whether the notification concerns the monitor;
        /// only then are listeners invoked.
        /// </summary>
        internal abstract Boolean IsDeviceBroadcastApplicable(DBT eventType, Object devBroadcast);
        #endregion
    }
}
