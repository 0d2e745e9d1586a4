/*
 * Monitors device-interface notifications, narrowed by an optional device path and an optional
 * interface class GUID. Filter and NotificationType build the registration from those two values.
 * IsApplicable checks each incoming message against the same criteria. GetDevInst resolves the
 * device instance from the broadcast for most event types and returns the default value when the
 * lookup fails or a removal has completed.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    public class DeviceInterfaceMessageMonitor : DeviceMessageMonitor<DEV_BROADCAST_DEVICEINTERFACE>
    {
        private string _DevicePath;

        private Guid _InterfaceClassId;

        /// <summary>
        /// Name is left null, not empty, when no path was given, and ClassGuid carries the class to
        /// register for.
        /// </summary>
        protected override DEV_BROADCAST_DEVICEINTERFACE Filter =>
            new DEV_BROADCAST_DEVICEINTERFACE()
            {
                Size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE)),

                DeviceType = DBT_DEVTYP.DeviceInterface,

                Name = !string.IsNullOrEmpty(_DevicePath) ? _DevicePath : null,

                ClassGuid = _InterfaceClassId
            };

        /// <summary>
        /// An empty GUID gives no class to filter on, so all interface classes are requested;
        /// otherwise no flag is set and ClassGuid does the narrowing.
        /// </summary>
        protected override DEVICE_NOTIFY NotificationType =>
            _InterfaceClassId == Guid.Empty ? DEVICE_NOTIFY.ALL_INTERFACE_CLASSES : 0;

        /// <summary>
        /// Every public constructor chains here. A null or empty path together with an empty GUID
        /// matches every message.
        /// </summary>
        private DeviceInterfaceMessageMonitor() { }

        public DeviceInterfaceMessageMonitor(Guid interfaceClassId) : this()
        {
            _InterfaceClassId = interfaceClassId;
        }

        public DeviceInterfaceMessageMonitor(string devicePath) : this()
        {
            _DevicePath = devicePath;
        }

        /// <summary>
        /// Chains to the GUID constructor and then sets the path, so both criteria apply.
        /// </summary>
        public DeviceInterfaceMessageMonitor(string devicePath, Guid interfaceClassId) : this(interfaceClassId)
        {
            _DevicePath = devicePath;
        }

        protected override DEVINST GetDevInst(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcast)
        {
            switch (eventType)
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
                    DeviceInterfaceElement deviceInterfaceElement;

                    // If no element can be built from the broadcast, the default instance is
                    // returned instead of throwing.
                    if (DeviceInterfaceElement.TryGetDeviceInterfaceElement(ref devBroadcast, out deviceInterfaceElement))
                    {
                        return deviceInterfaceElement.DevInst;
                    }

                    return default(DEVINST);

                // Returns the default instance without attempting a lookup.
                case DBT.DEVICEREMOVECOMPLETE:

                    return default(DEVINST);

                // Any event type not listed above throws.
                default: throw new InvalidOperationException();
            }
        }

        protected override bool IsApplicable(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcast)
        {
            // An empty criterion passes. Path comparison ignores case, so "ABC" matches "abc", and
            // the GUID must match exactly.
            return (string.IsNullOrEmpty(_DevicePath) || string.Equals(_DevicePath, devBroadcast.Name, StringComparison.OrdinalIgnoreCase))
                    &&
                    (_InterfaceClassId == Guid.Empty || _InterfaceClassId == devBroadcast.ClassGuid);
        }
    }
}
