namespace System.Native.DeviceManagement
{
    using Diagnostics;
    using Headers;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the event arguments for the <see cref="Win32.DeviceMessage"/>.
    /// </summary>
    internal class DeviceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null until DevBroadcast is first read, then holds the structure read from LParam.
        /// </summary>
        private object _DevBroadcast;
        private DBT_DEVTYP _DeviceType;
        /// <summary>
        /// Needed because any DBT_DEVTYP value, zero included, can be a real result, so the type
        /// alone cannot mark it as read.
        /// </summary>
        private bool _GotDeviceType;
        private IntPtr _LParam;


        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="m">The <see cref="Message"/> to evaluate.</param>
        public DeviceChangedEventArgs(ref Message m)
        {
            // The change code arrives in WParam; LParam is kept as a raw pointer and read only
            // when a caller asks for the device type or structure.
            EventType = (DBT)m.WParam.ToInt32();
            _LParam = m.LParam;
        }


        /// <summary>
        /// Gets the device broadcast structure.
        /// </summary>
        public object DevBroadcast
        {
            get
            {
                EnsureDevBroadcast();
                return _DevBroadcast;
            }
        }


        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public DBT_DEVTYP DeviceType
        {
            get
            {
                EnsureDeviceType();
                return _DeviceType;
            }
        }


        /// <summary>
        /// Gets the event type.
        /// </summary>
        /// <value>
        /// The event type.
        /// </value>
        public DBT EventType { get; private set; }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DeviceChangedEventArgs" /> is handled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if handled; otherwise, <c>false</c>.
        /// </value>
        public bool Handled { get; set; }


        /// <summary>
        /// Reading DeviceType first makes sure the header has been read before the full structure
        /// type is chosen.
        /// </summary>
        private void EnsureDevBroadcast()
        {
            if (_DevBroadcast == null)
            {
                _DevBroadcast = GetDevBroadcastStruct(_LParam, DeviceType);
                Debug.WriteLine("{0}.OnDeviceChanged({1}, {2}, {3})", GetType().Name, EventType, DeviceType, _DevBroadcast);
            }
        }


        private void EnsureDeviceType()
        {
            if (!_GotDeviceType)
            {
                // Every broadcast structure starts with this header, so reading only the header is
                // enough to learn which full structure follows.
                var header = MarshalIntPtr.ToStruct<DEV_BROADCAST_HDR>(_LParam);
                _DeviceType = header.DeviceType;
                _GotDeviceType = true;
            }
        }


        /// <summary>
        /// Reads the memory at the pointer as the structure that matches the device type.
        /// </summary>
        private static object GetDevBroadcastStruct(IntPtr ptr, DBT_DEVTYP deviceType)
        {
            Type structureType = GetDeviceBroadcastType(deviceType);
            return MarshalIntPtr.ToStruct(ptr, structureType);
        }


        /// <summary>
        /// A device type not listed here throws instead of returning a structure, so DevBroadcast
        /// throws too for such types.
        /// </summary>
        private static Type GetDeviceBroadcastType(DBT_DEVTYP deviceType)
        {
            Type structureType;
            switch (deviceType)
            {
                case DBT_DEVTYP.Oem:
                    structureType = typeof(DEV_BROADCAST_OEM);
                    break;

                case DBT_DEVTYP.DevNode:
                    structureType = typeof(DEV_BROADCAST_DEVNODE);
                    break;

                case DBT_DEVTYP.Volume:
                    structureType = typeof(DEV_BROADCAST_VOLUME);
                    break;

                case DBT_DEVTYP.Port:
                    structureType = typeof(DEV_BROADCAST_PORT);
                    break;

                case DBT_DEVTYP.Net:
                    structureType = typeof(DEV_BROADCAST_NET);
                    break;

                case DBT_DEVTYP.DeviceInterface:
                    structureType = typeof(DEV_BROADCAST_DEVICEINTERFACE);
                    break;

                case DBT_DEVTYP.Handle:
                    structureType = typeof(DEV_BROADCAST_HANDLE);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("deviceType", deviceType, null);
            }
            return structureType;
        }
    }
}
