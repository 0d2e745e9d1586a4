/*
 * Narrows the base device-message monitor to device-interface notifications, optionally filtered
 * by a device path, an interface class GUID, or both, where an empty path or Guid.Empty means
 * "match any". When the base registers for notifications it reads RegisterAllInterfaceClasses and
 * NotificationFilter from here. For each WM_DEVICECHANGE that carries broadcast data, it calls
 * IsDeviceTypeApplicable and then IsDeviceBroadcastApplicable to decide whether to raise an event.
 * The event args receive a delegate that calls GetDeviceInst only when a handler asks for the
 * device instance.
 */
using System.Native.DeviceManagement.Headers;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    public class DeviceInterfaceMessageMonitor : DeviceMessageMonitor
    {
        /// <summary>
        /// Null or empty matches every device path; otherwise IsDeviceApplicable compares it to the
        /// broadcast name, ignoring case.
        /// </summary>
        private readonly string _DevicePath;
        /// <summary>
        /// Stays Guid.Empty unless a GUID constructor sets it, which both matches every interface
        /// class and requests all-class registration.
        /// </summary>
        private readonly Guid _InterfaceClassId;
        #region Properties
        /// <summary>Gets whether this instance should register for ALL device interface types.</summary>
        protected override bool RegisterAllInterfaceClasses
        {
            // When true, the base adds DEVICE_NOTIFY.ALL_INTERFACE_CLASSES to the registration
            // flags.
            get { return _InterfaceClassId == Guid.Empty; }
        }
        /// <summary>Gets the unmanaged memory containing the device notification filter.</summary>
        protected override SafeHandle NotificationFilter
        {
            get
            {
                // A new filter is allocated on each read, and the base disposes the returned
                // handle right after RegisterDeviceNotification, so each read hands ownership to
                // the caller.
                var filter = new DEV_BROADCAST_DEVICEINTERFACE { Size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE)), DeviceType = DBT_DEVTYP.DeviceInterface };

                if (!String.IsNullOrEmpty(_DevicePath))
                {
                    filter.Name = _DevicePath;
                }

                if (_InterfaceClassId != Guid.Empty)
                {
                    filter.ClassGuid = _InterfaceClassId;
                }

                return Win32.Alloc(filter);
            }
        }
        #endregion
        #region Constructors
        public DeviceInterfaceMessageMonitor()
        {
            Debug.WriteLine("DeviceInterfaceMessageHandler.ctor");
        }

        public DeviceInterfaceMessageMonitor(Guid interfaceClassId)
            : this()
        {
            this._InterfaceClassId = interfaceClassId;
        }

        public DeviceInterfaceMessageMonitor(string devicePath)
            : this()
        {
            this._DevicePath = devicePath;
        }

        /// <summary>
        /// Chains through the GUID constructor, which runs the parameterless one, so both filters
        /// end up set.
        /// </summary>
        public DeviceInterfaceMessageMonitor(string devicePath, Guid interfaceClassId)
            : this(interfaceClassId)
        {
            this._DevicePath = devicePath;
        }
        #endregion Constructors

        #region Helper Methods
        /// <summary>
        /// GetDeviceInst expects a DEV_BROADCAST_DEVICEINTERFACE struct as appropriate for the DBT_* events being handled.
        /// </summary>
        /// <param name="eventType">DBT_*, not checked by method.</param>
        /// <param name="devBroadcast">DEV_BROADCAST_DEVICEINTERFACE, not checked by method.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Its OK we know what to do")]
        protected override uint GetDeviceInst(uint eventType, object devBroadcast)
        {
            uint devInst = 0;
            // Every listed event except DEVICEREMOVECOMPLETE resolves the device node from the
            // broadcast struct, and any event outside the list throws.
            switch ((DBT)eventType)
            {
                case DBT.DEVNODES_CHANGED:
                case DBT.QUERYCHANGECONFIG:
                case DBT.CONFIGCHANGED:
                case DBT.CONFIGCHANGECANCELED:
                case DBT.DEVICEARRIVAL:
                case DBT.DEVICEQUERYREMOVE:
                case DBT.DEVICEQUERYREMOVEFAILED:
                case DBT.DEVICEREMOVEPENDING:
                case DBT.DEVICETYPESPECIFIC:
                case DBT.CUSTOMEVENT:
                case DBT.USERDEFINED:
                    DEV_BROADCAST_DEVICEINTERFACE value = EnsureDevBroadcast(devBroadcast);

                    devInst = GetDeviceInst(ref value);
                    break;

                // Removal-complete skips the lookup and yields 0.
                case DBT.DEVICEREMOVECOMPLETE:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            return devInst;
        }
        #endregion Helper Methods

        #region Device Specific Helpers
        internal override Boolean IsDeviceTypeApplicable(DBT_DEVTYP deviceType)
        {
            return deviceType == DBT_DEVTYP.DeviceInterface;
        }

        internal override Boolean IsDeviceBroadcastApplicable(DBT eventType, Object devBroadcast)
        {
            DEV_BROADCAST_DEVICEINTERFACE value = EnsureDevBroadcast(devBroadcast);

            return IsDeviceApplicable(eventType, ref value);
        }

        internal virtual Boolean IsDeviceApplicable(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface)
        {
            // Both tests must pass; for example, with a path set and an empty GUID, only that path
            // matches, in any letter case, under any interface class.
            return (String.IsNullOrEmpty(_DevicePath) || String.Equals(_DevicePath, devBroadcastDeviceInterface.Name, StringComparison.OrdinalIgnoreCase))
                && ((_InterfaceClassId == Guid.Empty) || _InterfaceClassId == devBroadcastDeviceInterface.ClassGuid);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Its OK we know what to do")]
        private static UInt32 GetDeviceInst(ref DEV_BROADCAST_DEVICEINTERFACE value)
        {
            UInt32 devInst;
            DeviceInterfaceElement devNode;
            // A failed lookup throws instead of returning 0, so a handler reading the device
            // instance sees the exception.
            if (!DeviceManager.TryGetDeviceInterfaceElement<DeviceInterfaceElement>(ref value, out devNode))
            {
                throw new InvalidOperationException("Unable to locate dev node");
            }

            // The element is disposed as soon as DevInst has been copied out.
            using (devNode)
            {
                devInst = devNode.DevInst;
            }

            return devInst;
        }

        internal static DEV_BROADCAST_DEVICEINTERFACE EnsureDevBroadcast(Object devBroadcast)
        {
            // Rejects null and every other broadcast struct type, so callers can rely on the cast
            // below.
            if (!(devBroadcast is DEV_BROADCAST_DEVICEINTERFACE))
            {
                throw new ArgumentException("Invalid device broadcast value", "devBroadcast");
            }
            return (DEV_BROADCAST_DEVICEINTERFACE)devBroadcast;
        }
        #endregion
    }
}
