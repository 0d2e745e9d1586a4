/*
 * Extends a device information element with one device interface: its SP_DEVICE_INTERFACE_DATA,
 * its device path and its lazily read interface properties. The device path is copied out of the
 * detail data at construction. TryOpen uses that path to open the device for read/write, with
 * shared read and write access. The opened handle is cached in _Handle under SyncRoot, and later
 * opens hand out SharedSafeHandle wrappers around it for as long as it stays valid and open.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Native;
using System.IO;

namespace System.Native.DeviceManagement
{
    using DevInst = UInt32;
    using HResult = Int32;
    public abstract class DeviceInterfaceElement : DeviceInfoElement
    {
        private IReadOnlyDictionary<DEVPKEY, object> _InterfaceProperties;
        /// <summary>
        /// This is a field so that it can be passed by ref to
        /// DeviceManager.TryGetDeviceInterfaceProperty.
        /// </summary>
        internal SP_DEVICE_INTERFACE_DATA DeviceInterfaceData;
        public string DevicePath { get; private set; }
        public IReadOnlyDictionary<DEVPKEY, object> InterfaceProperties { get { EnsureNotDisposed(); return _InterfaceProperties; } }
        public Guid InterfaceClassGuid { get { EnsureNotDisposed(); return DeviceInterfaceData.InterfaceClassGuid; } }
        /// <summary>
        /// The flags are masked with the tested bit before the comparison, so only that bit takes
        /// part in it.
        /// </summary>
        public bool IsDefault { get { EnsureNotDisposed(); return (DeviceInterfaceData.Flags & SPINT.DEFAULT) == Headers.SPINT.DEFAULT; } }
        public bool IsRemoved { get { EnsureNotDisposed(); return (DeviceInterfaceData.Flags & SPINT.REMOVED) == Headers.SPINT.REMOVED; } }

        /// <summary>
        /// Serializes the check-and-open in TryOpen so that two threads cannot both open the device
        /// and overwrite _Handle.
        /// </summary>
        internal readonly object SyncRoot = new object();
        #region Constructors
        internal DeviceInterfaceElement(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData
            , ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData
            , uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, elementIndex)
        {
            DeviceInterfaceData = deviceInterfaceData;
            DevicePath = deviceInterfaceDetailData.DevicePath;
            _InterfaceProperties = new LazyReadOnlyDelegateDictionary<DEVPKEY, object>(TryGetInterfaceProperty);
        }
        #endregion
        private bool TryGetInterfaceProperty(Headers.DEVPKEY key, out object value)
        {
            var r = DeviceManager.TryGetDeviceInterfaceProperty(DeviceInfoSet, ref DeviceInterfaceData, key, out value);
            return r;
        }
        SafeHandle _Handle;
        /// <summary>
        /// The first successful open returns the cached handle itself. While that handle stays
        /// valid and unclosed, later calls return a new SharedSafeHandle around it instead of
        /// reopening the device.
        /// </summary>
        internal bool TryOpen(out SafeHandle result)
        {
            EnsureNotDisposed();
            bool r;
            lock (SyncRoot)
            {
                if (_Handle != null && !_Handle.IsInvalid && !_Handle.IsClosed)
                {
                    r = true;
                    result = new SharedSafeHandle(_Handle);
                }
                else
                {
                    r = DeviceManager.TryOpenDevice(DevicePath, FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE, out _Handle);
                    result = _Handle;
                }
            }
            return r;
        }
        /// <summary>
        /// Works like TryOpen but throws IOException when the device cannot be opened.
        /// </summary>
        internal SafeHandle Open()
        {
            EnsureNotDisposed();
            SafeHandle value;
            if (!TryOpen(out value))
            {
                throw new IOException("Unable to open device");
            }
            return value;
        }
    }
}
