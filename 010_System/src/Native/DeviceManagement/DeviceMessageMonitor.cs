/*
 * Turns device-change window messages, or events already decoded into DeviceChangedEventArgs, into
 * twelve typed .NET events such as device arrival, removal and configuration change. The abstract
 * monitor registers for device notifications on the first window message, using the recipient
 * handle from that message and a filter and notification type supplied by a subclass. Each message
 * passes three checks in order before OnEvent raises the matching event: someone subscribes to
 * that event code, the broadcast header's device type applies, and the subclass accepts the
 * decoded broadcast struct. A handler's cancel flag flows back as "handled". The generic monitor
 * ties all of this to one broadcast struct type, and a separate provider class asks a chain of
 * element providers in turn and takes the first success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Native.DeviceManagement.Headers;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native.DeviceManagement
{
    public abstract class DeviceMessageMonitor : IDisposable, IDeviceMessageMonitor, IMessageMonitor
    {
        /// <summary>
        /// Backing delegates for the twelve events. HasEventSubscriber tests them for null so that
        /// unwatched messages are never decoded, and the matching On... method invokes them.
        /// </summary>
        private EventHandler<DeviceChangeEventArgs> _ConfigChangeCanceled;
        private EventHandler<DeviceChangeEventArgs> _ConfigChanged;
        private EventHandler<DeviceChangeEventArgs> _CustomEvent;
        private EventHandler<DeviceChangeEventArgs> _DeviceArrival;
        /// <summary>
        /// Handle returned by registration. Null means nothing is registered yet, which
        /// RegisterDeviceNotificationLocked checks. Dispose releases it and sets it back to null.
        /// </summary>
        private SafeHandle _DeviceNotificationHandle;
        private EventHandler<CancelDeviceChangeEventArgs> _DeviceQueryRemove;
        private EventHandler<DeviceChangeEventArgs> _DeviceQueryRemoveFailed;
        private EventHandler<DeviceChangeEventArgs> _DeviceRemoveComplete;
        private EventHandler<DeviceChangeEventArgs> _DeviceRemovePending;
        private EventHandler<DeviceChangeEventArgs> _DeviceTypeSpecific;
        private IDictionary<DBT, object> _EventHandlers = new Dictionary<DBT, object>();
        private EventHandler<DeviceChangeEventArgs> _DevNodesChanged;
        private EventHandler<CancelDeviceChangeEventArgs> _QueryChangeConfig;
        /// <summary>
        /// Window handle that receives notifications. It stays zero until the first OnWindowMessage
        /// call stores its hRecipient, and later calls never replace it.
        /// </summary>
        private IntPtr _Recipient;
        /// <summary>
        /// Lock object held only while OnDeviceChanged runs its three checks. The handlers
        /// themselves are invoked after the lock is released.
        /// </summary>
        private object _SyncRoot = new object();
        private EventHandler<DeviceChangeEventArgs> _UserDefined;

        #region Constructor / Destructor
        /// <summary>
        /// The explicit accessors store subscribers in the private fields so they can be
        /// null-tested. Every event below follows the same pattern.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> ConfigChangeCanceled
        {
            add { this._ConfigChangeCanceled += value; }
            remove { this._ConfigChangeCanceled -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> ConfigChanged
        {
            add { this._ConfigChanged += value; }
            remove { this._ConfigChanged -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> CustomEvent
        {
            add { this._CustomEvent += value; }
            remove { this._CustomEvent -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DeviceArrival
        {
            add { this._DeviceArrival += value; }
            remove { this._DeviceArrival -= value; }
        }
        /// <summary>
        /// This event and QueryChangeConfig use CancelDeviceChangeEventArgs, whose Cancel value
        /// OnEvent returns as the handled result.
        /// </summary>
        public event EventHandler<CancelDeviceChangeEventArgs> DeviceQueryRemove
        {
            add { this._DeviceQueryRemove += value; }
            remove { this._DeviceQueryRemove -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DeviceQueryRemoveFailed
        {
            add { this._DeviceQueryRemoveFailed += value; }
            remove { this._DeviceQueryRemoveFailed -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DeviceRemoveComplete
        {
            add { this._DeviceRemoveComplete += value; }
            remove { this._DeviceRemoveComplete -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DeviceRemovePending
        {
            add { this._DeviceRemovePending += value; }
            remove { this._DeviceRemovePending -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DeviceTypeSpecific
        {
            add { this._DeviceTypeSpecific += value; }
            remove { this._DeviceTypeSpecific -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> DevNodesChanged
        {
            add { this._DevNodesChanged += value; }
            remove { this._DevNodesChanged -= value; }
        }
        public event EventHandler<CancelDeviceChangeEventArgs> QueryChangeConfig
        {
            add { this._QueryChangeConfig += value; }
            remove { this._QueryChangeConfig -= value; }
        }
        public event EventHandler<DeviceChangeEventArgs> UserDefined
        {
            add { this._UserDefined += value; }
            remove { this._UserDefined -= value; }
        }

        /// <summary>
        /// Set only by the finalizer. Dispose() leaves it false and suppresses finalization
        /// instead.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Boxed filter that RegisterDeviceNotificationLocked passes to Win32.Alloc to build the
        /// registration buffer.
        /// </summary>
        protected abstract object NotificationFilter { get; }
        /// <summary>
        /// The explicit interface member forwards to the protected property so callers holding the
        /// interface can read it.
        /// </summary>
        object IDeviceMessageMonitor.NotificationFilter
        {
            get { return this.NotificationFilter; }
        }

        /// <summary>
        /// Flags passed to Win32.RegisterDeviceNotification along with the filter.
        /// </summary>
        protected abstract DEVICE_NOTIFY NotificationType { get; }
        DEVICE_NOTIFY IDeviceMessageMonitor.NotificationType
        {
            get { return this.NotificationType; }
        }

        #endregion
        #region Protected Functions
        /// <summary>
        /// Entry point for events already decoded elsewhere, so it skips the pointer marshalling
        /// that OnWindowMessage does. The checks run under _SyncRoot, and OnEvent runs outside it.
        /// e.Handled becomes true only when a cancelable handler set Cancel.
        /// </summary>
        void IDeviceMessageMonitor.OnDeviceChanged(DeviceChangedEventArgs e)
        {
            bool needProcess;
            lock (this._SyncRoot)
            {
                needProcess =
                    HasEventSubscriber(e.EventType) &&
                    IsApplicable(e.DeviceType) &&
                    IsApplicable(e.EventType, e.DevBroadcast);
            }

            if (needProcess)
            {
                // Debug.WriteLine is conditional on DEBUG, so release builds emit nothing here.
                Debug.WriteLine("{0}.OnDeviceChanged {1}", this.GetType().Name, e.EventType);
                e.Handled = OnEvent(e.EventType, e.DevBroadcast);
            }
        }
        /// <summary>
        /// Wrapped in a delegate by OnEvent, so the event args get a way to compute the device
        /// instance rather than a computed value.
        /// </summary>
        protected abstract DEVINST GetDeviceInst(DBT eventType, object devBroadcast);
        /// <summary>
        /// Third check: receives the decoded broadcast object and the event code.
        /// </summary>
        protected abstract bool IsApplicable(DBT eventType, object devBroadcast);
        /// <summary>
        /// Second check: receives only the device type read from the broadcast header.
        /// </summary>
        protected abstract bool IsApplicable(DBT_DEVTYP deviceType);
        /// <summary>
        /// Window procedure hook. The first call made while _Recipient is zero registers for
        /// notifications with that call's hRecipient, even if the message is not a device change.
        /// Messages that an earlier hook already marked handled are ignored.
        /// </summary>
        public void OnWindowMessage(IntPtr hRecipient, ref Message m, ref bool handled)
        {
            if (this._Recipient == IntPtr.Zero)
            {
                this._Recipient = hRecipient;
                this.RegisterDeviceNotificationLocked();
            }

            if (!handled && m.Msg == (int)WM.DEVICECHANGE)
            {
                // A message with no broadcast header in LParam is dropped, so no event fires for
                // it along this path.
                if (m.LParam != IntPtr.Zero)
                {
                    // WParam carries the event code. A value outside the twelve that
                    // HasEventSubscriber lists makes it throw ArgumentOutOfRangeException.
                    DBT eventType = (DBT)m.WParam.ToInt32();

                    object devBroadcast = null;
                    bool needProcess;
                    DBT_DEVTYP deviceType;

                    // Short-circuit evaluation orders the costs. The header is read only if
                    // someone subscribes, and the full struct is marshalled only if the header's
                    // device type applies. When an earlier check fails, devBroadcast stays null.
                    needProcess =
                        HasEventSubscriber(eventType) &&
                        IsApplicable(deviceType = GetDeviceType(m.LParam)) &&
                        IsApplicable(eventType, devBroadcast = GetDevBroadcastStruct(m.LParam, deviceType));

                    if (needProcess)
                    {
                        // Overwrites handled with the cancel result, so it is true only for a
                        // canceled query event.
                        handled = OnEvent(eventType, devBroadcast);
                    }

                }
            }
        }
        /// <summary>
        /// Maps each event code to its backing field. An unlisted code throws instead of returning
        /// false.
        /// </summary>
        private bool HasEventSubscriber(DBT eventType)
        {
            switch (eventType)
            {
                case DBT.DEVNODES_CHANGED:
                    return this._DevNodesChanged != null;
                case DBT.QUERYCHANGECONFIG:
                    return this._QueryChangeConfig != null;
                case DBT.CONFIGCHANGED:
                    return this._ConfigChanged != null;
                case DBT.CONFIGCHANGECANCELED:
                    return this._ConfigChangeCanceled != null;
                case DBT.DEVICEARRIVAL:
                    return this._DeviceArrival != null;
                case DBT.DEVICEQUERYREMOVE:
                    return this._DeviceQueryRemove != null;
                case DBT.DEVICEQUERYREMOVEFAILED:
                    return this._DeviceQueryRemoveFailed != null;
                case DBT.DEVICEREMOVEPENDING:
                    return this._DeviceRemovePending != null;
                case DBT.DEVICEREMOVECOMPLETE:
                    return this._DeviceRemoveComplete != null;
                case DBT.DEVICETYPESPECIFIC:
                    return this._DeviceTypeSpecific != null;
                case DBT.CUSTOMEVENT:
                    return this._CustomEvent != null;
                case DBT.USERDEFINED:
                    return this._UserDefined != null;
                default:
                    throw new ArgumentOutOfRangeException("eventType", eventType, null);
            }
        }
        /// <summary>
        /// Copying the delegate to a local before the null test keeps a concurrent unsubscribe from
        /// leaving a null to invoke. These methods are virtual, so subclasses can intercept an
        /// event before subscribers see it; the same holds for each On... method below.
        /// </summary>
        protected virtual void OnConfigChangeCanceled(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._ConfigChangeCanceled;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnConfigChanged(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._ConfigChanged;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnCustomEvent(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._CustomEvent;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDeviceArrival(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceArrival;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        /// <summary>
        /// Every subscriber receives the same args object, so the Cancel value left after the last
        /// handler is the one OnEvent reads.
        /// </summary>
        protected virtual void OnDeviceQueryRemove(CancelDeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceQueryRemove;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDeviceQueryRemoveFailed(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceQueryRemoveFailed;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDeviceRemoveComplete(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceRemoveComplete;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDeviceRemovePending(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceRemovePending;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDeviceTypeSpecific(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DeviceTypeSpecific;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnDevNodesChanged(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._DevNodesChanged;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        /// <summary>
        /// Builds the args for the event code and raises the matching event. It returns true only
        /// for QUERYCHANGECONFIG or DEVICEQUERYREMOVE when Cancel ends up true. For example, a
        /// DEVICEQUERYREMOVE handler that sets Cancel makes this return true, which OnWindowMessage
        /// stores in handled.
        /// </summary>
        private bool OnEvent(DBT eventType, object devBroadcast)
        {
            bool canceled = false;

            // The lambda captures eventType and devBroadcast, so GetDeviceInst runs with this
            // message's data whenever the args invoke it.
            Func<DEVINST> getDeviceInst = () => this.GetDeviceInst(eventType, devBroadcast);

            switch (eventType)
            {
                case DBT.DEVNODES_CHANGED:
                    this.OnDevNodesChanged(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.QUERYCHANGECONFIG:
                    {
                        // Cancel starts false, so a query with no handler that cancels is allowed.
                        var args = new CancelDeviceChangeEventArgs(getDeviceInst, false);
                        this.OnQueryChangeConfig(args);
                        canceled = args.Cancel;
                    }
                    break;
                case DBT.CONFIGCHANGED:
                    this.OnConfigChanged(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.CONFIGCHANGECANCELED:
                    this.OnConfigChangeCanceled(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.DEVICEARRIVAL:
                    this.OnDeviceArrival(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.DEVICEQUERYREMOVE:
                    {
                        var args = new CancelDeviceChangeEventArgs(getDeviceInst, false);
                        this.OnDeviceQueryRemove(args);
                        canceled = args.Cancel;
                    }
                    break;
                case DBT.DEVICEQUERYREMOVEFAILED:
                    this.OnDeviceQueryRemoveFailed(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.DEVICEREMOVEPENDING:
                    this.OnDeviceRemovePending(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.DEVICEREMOVECOMPLETE:
                    this.OnDeviceRemoveComplete(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.DEVICETYPESPECIFIC:
                    this.OnDeviceTypeSpecific(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.CUSTOMEVENT:
                    this.OnCustomEvent(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                case DBT.USERDEFINED:
                    this.OnUserDefined(new DeviceChangeEventArgs(getDeviceInst));
                    break;
                default:
                    // Not reached from the shown callers, because HasEventSubscriber rejects the
                    // same codes first.
                    throw new ArgumentOutOfRangeException("eventType", eventType, null);
            }

            return canceled;
        }
        /// <summary>
        /// Raises the cancelable config query; OnEvent reads args.Cancel after this returns.
        /// </summary>
        protected virtual void OnQueryChangeConfig(CancelDeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._QueryChangeConfig;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
        protected virtual void OnUserDefined(DeviceChangeEventArgs eventArgs)
        {
            var eventHandler = this._UserDefined;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }

        /// <summary>
        /// Registers only once, and only after a recipient is known. The unmanaged filter buffer
        /// exists just for the duration of the registration call and is disposed right after.
        /// Because it runs only when _Recipient is first set, a monitor that was disposed after
        /// that point is not registered again.
        /// </summary>
        private void RegisterDeviceNotificationLocked()
        {
            if (this._DeviceNotificationHandle == null && this._Recipient != IntPtr.Zero)
            {
                using (SafeHandle data = Win32.Alloc(this.NotificationFilter))
                {
                    this._DeviceNotificationHandle = Win32.RegisterDeviceNotification(this._Recipient, data, this.NotificationType);
                }
            }
        }
        /// <summary>
        /// The finalizer releases the notification handle through Dispose(false) and marks the
        /// object disposed.
        /// </summary>
        ~DeviceMessageMonitor()
        {
            if (!this.IsDisposed)
            {
                Dispose(false);
                this.IsDisposed = true;
            }
        }
        /// <summary>
        /// After explicit disposal the finalizer is suppressed, so it will not release the handle a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the handle whether disposing is true or false. Nulling the field makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this._DeviceNotificationHandle != null)
            {
                this._DeviceNotificationHandle.Dispose();
                this._DeviceNotificationHandle = null;
            }
        }
        /// <summary>
        /// Picks the struct type from the header's device type, then marshals the whole broadcast
        /// from the pointer into a boxed struct of that type.
        /// </summary>
        private static object GetDevBroadcastStruct(IntPtr ptr, DBT_DEVTYP deviceType)
        {
            Type type = GetDeviceBroadcastType(deviceType);
            return MarshalIntPtr.ToStruct(ptr, type);
        }
        /// <summary>
        /// Maps each of the seven device types to its broadcast struct, the inverse of
        /// GetDeviceType(Type). Any other value throws.
        /// </summary>
        protected static Type GetDeviceBroadcastType(DBT_DEVTYP deviceType)
        {
            switch (deviceType)
            {
                case DBT_DEVTYP.Oem:
                    return typeof(DEV_BROADCAST_OEM);
                case DBT_DEVTYP.DevNode:
                    return typeof(DEV_BROADCAST_DEVNODE);
                case DBT_DEVTYP.Volume:
                    return typeof(DEV_BROADCAST_VOLUME);
                case DBT_DEVTYP.Port:
                    return typeof(DEV_BROADCAST_PORT);
                case DBT_DEVTYP.Net:
                    return typeof(DEV_BROADCAST_NET);
                case DBT_DEVTYP.DeviceInterface:
                    return typeof(DEV_BROADCAST_DEVICEINTERFACE);
                case DBT_DEVTYP.Handle:
                    return typeof(DEV_BROADCAST_HANDLE);
                default:
                    throw new ArgumentOutOfRangeException("deviceType", deviceType, null);
            }
        }
        /// <summary>
        /// Reads only the common header to learn the device type before the full struct is chosen.
        /// </summary>
        private static DBT_DEVTYP GetDeviceType(IntPtr ptr)
        {
            return MarshalIntPtr.ToStruct<DEV_BROADCAST_HDR>(ptr).DeviceType;
        }
        /// <summary>
        /// Inverse of GetDeviceBroadcastType. Null throws ArgumentNullException, and a type that is
        /// not one of the seven broadcast structs throws ArgumentOutOfRangeException.
        /// </summary>
        protected static DBT_DEVTYP GetDeviceType(Type devBroadcast)
        {
            if (devBroadcast == null)
            {
                throw new ArgumentNullException("devBroadcast");
            }

            if (devBroadcast == typeof(DEV_BROADCAST_OEM))
            {
                return DBT_DEVTYP.Oem;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_DEVNODE))
            {
                return DBT_DEVTYP.DevNode;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_VOLUME))
            {
                return DBT_DEVTYP.Volume;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_PORT))
            {
                return DBT_DEVTYP.Port;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_NET))
            {
                return DBT_DEVTYP.Net;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_DEVICEINTERFACE))
            {
                return DBT_DEVTYP.DeviceInterface;
            }
            else if (devBroadcast == typeof(DEV_BROADCAST_HANDLE))
            {
                return DBT_DEVTYP.Handle;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
    /// <summary>
    /// Binds a monitor to one broadcast struct type. The untyped abstract members are sealed here
    /// and routed to typed overloads that take the struct by ref.
    /// </summary>
    public abstract class DeviceMessageMonitor<TBroadcast> : DeviceMessageMonitor where TBroadcast : struct
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each TBroadcast keeps
        /// its own device type.
        /// </summary>
        private static readonly DBT_DEVTYP _DeviceType;
        /// <summary>
        /// If TBroadcast is not one of the seven broadcast structs, GetDeviceType throws here, and
        /// the first use of that closed type fails with a TypeInitializationException.
        /// </summary>
        static DeviceMessageMonitor()
        {
            _DeviceType = GetDeviceType(typeof(TBroadcast));
        }

        #region Constructor / Destructor
        #endregion
        #region Protected Functions
        /// <summary>
        /// Both dispatch paths call IsApplicable before OnEvent, and IsApplicable has already
        /// confirmed the object is a TBroadcast, so this unbox matches. The local copy exists so it
        /// can be passed by ref.
        /// </summary>
        protected sealed override DEVINST GetDeviceInst(DBT eventType, object devBroadcast)
        {
            TBroadcast data = (TBroadcast)devBroadcast;
            return this.GetDevInst(eventType, ref data);
        }

        /// <summary>
        /// Null or a different struct type returns false without consulting the subclass.
        /// </summary>
        protected sealed override bool IsApplicable(DBT eventType, object devBroadcast)
        {
            bool result = false;
            if (devBroadcast is TBroadcast)
            {
                TBroadcast data = (TBroadcast)devBroadcast;
                // The subclass receives a local unboxed copy, so changes it makes through ref do
                // not reach the boxed broadcast.
                result = this.IsApplicable(eventType, ref data);
            }
            return result;
        }
        /// <summary>
        /// Matches the header device type against the type fixed by the static constructor.
        /// </summary>
        protected sealed override bool IsApplicable(DBT_DEVTYP deviceType)
        {
            return deviceType == _DeviceType;
        }
        #endregion
        /// <summary>
        /// Typed filter, boxed by NotificationFilter when registration needs it.
        /// </summary>
        protected abstract TBroadcast Filter { get; }
        protected sealed override object NotificationFilter
        {
            get { return this.Filter; }
        }
        /// <summary>
        /// Called lazily through the delegate that OnEvent puts into the event args.
        /// </summary>
        protected abstract DEVINST GetDevInst(DBT eventType, ref TBroadcast devBroadcast);
        /// <summary>
        /// Final, subclass-specific test on the decoded struct, run after the device type already
        /// matched.
        /// </summary>
        protected abstract bool IsApplicable(DBT eventType, ref TBroadcast devBroadcast);


    }

    #region DefaultDeviceInfoElementProvider
    /// <summary>
    /// Composite provider that asks its providers in the order they were added.
    /// </summary>
    class DefaultDeviceInfoElementProvider : IDeviceInfoElementProvider
    {
        /// <summary>
        /// The first provider that returns true wins. If none does, result is null and the method
        /// returns false. A provider that returns true with a null element also ends the loop, and
        /// the method then returns false.
        /// </summary>
        public bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement result)
        {
            result = null;
            foreach (var provider in this._Providers)
            {
                IDeviceInterfaceElement element;
                if (provider.TryCreateInterfaceDeviceElement(deviceInfoSet, context, out element))
                {
                    result = element;
                    break;
                }
            }

            return result != null;
        }
        /// <summary>
        /// Same first-success search as above, for setup device elements.
        /// </summary>
        public bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement result)
        {
            result = null;
            foreach (var provider in _Providers)
            {
                IDeviceInfoElement element;
                if (provider.TryCreateSetupDeviceElement(deviceInfoSet, context, out element))
                {
                    result = element;
                    break;
                }
            }

            return result != null;
        }
        /// <summary>
        /// Null is rejected. Order of addition sets priority, because both Try methods stop at the
        /// first success.
        /// </summary>
        internal void AddProvider(IDeviceInfoElementProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            this._Providers.Add(provider);
        }

        /// <summary>
        /// Shared instance, built once by the static field initializer.
        /// </summary>
        public static IDeviceInfoElementProvider Default => _Default;
        // グローバル インスタンス
        static IDeviceInfoElementProvider _Default = CreateDefault();
        /// <summary>
        /// Serial and parallel ports get the first claim, then USB, HID and Bluetooth, in that
        /// order.
        /// </summary>
        private static IDeviceInfoElementProvider CreateDefault()
        {
            DefaultDeviceInfoElementProvider @default = new DefaultDeviceInfoElementProvider();
            @default.AddProvider(new SerialAndParallelPort.SerialAndParallelPortDeviceInfoElementProvider());
            @default.AddProvider(new Usb.UsbDeviceInfoElementProvider());
            @default.AddProvider(new Hid.HidDeviceInfoElementProvider());
            @default.AddProvider(new Bluetooth.BluetoothDeviceInfoElementProvider());
            return @default;
        }

        /// <summary>
        /// Consulted in insertion order by both Try methods.
        /// </summary>
        private IList<IDeviceInfoElementProvider> _Providers = new List<IDeviceInfoElementProvider>();
    }
    #endregion
}
