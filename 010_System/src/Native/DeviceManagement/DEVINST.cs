using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    /// <summary>
    ///     <para>
    ///         Represents a handle to a device instance on the current machine.
    ///     </para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVINST
    {
        #region Fields

        /// <summary>
        /// The raw handle value is the only field, so equality and hashing depend on it alone. A
        /// default instance holds zero, the same value the Try methods leave on failure.
        /// </summary>
        private readonly uint _Value;

        #endregion


        #region Methods

        /// <summary>
        ///     <para>
        ///         Determines whether the current device instance handle is equal
        ///         to a specified device instance handle.
        ///     </para>
        /// </summary>
        /// <param name="other">
        ///     <para>
        ///         The device instance handle to compare with the current device
        ///         instance handle.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if the value parameter equals the value of the device instance
        ///         handle; otherwise, false.
        ///     </para>
        /// </returns>
        public bool Equals( DEVINST other )
        {
            return _Value == other._Value;
        }

        /// <summary>
        ///     <para>
        ///         Returns a value indicating whether this instance is equal to a specified
        ///         object.
        ///     </para>
        /// </summary>
        /// <param name="obj">
        ///     <para>
        ///         An object to compare with this instance.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if obj is a device instance handle and it equals the value of this
        ///         instance; otherwise, false.
        ///     </para>
        /// </returns>
        public override bool Equals( object obj )
        {
            // Only a boxed DEVINST with the same value is equal. Any other type gives false, even
            // a boxed uint holding the same number.
            return !ReferenceEquals( null, obj ) && obj is DEVINST && Equals( ( DEVINST )obj );
        }

        /// <summary>
        ///     <para>
        ///         Returns the hash code for this instance.
        ///     </para>
        /// </summary>
        /// <returns>
        ///     <para>
        ///         A 32-bit signed integer hash code.
        ///     </para>
        /// </returns>
        public override int GetHashCode()
        {
            // The unchecked cast keeps the bits, so a handle of 0xFFFFFFFF hashes to -1. Equal
            // handles always give equal hashes.
            return unchecked(( int )_Value);
        }

        /// <summary>
        ///     <para>
        ///         Indicates whether two device instance handles are equal.
        ///     </para>
        /// </summary>
        /// <param name="value1">
        ///     <para>
        ///         A device instance handle.
        ///     </para>
        /// </param>
        /// <param name="value2">
        ///     <para>
        ///         A device instance handle.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if <b>value1</b> equals <b>value2</b>; otherwise, false.
        ///     </para>
        /// </returns>
        public static bool operator ==( DEVINST value1, DEVINST value2 )
        {
            // This compares the raw values directly, so it must stay in step with Equals(DEVINST).
            return value1._Value == value2._Value;
        }

        /// <summary>
        ///     <para>
        ///         Indicates whether two device instance handles are not equal.
        ///     </para>
        /// </summary>
        /// <param name="value1">
        ///     <para>
        ///         A device instance handle.
        ///     </para>
        /// </param>
        /// <param name="value2">
        ///     <para>
        ///         A device instance handle.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if <b>value1</b> does not equal <b>value2</b>; otherwise, false.
        ///     </para>
        /// </returns>
        public static bool operator !=( DEVINST value1, DEVINST value2 )
        {
            return !( value1 == value2 );
        }

        /// <summary>
        ///     <para>
        ///         Attempts to locate a node within the local device tree specified by a
        ///         device instance ID.
        ///     </para>
        /// </summary>
        /// <param name="deviceInstanceId">
        ///     <para>
        ///         The device instance ID for which to locate the matching device node.
        ///         This parameter is optional and can be null. If this parameter is null
        ///         and the flags parameter is set to <see cref="CM_LOCATE_DEVNODE.NORMAL"/>,
        ///         the operation locates the root-level device node.
        ///     </para>
        /// </param>
        /// <param name="result">
        ///     <para>
        ///         When this method returns, contains the handle to the requested
        ///         device instance, if the device node was successfully located;
        ///         otherwise, contains the zero device instance handle.
        ///     </para>
        /// </param>
        /// <param name="flags">
        ///     <para>
        ///         A <see cref="CM_LOCATE_DEVNODE"/> value that specifies whether to
        ///         look for the device node of an actual device or of a device
        ///         that's in a not-present, or phantom, state.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if the device node was successfully located; otherwise, false.
        ///     </para>
        /// </returns>
        /// <remarks>
        ///     <para>
        ///         Use this method to obtain a handle to a device instance. The device
        ///         instance handle can then be used during calls to functions that
        ///         manage the installation and configuration of a local device.
        ///     </para>
        /// </remarks>
        internal static bool TryLocate( string deviceInstanceId, CM_LOCATE_DEVNODE flags, out DEVINST result )
        {
            // Only CONFIGRET.SUCCESS counts as found. Every other return code becomes false and
            // the reason is lost.
            return cfgmgr32.CM_Locate_DevNode( out result, deviceInstanceId, flags ) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        ///     <para>
        ///         Attempts to retrieve a device instance handle that corresponds to
        ///         the local root node in the machine's device tree.
        ///     </para>
        /// </summary>
        /// <param name="flags">
        ///     <para>
        ///         A <see cref="CM_LOCATE_DEVNODE"/> value that specifies whether to look
        ///         for the device node of an actual device or of a device that's in a
        ///         not-present, or phantom, state.
        ///     </para>
        /// </param>
        /// <param name="result">
        ///     <para>
        ///         When this method returns, contains the root-level device instance,
        ///         if the operation was successful; otherwise, contains the
        ///         zero device instance handle.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         True if the root-level device instance was successfully located;
        ///         otherwise, false.
        ///     </para>
        /// </returns>
        internal static bool TryGetRoot( CM_LOCATE_DEVNODE flags, out DEVINST result )
        {
            // A null instance ID asks the configuration manager for the root node instead of a
            // specific device.
            return TryLocate( null, flags, out result );
        }

        /// <summary>
        ///     <para>
        ///         Enumerates the device instances below the root node of the local
        ///         device tree that match the requested flags.
        ///     </para>
        /// </summary>
        /// <param name="flags">
        ///     <para>
        ///         A <see cref="CM_LOCATE_DEVNODE"/> value that specifies whether to look
        ///         for the device node of an actual device or of a device that's in a
        ///         not-present, or phantom, state.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         An enumerable collection of the matching device instances.
        ///     </para>
        /// </returns>
        internal static IEnumerable<DEVINST> Enumerate( CM_LOCATE_DEVNODE flags )
        {
            // This is an iterator, so the root is located only when enumeration starts, and again
            // on every new enumeration.
            DEVINST root;

            // If the root cannot be located the sequence is empty; no error is raised.
            if ( TryGetRoot( flags, out root ) )
            {
                // With PHANTOM every child is kept. With any other flag, a child is kept only if
                // its own locate state equals the flag.
                foreach ( var child in root.Enumerate().Where( x => flags == CM_LOCATE_DEVNODE.PHANTOM || flags == x.GetCmLocateDevNode() ) )
                {
                    yield return child;
                }
            }
        }

        #endregion
    }
}
