/*
 * Declares P/Invoke entry points for the Configuration Manager device-tree calls, all bound to
 * setupapi.dll, plus a helper that turns their CONFIGRET results into exceptions. Callers get a
 * starting node from CM_Locate_DevNode and walk the tree with CM_Get_Child, CM_Get_Sibling and
 * CM_Get_Parent. They then read IDs, status and properties for each node. Variable-length results
 * follow a size-then-fill order: a _Size call, or a probe with no buffer, reports the length; the
 * caller allocates and calls again. Handle throws for every code but SUCCESS, so any code a loop
 * treats as a normal end, such as BUFFER_SMALL or NO_SUCH_VALUE, must be checked before calling
 * it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>
    /// Imports that set no CharSet use the DllImport default of ANSI, so their string and
    /// StringBuilder arguments cross as single-byte text; only CM_Get_Class_Property and
    /// CM_Get_DevNode_Property set Unicode.
    /// </summary>
    internal static class cfgmgr32
    {
        public const int MAX_CLASS_NAME_LEN = 32;
        public const int MAX_DEVICE_ID_LEN = 200;
        public const int POWER_SYSTEM_MAXIMUM = 7;

        /// <summary>
        /// Every entry point below is imported from setupapi.dll rather than cfgmgr32.dll, so the
        /// module named here must export each function by exactly these names, or with the W
        /// suffix for the two property calls marked Unicode, which have no other form.
        /// </summary>
        private const string SETUPAPI_DLL = "setupapi.dll";

        /// <summary>
        /// Every import reports failure through its CONFIGRET return; SetLastError only makes the
        /// marshaller also keep the thread's last error for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Disable_DevNode(DEVINST devInst, CM_DISABLE flags);

        /// <summary>
        /// flags defaults to zero, so callers may pass only the node.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Enable_DevNode(DEVINST devInst, uint flags = 0);

        /// <summary>
        /// Called with an index rising from zero; once the index passes the last class the call
        /// returns NO_SUCH_VALUE, which a loop must take as its end rather than pass to Handle.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Enumerate_Classes(uint cassIndex, out Guid classGuid, CM_ENUMERATE_CLASSES flags);

        /// <summary>
        /// length is in and out: the capacity of buffer on entry and the characters written on
        /// return; enumIndex rises from zero and ends the same way as CM_Enumerate_Classes.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Enumerate_Enumerators(uint enumIndex,
            StringBuilder buffer, ref int length, uint flags = 0);

        /// <summary>
        /// Visiting children takes the first child here, then follows CM_Get_Sibling until it stops
        /// returning SUCCESS; a node with no children returns NO_SUCH_DEVNODE at once.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Child(out DEVINST childDevInst, DEVINST devInst, uint flags = 0);

        /// <summary>
        /// The class GUID and key go by reference as pointers; propertyType and propertyBufferSize
        /// come back filled in, the size counted in bytes.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern CONFIGRET CM_Get_Class_Property(ref Guid classGuid,
            ref DEVPROPKEY propertyKey, ref DEVPROP_TYPE propertyType, byte[] propertyBuffer,
            ref int propertyBufferSize, CM_CLASS_PROPERTY flags);

        /// <summary>
        /// The key array takes as many keys as propertyKeyCount says; pass null with a count of
        /// zero to get the count needed.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Class_Property_Keys(ref Guid classGuid, [Out] DEVPROPKEY[] propertyKeyArray,
            ref int propertyKeyCount, CM_CLASS_PROPERTY flags);

        /// <summary>
        /// Unlike the devnode registry call, regDataType is out and a machine handle is passed
        /// explicitly; a zero hMachine means the local machine.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Class_Registry_Property(ref Guid classGuid, CM_CRP property,
            out Microsoft.Win32.RegistryValueKind regDataType,
            nint buffer, ref int length, uint flags, nint hMachine);

        /// <summary>
        /// The root node has depth zero, and each level below it adds one.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Depth(out uint depth, DEVINST devInst, uint flags = 0);

        /// <summary>
        /// bufferLen is the StringBuilder's capacity in characters; size it from
        /// CM_Get_Device_ID_Size plus one, because that length leaves out the terminating null.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_ID(DEVINST devInst,
            StringBuilder buffer, int bufferLen, uint flags = 0);

        /// <summary>
        /// buffer receives the IDs as null-terminated strings followed by one extra null; size it
        /// with CM_Get_Device_ID_List_Size using the same filter and flags, since they decide which
        /// IDs are counted.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_ID_List(string? filter, byte[] buffer,
            int bufferLen, CM_GETIDLIST_FILTER flags);

        /// <summary>
        /// Devices can arrive between this call and the list call, so the list call can still
        /// return BUFFER_SMALL, which Handle turns into an exception.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_ID_List_Size(out int length, string? filter,
            CM_GETIDLIST_FILTER flags);

        /// <summary>
        /// Gives the ID length for one node, so the buffer for CM_Get_Device_ID can be sized first.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_ID_Size(out int length, DEVINST devInst, uint flags = 0);

        /// <summary>
        /// LPStruct passes the Guid as a pointer to its 16 bytes; a null deviceInstanceId lists
        /// interfaces of every device in the class.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_Interface_List([MarshalAs(UnmanagedType.LPStruct)] Guid interfaceClassGuid,
            string? deviceInstanceId,
            byte[] buffer, int bufferLen,
            CM_GET_DEVICE_INTERFACE_LIST flags);

        /// <summary>
        /// The reported length is valid only for the same GUID, instance ID and flags passed to the
        /// list call that uses it.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Device_Interface_List_Size(out int length, [MarshalAs(UnmanagedType.LPStruct)] Guid interfaceClassGuid,
            string? deviceInstanceId,
            CM_GET_DEVICE_INTERFACE_LIST flags);

        /// <summary>
        /// The buffer is passed as a managed array, so the call writes the bytes straight into it;
        /// the size argument is in bytes.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern CONFIGRET CM_Get_DevNode_Property(DEVINST devInst, ref DEVPROPKEY propertyKey,
            ref DEVPROP_TYPE propertyType, byte[] propertyBuffer, ref int propertyBufferSize, uint flags = 0);

        /// <summary>
        /// Passing a zero pointer with length zero makes the call return the needed size in length
        /// together with BUFFER_SMALL, so check for that code before calling Handle.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_DevNode_Registry_Property(DEVINST devInst, CM_DRP property,
            ref Microsoft.Win32.RegistryValueKind regDataType, nint buffer, ref int length, uint flags = 0);

        /// <summary>
        /// Overload bound to the same export; the array is pinned and filled in place, and length
        /// holds its size in bytes on entry and the bytes written on return.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_DevNode_Registry_Property(DEVINST devInst, CM_DRP property,
            ref Microsoft.Win32.RegistryValueKind regDataType, byte[] buffer, ref int length, uint flags = 0);

        /// <summary>
        /// status receives DN flags and problemNumber a CM_PROB code; the code matters only when
        /// the status flags mark a problem.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_DevNode_Status(out DN status, out CM_PROB problemNumber,
            DEVINST devInst, uint flags = 0);

        /// <summary>
        /// The root node has no parent, so walking upward ends when this call stops returning
        /// SUCCESS.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Parent(out DEVINST parentDevInst, DEVINST devInst, uint flags = 0);

        /// <summary>
        /// Returns NO_SUCH_DEVNODE after the last child of the shared parent, which ends a child
        /// walk begun with CM_Get_Child.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Get_Sibling(out DEVINST siblingDevInst, DEVINST devInst, uint flags = 0);

        /// <summary>
        /// Bool marshaling reads a native four-byte BOOL, and any nonzero value becomes true.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Is_Dock_Station_Present([MarshalAs(UnmanagedType.Bool)] out bool present);

        /// <summary>
        /// A null deviceInstanceId locates the root of the device tree; flags decide whether only
        /// present nodes can be found or phantom ones too.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Locate_DevNode(out DEVINST devInst, string? deviceInstanceId,
            CM_LOCATE_DEVNODE flags);

        /// <summary>
        /// vetoName is the output buffer the veto name is written into; nameLength is its capacity
        /// in characters that the call may write.
        /// </summary>
        [DllImport(SETUPAPI_DLL, SetLastError = true)]
        public static extern CONFIGRET CM_Request_Device_Eject(DEVINST devInst,
            out PNP_VETO_TYPE vetoType, StringBuilder vetoName, int nameLength, uint flags = 0);

        /// <summary>
        /// Returns normally only for SUCCESS; every other listed code becomes an exception with a
        /// short message, and the caller's state is left as the failed call left it.
        /// </summary>
        internal static void Handle(CONFIGRET result)
        {
            switch (result)
            {
                case CONFIGRET.SUCCESS:
                    break;
                case CONFIGRET.DEFAULT:
                    throw new IO.IOException("Default");
                case CONFIGRET.OUT_OF_MEMORY:
                    throw new IO.IOException("Out of memory");
                case CONFIGRET.INVALID_POINTER:
                    throw new IO.IOException("Invalid pointer");
                case CONFIGRET.INVALID_FLAG:
                    throw new IO.IOException("Invalid flag");
                case CONFIGRET.INVALID_DEVNODE:
                    throw new IO.IOException("Invalid device node");
                case CONFIGRET.INVALID_RES_DES:
                    throw new IO.IOException("Invalid resource descriptor");
                case CONFIGRET.INVALID_LOG_CONF:
                    throw new IO.IOException("Invalid log configuration");
                case CONFIGRET.INVALID_ARBITRATOR:
                    throw new IO.IOException("Invalid arbitrator");
                case CONFIGRET.INVALID_NODELIST:
                    throw new IO.IOException("Invalid node list");
                case CONFIGRET.DEVNODE_HAS_REQS:
                    throw new IO.IOException("Device node has requests");
                case CONFIGRET.INVALID_RESOURCEID:
                    throw new IO.IOException("Invalid resource id");
                case CONFIGRET.DLVXD_NOT_FOUND:
                    throw new IO.IOException("DLVXD not found");
                case CONFIGRET.NO_SUCH_DEVNODE:
                    throw new IO.IOException("No such device node");
                case CONFIGRET.NO_MORE_LOG_CONF:
                    throw new IO.IOException("No more log configurations");
                case CONFIGRET.NO_MORE_RES_DES:
                    throw new IO.IOException("No more resource descriptors");
                case CONFIGRET.ALREADY_SUCH_DEVNODE:
                    throw new IO.IOException("Already such device node");
                case CONFIGRET.INVALID_RANGE_LIST:
                    throw new IO.IOException("Invalid range list");
                case CONFIGRET.INVALID_RANGE:
                    throw new IO.IOException("Invalid range");
                case CONFIGRET.FAILURE:
                    throw new IO.IOException("General failure");
                case CONFIGRET.NO_SUCH_LOGICAL_DEV:
                    throw new IO.IOException("No such logical device");
                case CONFIGRET.CREATE_BLOCKED:
                    throw new IO.IOException("Create was blocked");
                case CONFIGRET.NOT_SYSTEM_VM:
                    throw new IO.IOException("Not system VM");
                case CONFIGRET.REMOVE_VETOED:
                    throw new IO.IOException("Remove vetoed");
                case CONFIGRET.APM_VETOED:
                    throw new IO.IOException("Apm vetoed");
                case CONFIGRET.INVALID_LOAD_TYPE:
                    throw new IO.IOException("Invalid load type");
                // Handle cannot retry, so a size-then-fill sequence must catch this code itself
                // and resize, or it ends here.
                case CONFIGRET.BUFFER_SMALL:
                    throw new IO.IOException("Buffer too small");
                case CONFIGRET.NO_ARBITRATOR:
                    throw new IO.IOException("No arbitrator");
                case CONFIGRET.NO_REGISTRY_HANDLE:
                    throw new IO.IOException("No registry handle");
                case CONFIGRET.REGISTRY_ERROR:
                    throw new IO.IOException("Registry error");
                case CONFIGRET.INVALID_DEVICE_ID:
                    throw new IO.IOException("Invalid device id");
                case CONFIGRET.INVALID_DATA:
                    throw new IO.IOException("Invalid data");
                case CONFIGRET.INVALID_API:
                    throw new IO.IOException("Invalid api");
                case CONFIGRET.DEVLOADER_NOT_READY:
                    throw new IO.IOException("Device loader not ready");
                case CONFIGRET.NEED_RESTART:
                    throw new IO.IOException("Restart needed");
                case CONFIGRET.NO_MORE_HW_PROFILES:
                    throw new IO.IOException("No more hardware profiles");
                case CONFIGRET.DEVICE_NOT_THERE:
                    throw new IO.IOException("Device not found");
                case CONFIGRET.NO_SUCH_VALUE:
                    throw new IO.IOException("No such value");
                case CONFIGRET.WRONG_TYPE:
                    throw new IO.IOException("Invalid type");
                case CONFIGRET.INVALID_PRIORITY:
                    throw new IO.IOException("Invalid priority");
                case CONFIGRET.NOT_DISABLEABLE:
                    throw new IO.IOException("Cannot disable");
                case CONFIGRET.FREE_RESOURCES:
                    throw new IO.IOException("Free resources");
                case CONFIGRET.QUERY_VETOED:
                    throw new IO.IOException("Query vetoed");
                case CONFIGRET.CANT_SHARE_IRQ:
                    throw new IO.IOException("Can't schar IRQ");
                case CONFIGRET.NO_DEPENDENT:
                    throw new IO.IOException("No dependent");
                case CONFIGRET.SAME_RESOURCES:
                    throw new IO.IOException("Same resources");
                case CONFIGRET.NO_SUCH_REGISTRY_KEY:
                    throw new IO.IOException("Registry key not found");
                case CONFIGRET.INVALID_MACHINENAME:
                    throw new IO.IOException("Invalid machine name");
                case CONFIGRET.REMOTE_COMM_FAILURE:
                    throw new IO.IOException("Remote COMM failure");
                case CONFIGRET.MACHINE_UNAVAILABLE:
                    throw new IO.IOException("Machine unavailable");
                case CONFIGRET.NO_CM_SERVICES:
                    throw new IO.IOException("No configuration management services");
                case CONFIGRET.ACCESS_DENIED:
                    throw new IO.IOException("Access denied");
                // The only listed code mapped to something other than IOException, so callers that
                // catch only IOException will not catch it.
                case CONFIGRET.CALL_NOT_IMPLEMENTED:
                    throw new NotImplementedException();
                case CONFIGRET.INVALID_PROPERTY:
                    throw new IO.IOException("Invalid property");
                case CONFIGRET.DEVICE_INTERFACE_ACTIVE:
                    throw new IO.IOException("Device interface active");
                case CONFIGRET.NO_SUCH_DEVICE_INTERFACE:
                    throw new IO.IOException("Unable to locate device interface");
                case CONFIGRET.INVALID_REFERENCE_STRING:
                    throw new IO.IOException("Invalid reference string");
                case CONFIGRET.INVALID_CONFLICT_LIST:
                    throw new IO.IOException("Invalid conflict list");
                case CONFIGRET.INVALID_INDEX:
                    throw new IO.IOException("Invalid index");
                case CONFIGRET.INVALID_STRUCTURE_SIZE:
                    throw new IO.IOException("Invalid structure size");
                // Reached by any value the cases do not list, including numbers the enum does not
                // name.
                default:
                    throw new ArgumentOutOfRangeException(nameof(result));
            }
        }
    }
}
