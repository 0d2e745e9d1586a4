/*
 * Declares the Configuration Manager entry points that the device code calls through P/Invoke.
 * Every import loads from setupapi.dll and returns a CONFIGRET status. A device node is named by a
 * uint handle: CM_Locate_DevNode turns an instance ID into that handle, and CM_Get_Parent,
 * CM_Get_Child and CM_Get_Sibling walk the tree from it. Several calls come in pairs, where a size
 * query must run first with the same arguments to size the buffer of the fetch that follows.
 * SetLastError is set on every import, so Marshal.GetLastWin32Error can read the thread's error
 * right after a call.
 */
namespace System.Native.DeviceManagement.Headers
{
    using System.Runtime.InteropServices;

    using Microsoft.Win32;

    /// <summary>
    /// Holds no fields, only constants and extern declarations, so calling through it keeps no
    /// state on the managed side.
    /// </summary>
    internal static class cfgmgr32
    {
        /// <summary>
        /// Upper bound, in characters, for a device instance ID buffer. A StringBuilder sized this
        /// way can be passed to CM_Get_Device_ID with the same number as bufferLen.
        /// </summary>
        public const int MAX_DEVICE_ID_LEN = 200;

        public const int MAX_CLASS_NAME_LEN = 32;

        /// <summary>
        /// Has the same value as wdm.POWER_SYSTEM_MAXIMUM but is declared separately, so changing
        /// one leaves the other as it is.
        /// </summary>
        public const int POWER_SYSTEM_MAXIMUM = 7;

        /// <summary>
        /// Every import below names this library, so the loader resolves all of them from the one
        /// module.
        /// </summary>
        private const string SETUPAPI_DLL = "setupapi.dll";

        /// <summary>
        /// Takes typed CM_DISABLE flags, while CM_Enable_DevNode takes a plain uint for its flags.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Disable_DevNode (
            uint                    devInst,
            CM_DISABLE              flags
        );

        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Enable_DevNode (
            uint                    devInst,
            uint                    flags
        );

        /// <summary>
        /// Called with cassIndex counting up from 0, yielding one class GUID per call, until the
        /// result is no longer a success.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Enumerate_Classes (
            uint                    cassIndex,
            out Guid                classGuid,
            uint                    flags
        );

        /// <summary>
        /// length is in/out: on entry it is the StringBuilder's capacity in characters, and on
        /// return it is the length written or needed. No CharSet is given, so the text marshals as
        /// ANSI.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Enumerate_Enumerators (
            uint                    enumIndex,
            System.Text.StringBuilder buffer,
            ref int                 length,
            uint                    flags
        );
        
        /// <summary>
        /// Gives only the first child of devInst. The other children are reached by passing each
        /// result to CM_Get_Sibling until that call fails.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Child (
            out uint                childDevInst,
            uint                    devInst,
            uint                    flags
        );
        
        /// <summary>
        /// propertyBufferSize is in/out: on entry it is the byte length of propertyBuffer, and on
        /// return it is the byte count the value takes. propertyType says how to read those bytes.
        /// CharSet.Unicode makes string values come back in the byte array as UTF-16.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true, CharSet = CharSet.Unicode) ]
        public static extern CONFIGRET CM_Get_Class_Property (
            ref Guid                classGuid,
            ref DEVPROPKEY          propertyKey,
            ref DEVPROP_TYPE        propertyType,
            byte []                 propertyBuffer,
            ref int                 propertyBufferSize,
            CM_CLASS_PROPERTY       flags
        );

        /// <summary>
        /// The key array takes as many keys as propertyKeyCount says; pass null with a count of
        /// zero to get the count needed.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Class_Property_Keys (
            ref Guid                classGuid,
            [ Out ] DEVPROPKEY []   propertyKeyArray,
            ref int                 propertyKeyCount,
            CM_CLASS_PROPERTY       flags
        );

        /// <summary>
        /// buffer is a raw pointer, so the caller owns that memory and must pass its size in bytes
        /// through length. length comes back holding the size the value takes.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Class_Registry_Property (
            ref Guid                classGuid,
            CM_CRP                  property,
            out RegistryValueKind   regDataType,
            IntPtr                  buffer,
            ref int                 length,
            uint                    flags,
            IntPtr                  hMachine
        );

        /// <summary>
        /// depth comes back as the node's level in the device tree, counted down from the root
        /// node.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Depth (
            out uint                depth,
            uint                    devInst,
            uint                    flags
        );

        /// <summary>
        /// The buffer is passed as a plain byte array, like the class property call.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true, CharSet = CharSet.Unicode) ]
        public static extern CONFIGRET CM_Get_DevNode_Property(
            uint                    devInst,
            ref DEVPROPKEY          propertyKey,
            ref DEVPROP_TYPE        propertyType,
            byte []                 propertyBuffer,
            ref int                 propertyBufferSize,
            uint                    flags
        );

        /// <summary>
        /// This overload and the next differ only in buffer. An IntPtr argument, including
        /// IntPtr.Zero, picks this one. A byte[] or a null literal picks the other, since null does
        /// not convert to IntPtr. regDataType is ref, so the caller must assign it before the call.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_DevNode_Registry_Property (
            uint                    devInst,
            CM_DRP                  property,
            ref RegistryValueKind   regDataType,
            IntPtr                  buffer,
            ref int                 length,
            uint                    flags
        );

        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_DevNode_Registry_Property (
            uint                    devInst,
            CM_DRP                  property,
            ref RegistryValueKind   regDataType,
            byte []                 buffer,
            ref int                 length,
            uint                    flags
        );

        /// <summary>
        /// Both out values come from a single call: status holds the DN bits, and problemNumber is
        /// read together with them when they report a problem.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_DevNode_Status (
            out DN                  status,
            out CM_PROB             problemNumber,
            uint                    devInst,
            uint                    flags
        );

        /// <summary>
        /// bufferLen is the StringBuilder's capacity in characters. CM_Get_Device_ID_Size reports
        /// the ID length without its terminator, so the capacity needs one more character.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_ID (
            uint                    devInst,
            System.Text.StringBuilder buffer,
            int                     bufferLen,
            uint                    flags
        );

        /// <summary>
        /// CM_Get_Device_ID_List_Size must run first with the same filter and flags. With ANSI
        /// marshalling each character is one byte, so that length sizes this byte array directly.
        /// The IDs arrive one after another, each null-terminated, with one extra null at the end.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_ID_List (
            string                  filter,
            byte []                 buffer,
            int                     bufferLen,
            CM_GETIDLIST_FILTER     flags
        );

        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_ID_List_Size (
            out int                 length,
            string                  filter,
            CM_GETIDLIST_FILTER     flags
        );

        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_ID_Size (
            out int                 length,
            uint                    devInst,
            uint                    flags
        );

        /// <summary>
        /// MarshalAs LPStruct passes the GUID by pointer even though it is declared by value. The
        /// matching size call must come first, with the same GUID, instance ID and flags.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_Interface_List (
            [ MarshalAs(UnmanagedType.LPStruct) ]
            Guid                    interfaceClassGuid,
            [ MarshalAs(UnmanagedType.LPWStr) ]
            string                  deviceInstanceId,
            byte []                 buffer,
            int                     bufferLen,
            CM_GET_DEVICE_INTERFACE_LIST flags
        );

        /// <summary>
        /// Fills length for a CM_Get_Device_Interface_List call made with the same GUID, instance
        /// ID and flags.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Device_Interface_List_Size (
            out int                 length,
            [ MarshalAs(UnmanagedType.LPStruct) ]
            Guid                    interfaceClassGuid,
            [ MarshalAs(UnmanagedType.LPWStr) ]
            string                  deviceInstanceId,
            CM_GET_DEVICE_INTERFACE_LIST flags
        );

        /// <summary>
        /// Fails at the root node, which has no parent, so an upward walk stops there.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Parent (
            out uint                parentDevInst,
            uint                    devInst,
            uint                    flags
        );

        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Get_Sibling (
            out uint                siblingDevInst,
            uint                    devInst,
            uint                    flags
        );

        /// <summary>
        /// UnmanagedType.Bool maps present to a four-byte Win32 BOOL, where any nonzero value reads
        /// as true.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Is_Dock_Station_Present (
            [ MarshalAs(UnmanagedType.Bool) ]
            out bool                present
        );
        
        /// <summary>
        /// Turns an instance ID string into the devInst handle that most of the other calls here
        /// take.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Locate_DevNode (
            out uint                devInst,
            string                  deviceInstanceId,
            CM_LOCATE_DEVNODE       flags
        );

        /// <summary>
        /// vetoName is a buffer the marshaller copies back from, so the veto name the call writes
        /// is seen by the caller.
        /// </summary>
        [ DllImport (SETUPAPI_DLL, SetLastError = true) ]
        public static extern CONFIGRET CM_Request_Device_Eject (
            uint                    devInst,
            out PNP_VETO_TYPE       vetoType,
            System.Text.StringBuilder vetoName,
            int                     nameLength,
            uint                    flags
        );        
    }
}
