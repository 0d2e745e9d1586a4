/*
 * Extends a setup device element with a device interface: its device path, interface class,
 * interface flags and interface properties, and a way to open the path as a handle. TryRead and
 * TryWrite open the path with the matching access, pass the handle to a delegate and dispose it
 * afterwards, while Open throws instead of returning false. Static factories find an interface in
 * a temporary device info set by interface class and device id, by device node, or by a
 * device-change broadcast's class and name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace System.Native.DeviceManagement
{
    internal abstract class DeviceInterfaceElement : DeviceInfoElement, IDeviceInterfaceElement
    {
        /// <summary>
        /// The cast holds because the only constructor takes a DeviceInterfaceElementContext and
        /// hands it to the base.
        /// </summary>
        protected new DeviceInterfaceElementContext Context 
        { 
            get { return ( DeviceInterfaceElementContext )base.Context; }
        }

        internal DeviceInterfaceElement( DeviceInterfaceElementContext context )
            : base( context )
        {
            // Mirrors DeviceProperties in the base, but over the interface's own property keys.
            InterfaceProperties = new PropertyDictionary<PKEY, object>( 
                Context.GetDeviceInterfacePropertyKeys, key => Context.GetDeviceInterfaceProperty( key ) );
        }

        public string DevicePath
        {
            get { return Context.DeviceInterfaceDetailData.DevicePath; }
        }

        public Guid InterfaceClassGuid
        {
            get { return Context.DeviceInterfaceData.InterfaceClassGuid; }
        }

        public IReadOnlyDictionary<PKEY, object> InterfaceProperties { get; private set; }

        public bool IsDefault
        {
            // True only when the DEFAULT bit is set in the interface flags; other bits are
            // ignored.
            get { return ( Context.DeviceInterfaceData.Flags & SPINT.DEFAULT ) == SPINT.DEFAULT; }
        }

        public bool IsRemoved
        {
            get { return ( Context.DeviceInterfaceData.Flags & SPINT.REMOVED ) == SPINT.REMOVED; }
        }

        /// <summary>
        /// Opens for read and write with read/write sharing, and throws IOException through the
        /// protected Open when the device cannot be opened.
        /// </summary>
        public SafeHandle Open()
        {
            return Open( FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE );
        }

        /// <summary>
        /// The handle is disposed once the delegate returns or throws, so the delegate must not
        /// keep it; if the device does not open, result is default(T) and the delegate is not
        /// called.
        /// </summary>
        public bool TryRead<T>( Func<SafeHandle, T> getResultFromHandleDelegate, out T result )
        {
            if ( getResultFromHandleDelegate == null )
                throw new ArgumentNullException( "getResultFromHandleDelegate" );

            bool success;
            SafeHandle handle;
            if ( TryOpen( FILE_DESIRED_ACCESS.Read, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE, out handle ) )
                using ( handle )
                {
                    result = getResultFromHandleDelegate( handle );
                    success = true;
                }
            else
            {
                result = default( T );
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Follows TryRead's pattern with write access; false only means the device did not open.
        /// </summary>
        public bool TryWrite<T>( Action<SafeHandle, T> writeValueDelegate, T value )
        {
            if ( writeValueDelegate == null )
                throw new ArgumentNullException( "writeValueDelegate" );

            bool success;
            SafeHandle handle;
            if ( TryOpen( FILE_DESIRED_ACCESS.Write, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE, out handle ) )
                using ( handle )
                {
                    writeValueDelegate( handle, value );
                    success = true;
                }
            else
                success = false;

            return success;
        }

        protected SafeHandle Open( FILE_DESIRED_ACCESS access, FILE_SHARE share, FILE_FLAGS_AND_ATTRIBUTES flags )
        {
            SafeHandle handle;
            if ( !TryOpen( access, share, flags, out handle ) )
                throw new IOException( "Unable to open device" );

            return handle;
        }

        protected bool TryOpen( FILE_DESIRED_ACCESS access, FILE_SHARE share, FILE_FLAGS_AND_ATTRIBUTES flags, out SafeHandle result )
        {
            return DeviceManager.TryOpenDevice( DevicePath, access, share, flags, out result );
        }

        /// <summary>
        /// Uses the same access, sharing and flags as the public Open.
        /// </summary>
        protected bool TryOpen( out SafeHandle result )
        {
            return TryOpen( FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE, out result );
        }

        /// <summary>
        /// Builds a set for the interface class and looks the member up by device id; a member that
        /// is not an interface element gives false, and the finally block disposes the set in every
        /// case.
        /// </summary>
        internal static bool TryCreateDeviceInterface( Guid interfaceClassGuid, string deviceId, out IDeviceInterfaceElement deviceInterface )
        {
            IDeviceInfoSet devInfoSet = null;
            deviceInterface = null;

            try
            {
                uint memberIndex;
                if ( DeviceInfoSet.TryCreate( interfaceClassGuid, out devInfoSet ) &&
                    devInfoSet.TryGetMemberIndex( deviceId, out memberIndex ) )
                    deviceInterface = devInfoSet[ ( int )memberIndex ] as IDeviceInterfaceElement;
            }
            finally
            {
                if ( devInfoSet != null )
                    devInfoSet.Dispose();
            }

            return deviceInterface != null;
        }

        internal static bool TryCreateDeviceInterface( IDeviceNode value, out IDeviceInterfaceElement deviceInterface )
        {
            IDeviceInfoSet devInfoSet = null;
            deviceInterface = null;

            try
            {
                // Searches all classes for the node's device id, present devices only, in
                // interface mode; the member is then matched by DevInst.
                var filter = new DeviceInfoSetFilter( value.DeviceId, DIGCF.Present | DIGCF.AllClasses | DIGCF.DeviceInterface );
                uint memberIndex;
                if ( DeviceInfoSet.TryCreate( filter, out devInfoSet ) &&
                    devInfoSet.TryGetMemberIndex( value.DevInst, out memberIndex ) )
                    deviceInterface = devInfoSet[ ( int )memberIndex ] as IDeviceInterfaceElement;
            }
            finally
            {
                if ( devInfoSet != null )
                    devInfoSet.Dispose();
            }

            return deviceInterface != null;
        }

        internal static bool TryGetDeviceInterfaceElement( ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface, out DeviceInterfaceElement result )
        {
            result = null;
            // Scans every device in the broadcast's interface class and takes the first whose path
            // matches the broadcast name, compared ordinally and ignoring case.
            foreach ( var deviceInterface in DeviceInfoSet.GetDevices( devBroadcastDeviceInterface.ClassGuid ).OfType<DeviceInterfaceElement>() )
                if ( string.Equals( deviceInterface.DevicePath, devBroadcastDeviceInterface.Name, 
                    StringComparison.OrdinalIgnoreCase ) )
                {
                    result = deviceInterface;
                    break;
                }

            return result != null;
        }
    }
}
