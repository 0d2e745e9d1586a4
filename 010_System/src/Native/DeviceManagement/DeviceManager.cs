/*
 * Static helpers over SetupAPI and Win32. They list setup class GUIDs, read a class property into
 * a byte buffer, find the device interface matching a broadcast notification, and open device
 * paths as existing files. Each method calls the native API directly and returns a Guid list, a
 * buffer, a found element or a handle. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    /// <summary>
    ///     <para>
    ///         Manages the devices of the local machine.
    ///     </para>
    /// </summary>
    public static class DeviceManager
    {
        #region Fields

        /// <summary>
        /// Fixed size of the buffer passed to SetupDiGetClassProperty; TryGetClassProperty does not
        /// grow it when the property is larger.
        /// </summary>
        internal const int BUFFER_SIZE = 2048;

        #endregion


        #region Properties

        internal static IReadOnlyList<Guid> InstalledSetupClassGuids
        {
            get
            {
                // Passes an empty DIBCI flag set.
                return GetSetupClassGuids( ( DIBCI )0 );
            }
        }

        #endregion


        #region Methods

        internal static IReadOnlyList<Guid> GetSetupClassGuids( DIBCI flags )
        {
            int requiredSize;

            // This call retrieves the required number of class guids.
            SetupAPI.SetupDiBuildClassInfoList( flags, null, 0, out requiredSize );

            Guid[] buffer;

            // A count of zero gives an empty array without a second native call. Otherwise the
            // second call fills an array of exactly that size, and a failure becomes a
            // Win32Exception carrying the last Win32 error.
            if ( requiredSize > 0 )
            {
                buffer = new Guid[requiredSize];

                if ( !SetupAPI.SetupDiBuildClassInfoList( flags, buffer, requiredSize, out requiredSize ) )
                {
                    throw new Win32Exception();
                }
            }
            else
            {
                buffer = new Guid[0];
            }

            return buffer.AsReadOnlyList();
        }

        /// <summary>
        /// OpenDevice and TryOpenDevice always pass OPEN_EXISTING, so they open only a path that
        /// already exists and never create one.
        /// </summary>
        internal static SafeHandle OpenDevice(
            string devicePath, FILE_DESIRED_ACCESS access,
            FILE_SHARE shareMode, FILE_FLAGS_AND_ATTRIBUTES flags
        )
        {
            return Win32.CreateFile( devicePath, access, shareMode, FILE_CREATE_DISPOSITION.OPEN_EXISTING, flags );
        }

        internal static bool TryGetClassProperty(
            Guid classGuid, ref DEVPROPKEY propertyKey, DICLASSPROP classType,
            out DEVPROP_TYPE propertyType, out byte[] buffer, out int requiredSize
        )
        {
            propertyType = DEVPROP_TYPE.EMPTY;
            // The property is read in a single call into a BUFFER_SIZE array. On failure buffer
            // becomes null, so the return value tells whether a buffer is handed back, and
            // requiredSize still holds what the native call reported.
            buffer = new byte[BUFFER_SIZE];

            if ( !SetupAPI.SetupDiGetClassProperty( ref classGuid, ref propertyKey, ref propertyType, buffer, buffer.Length, out requiredSize, classType ) )
            {
                buffer = null;
            }

            return !ReferenceEquals( null, buffer );
        }

        internal static bool TryGetDeviceInterfaceElement<TDeviceInterfaceElement>(
            ref DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface, out TDeviceInterfaceElement result )
            where TDeviceInterfaceElement : DeviceInterfaceElement
        {
            result = null;

            // Builds a fresh device info set for the broadcast's class GUID and scans its elements
            // of the requested type. It looks for a DevicePath equal to the broadcast name,
            // ignoring case. The first match wins and the set is disposed before returning.
            using ( var deviceInfoSet = DeviceInfoSet.Create( devBroadcastDeviceInterface.ClassGuid ) )
            {
                foreach ( var deviceInterface in deviceInfoSet.OfType<TDeviceInterfaceElement>() )
                {
                    if ( string.Equals( deviceInterface.DevicePath, devBroadcastDeviceInterface.Name, StringComparison.OrdinalIgnoreCase ) )
                    {
                        result = deviceInterface;
                        break;
                    }
                }
            }

            return !ReferenceEquals( null, result );
        }

        internal static bool TryOpenDevice(
            string devicePath, FILE_DESIRED_ACCESS access,
            FILE_SHARE shareMode, FILE_FLAGS_AND_ATTRIBUTES flags,
            out SafeHandle result
        )
        {
            return Win32.TryCreateFile( devicePath, access, shareMode, FILE_CREATE_DISPOSITION.OPEN_EXISTING, flags, out result );
        }

        #endregion
    }
}
