/*
 * Wraps the Windows Configuration Manager (cfgmgr32) calls to walk the device-node tree, read node
 * registry values and typed properties, list device instance IDs and interface symbolic links,
 * query status, and enable or disable nodes. Most methods follow a Try pattern whose boolean is
 * true only when the native call returned CONFIGRET.SUCCESS. Variable-length data is read in two
 * steps: a size query, then a second call into a buffer of that size. Tree walks are built from
 * TryGetChild, TryGetSibling and TryGetParent. EnsureResult and GetException turn native codes
 * into exceptions, and the class keeps no state between calls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Text;
using Microsoft.Win32;

using CONFIGRET = System.Native.DeviceManagement.Headers.CONFIGRET;
using cfgmgr32 = System.Native.DeviceManagement.Headers.cfgmgr32;
using CM_DRP = System.Native.DeviceManagement.Headers.CM_DRP;
using SPDRP = System.Native.DeviceManagement.Headers.SPDRP;

using DEVINST=System.UInt32;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Stateless static helpers; every method takes the node handle or ID it needs, and no call
    /// depends on an earlier one.
    /// </summary>
    internal static class ConfigurationManager
    {
        /// <summary>
        /// Reads a node's registry-backed property and converts the raw bytes with
        /// Win32.RegConvertValue. It returns false, with result null and valueType Unknown, when
        /// the size query reports zero bytes. It throws Win32Exception if the second call fails
        /// after a non-zero size was reported.
        /// </summary>
        internal static bool TryGetDevNodeRegistryProperty(DEVINST devInst, DRP property, out RegistryValueKind valueType, out object result)
        {
            bool success = false;
            result = null;
            valueType = RegistryValueKind.Unknown;
            // DRP is shifted up by one to get the CM_DRP code, so a DRP value of 4 is sent as
            // CM_DRP 5.
            CM_DRP drp = (CM_DRP)((uint)property + 1);
            int bufferSize = 0;
            // Size query only: the null buffer makes the call report the needed length in
            // bufferSize. Its return code is ignored, and only the updated length decides what
            // happens next.
            cfgmgr32.CM_Get_DevNode_Registry_Property(devInst, drp, ref valueType, IntPtr.Zero, ref bufferSize, 0);
            if (bufferSize > 0)
            {
                // Allocated to exactly the reported size; the second call also refreshes
                // valueType, which RegConvertValue uses to choose the conversion.
                System.Byte[] buffer = new Byte[bufferSize];
                if (cfgmgr32.CM_Get_DevNode_Registry_Property(devInst, drp, ref valueType, buffer, ref bufferSize, 0) != CONFIGRET.SUCCESS)
                {
                    throw new Win32Exception();
                }
                result = Win32.RegConvertValue(valueType, buffer, true);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Two-call fetch of a typed device property into a raw byte array. The buffer starts as an
        /// empty array rather than null, so the method returns true with zero bytes and type EMPTY
        /// when the size query reports nothing. It returns false, with buffer null, only when the
        /// second call fails.
        /// </summary>
        private static bool TryGetDevNodeProperty(uint devInst, ref DEVPROPKEY propkey, out DEVPROP_TYPE propertyType, out byte[] buffer)
        {
            propertyType = DEVPROP_TYPE.EMPTY;
            buffer = new Byte[0];
            int bufferSize = 0;
            // Probe call with an empty buffer and size 0, made only to learn bufferSize; its
            // result code is not checked.
            cfgmgr32.CM_Get_DevNode_Property(devInst, ref propkey, ref propertyType, buffer, ref bufferSize, 0);
            if (bufferSize > 0)
            {
                buffer = new Byte[bufferSize];
                if (cfgmgr32.CM_Get_DevNode_Property(devInst, ref propkey, ref propertyType, buffer, ref bufferSize, 0) != CONFIGRET.SUCCESS)
                {
                    // Null here is the failure signal that the return statement below tests.
                    buffer = null;
                }
            }
            return buffer != null;
        }

        /// <summary>
        /// Maps the DEVPKEY to a DEVPROPKEY through DeviceManager and decodes the bytes with
        /// DeviceManager.CastDEVPROP_TYPE. Because the private overload succeeds on an empty
        /// property, the cast can receive type EMPTY and a length of 0.
        /// </summary>
        internal static bool TryGetDevNodeProperty(DEVINST devInst, DEVPKEY key, out object value)
        {
            DEVPROPKEY propkey;
            DEVPROP_TYPE propertyType;
            byte[] buffer;

            propkey = DeviceManager.GetDEVPROPKEY(key);
            if(TryGetDevNodeProperty(devInst, ref propkey, out propertyType, out buffer))
            {
                value = DeviceManager.CastDEVPROP_TYPE(propertyType, buffer, buffer.Length);
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Builds an InvalidOperationException whose message describes a device problem code. It
        /// only returns the exception and does not throw it. Any code not listed below gives null,
        /// so callers must check for null before throwing.
        /// </summary>
        internal static Exception GetException(CM_PROB problem)
        {
            switch (problem)
            {
                case CM_PROB.NOT_CONFIGURED:
                    return new InvalidOperationException("Device not configured");
                case CM_PROB.DEVLOADER_FAILED:
                    return new InvalidOperationException("Device loader failed");
                case CM_PROB.OUT_OF_MEMORY:
                    return new InvalidOperationException("Out of memory");
                case CM_PROB.ENTRY_IS_WRONG_TYPE:
                    return new InvalidOperationException("Entry is the wrong type");
                case CM_PROB.LACKED_ARBITRATOR:
                    return new InvalidOperationException("Device lacked arbitrator");
                case CM_PROB.BOOT_CONFIG_CONFLICT:
                    return new InvalidOperationException("Boot configuration conflict");
                case CM_PROB.FAILED_FILTER:
                    return new InvalidOperationException("Filter failed");
                case CM_PROB.DEVLOADER_NOT_FOUND:
                    return new InvalidOperationException("Device loader not found");
                case CM_PROB.INVALID_DATA:
                    return new InvalidOperationException("Invalid data");
                case CM_PROB.FAILED_START:
                    return new InvalidOperationException("Device failed to start");
                case CM_PROB.LIAR:
                    return new InvalidOperationException("Device reporting incorrect data");
                case CM_PROB.NORMAL_CONFLICT:
                    return new InvalidOperationException("Configuration conflict");
                case CM_PROB.NOT_VERIFIED:
                    return new InvalidOperationException("Device not verified");
                case CM_PROB.NEED_RESTART:
                    return new InvalidOperationException("Restart required");
                case CM_PROB.REENUMERATION:
                    return new InvalidOperationException("Failed to re-enumerate");
                case CM_PROB.PARTIAL_LOG_CONF:
                    return new InvalidOperationException("Partial log configuration");
                case CM_PROB.UNKNOWN_RESOURCE:
                    return new InvalidOperationException("Unknown resource type");
                case CM_PROB.REINSTALL:
                    return new InvalidOperationException("Reinstall failed");
                case CM_PROB.REGISTRY:
                    return new InvalidOperationException("Registry error");
                case CM_PROB.VXDLDR:
                    return new InvalidOperationException("WINDOWS 95 ONLY");
                case CM_PROB.WILL_BE_REMOVED:
                    return new InvalidOperationException("Device instance will be removed");
                case CM_PROB.DISABLED:
                    return new InvalidOperationException("Device instance is disabled");
                case CM_PROB.DEVLOADER_NOT_READY:
                    return new InvalidOperationException("Device loader not ready");
                case CM_PROB.DEVICE_NOT_THERE:
                    return new InvalidOperationException("Device does not exist");
                case CM_PROB.MOVED:
                    return new InvalidOperationException("Device has moved");
                case CM_PROB.TOO_EARLY:
                    return new InvalidOperationException("Device not initialized");
                case CM_PROB.NO_VALID_LOG_CONF:
                    return new InvalidOperationException("No valid log configuration");
                case CM_PROB.FAILED_INSTALL:
                    return new InvalidOperationException("Install failed");
                case CM_PROB.HARDWARE_DISABLED:
                    return new InvalidOperationException("Device disabled");
                case CM_PROB.CANT_SHARE_IRQ:
                    return new InvalidOperationException("Can not share IRQ");
                case CM_PROB.FAILED_ADD:
                    return new InvalidOperationException("Driver add failed");
                case CM_PROB.DISABLED_SERVICE:
                    return new InvalidOperationException("Service disabled");
                case CM_PROB.TRANSLATION_FAILED:
                    return new InvalidOperationException("Resource translation failed");
                case CM_PROB.NO_SOFTCONFIG:
                    return new InvalidOperationException("No soft configuration");
                case CM_PROB.BIOS_TABLE:
                    return new InvalidOperationException("Device missing in BIOS table");
                case CM_PROB.IRQ_TRANSLATION_FAILED:
                    return new InvalidOperationException("IRQ translation failed");
                case CM_PROB.FAILED_DRIVER_ENTRY:
                    return new InvalidOperationException("Driver entry failed.");
                case CM_PROB.DRIVER_FAILED_PRIOR_UNLOAD:
                    return new InvalidOperationException("Driver should have unloaded.");
                case CM_PROB.DRIVER_FAILED_LOAD:
                    return new InvalidOperationException("Driver load unsuccessful.");
                case CM_PROB.DRIVER_SERVICE_KEY_INVALID:
                    return new InvalidOperationException("Error accessing driver's service key");
                case CM_PROB.LEGACY_SERVICE_NO_DEVICES:
                    return new InvalidOperationException("Loaded legacy service created no devices");
                case CM_PROB.DUPLICATE_DEVICE:
                    return new InvalidOperationException("Two devices were discovered with the same name");
                case CM_PROB.FAILED_POST_START:
                    return new InvalidOperationException("Drivers set the device state to failed");
                case CM_PROB.HALTED:
                    return new InvalidOperationException("Device start failed via usermode");
                case CM_PROB.PHANTOM:
                    return new InvalidOperationException("Device instance currently exists only in the registry");
                case CM_PROB.SYSTEM_SHUTDOWN:
                    return new InvalidOperationException("System is shutting down");
                case CM_PROB.HELD_FOR_EJECT:
                    return new InvalidOperationException("Device is offline and awaiting removal");
                case CM_PROB.DRIVER_BLOCKED:
                    return new InvalidOperationException("One or more drivers is blocked from loading");
                case CM_PROB.REGISTRY_TOO_LARGE:
                    return new InvalidOperationException("Registry too large");
                case CM_PROB.SETPROPERTIES_FAILED:
                    return new InvalidOperationException("Failed to apply one or more registry properties");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reports whether a dock station is present. On failure it returns false and leaves result
        /// false, so a false result alone does not separate "no dock" from "query failed".
        /// </summary>
        public static bool TryGetIsDockStationPresent(out bool result)
        {
            bool success = false;
            result = false;
            bool x;
            // The native value goes into a local first and is copied to result only when the call
            // succeeded.
            if (cfgmgr32.CM_Is_Dock_Station_Present(out x) == CONFIGRET.SUCCESS)
            {
                result = x;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Gets the first child of a node; the remaining children are reached through TryGetSibling
        /// from this one.
        /// </summary>
        public static bool TryGetChild(DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Child(out result, devInst, 0) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Collects all direct children in native order: the first child, then each sibling until
        /// the sibling call fails. The list is assigned to result before the search starts, so
        /// result is never null. A node with no children gives an empty sequence and false.
        /// </summary>
        public static bool TryGetChildren(DEVINST devInst, out IEnumerable<DEVINST> result)
        {
            var list = new List<uint>();
            result = list;
            DEVINST child;
            if (TryGetChild(devInst, out child))
            {
                list.Add(child);
                // The loop reuses child as both input and output, so each call moves one step
                // along the sibling chain.
                while (TryGetSibling(child, out child))
                {
                    list.Add(child);
                }
            }
            return list.Count > 0;
        }

        /// <summary>
        /// Depth of the node in the device tree, returned through the DEVINST (uint) alias even
        /// though it is a count, not a handle.
        /// </summary>
        public static bool TryGetDepth(DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Depth(out result, devInst, 0) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Non-throwing status query; GetDevNodeStatus below performs the same call but throws on
        /// failure.
        /// </summary>
        public static bool TryGetStatus(DEVINST devInst, out DN status, out CM_PROB problemNumber)
        {
            return cfgmgr32.CM_Get_DevNode_Status(out status, out problemNumber, devInst, 0) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Reads the device instance ID in two steps: it asks for the ID length, then fills a
        /// StringBuilder. Result stays null unless both calls succeed.
        /// </summary>
        public static bool TryGetDeviceId(DEVINST devInst, out string result)
        {
            bool success = false;
            result = null;
            int bufferLen;
            if (cfgmgr32.CM_Get_Device_ID_Size(out bufferLen, devInst, 0) == CONFIGRET.SUCCESS)
            {
                // The reported size does not count the terminating null character, so one extra
                // character of capacity is reserved. For a 20-character ID, the capacity is 21.
                var buffer = new StringBuilder(bufferLen + 1);
                if (cfgmgr32.CM_Get_Device_ID(devInst, buffer, buffer.Capacity, 0) == CONFIGRET.SUCCESS)
                {
                    result = buffer.ToString();
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Gets the device instance IDs that match filter and flags. The native call returns them
        /// as one block of null-terminated strings, with an extra null at the end.
        /// </summary>
        public static bool TryGetDeviceInstanceIdList(string filter, CM_GETIDLIST_FILTER flags, out string[] result)
        {
            const char NullChar = '\0';
            bool success = false;
            result = null;
            int bufferLen;
            if (cfgmgr32.CM_Get_Device_ID_List_Size(out bufferLen, filter, flags) == CONFIGRET.SUCCESS)
            {
                var buffer = new byte[bufferLen];
                if (cfgmgr32.CM_Get_Device_ID_List(filter, buffer, bufferLen, flags) == CONFIGRET.SUCCESS)
                {
                    // ASCII decoding maps each byte to one character, so the nulls between IDs
                    // survive as '\0' characters.
                    var strBuffer = Encoding.ASCII.GetString(buffer);
                    // Trailing nulls are trimmed before splitting, so the end of the list adds no
                    // empty entries. For example, "A\0B\0\0" becomes "A\0B" and then ["A", "B"]. A
                    // block of only nulls trims to "" and splits into a single empty string.
                    result = strBuffer.TrimEnd(NullChar).Split(NullChar);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Passes a null filter, so only flags shape the query.
        /// </summary>
        public static bool TryGetDeviceInstanceIdList(CM_GETIDLIST_FILTER flags, out string[] result)
        {
            return TryGetDeviceInstanceIdList(null, flags, out result);
        }

        /// <summary>
        /// Lists the symbolic link names of interfaces in the given class, optionally limited to
        /// one device instance ID, using the same size-then-fill pattern. Results are parsed from
        /// the same null-separated block format as TryGetDeviceInstanceIdList.
        /// </summary>
        private static bool TryGetSymbolicLinkNames(Guid interfaceClassGuid, string deviceInstanceId, CM_GET_DEVICE_INTERFACE_LIST state, out string[] symbolicLinkNames)
        {
            bool success = false;
            symbolicLinkNames = null;
            int bufferLen;
            CONFIGRET result = cfgmgr32.CM_Get_Device_Interface_List_Size(out bufferLen, interfaceClassGuid, deviceInstanceId, state);
            if (result == CONFIGRET.SUCCESS)
            {
                var buffer = new byte[bufferLen];
                result = cfgmgr32.CM_Get_Device_Interface_List(interfaceClassGuid, deviceInstanceId, buffer, bufferLen, state);
                if (result == CONFIGRET.SUCCESS)
                {
                    const char NullChar = '\0';
                    var strBuffer = Encoding.ASCII.GetString(buffer);
                    symbolicLinkNames = strBuffer.TrimEnd(NullChar).Split(NullChar);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Resolves the node's instance ID first and uses it to limit the interface query. The
        /// &amp;&amp; short-circuits, so result stays null when the ID lookup fails.
        /// </summary>
        public static bool TryGetSymbolicLinkNames(DEVINST devInst, Guid interfaceClassGuid, CM_GET_DEVICE_INTERFACE_LIST state, out string[] result)
        {
            result = null;
            string deviceInstanceId;
            return
                TryGetDeviceId(devInst, out deviceInstanceId) &&
                TryGetSymbolicLinkNames(interfaceClassGuid, deviceInstanceId, state, out result);
        }

        /// <summary>
        /// Finds the node's 1-based position among its parent's children by counting steps from the
        /// first child along the sibling chain. For example, if the node is the parent's third
        /// child, result is 3. If the node is never matched, the method returns false and result
        /// holds the number of nodes counted.
        /// </summary>
        public static bool TryGetConnectionIndex(DEVINST devInst, out DEVINST result)
        {
            result = 0;
            bool success = false;
            DEVINST parent;
            if (TryGetParent(devInst, out parent))
            {
                DEVINST child;
                if (TryGetChild(parent, out child))
                {
                    // The count is raised before the comparison, which makes the first child
                    // position 1 rather than 0.
                    result++;
                    if (child.Equals(devInst))
                    {
                        success = true;
                    }
                }
                // The !success check stops the walk as soon as the node is found, so result is not
                // raised past the match.
                while (!success && TryGetSibling(child, out child))
                {
                    result++;
                    if (child.Equals(devInst))
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Gets the node's parent; TryGetConnectionIndex relies on this to reach the node's sibling
        /// chain.
        /// </summary>
        public static bool TryGetParent(DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Parent(out result, devInst, 0) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Looks up the node handle for an instance ID; with a null ID the Configuration Manager
        /// returns the root of the device tree.
        /// </summary>
        internal static bool TryLocateDevNode(string deviceInstanceId, CM_LOCATE_DEVNODE flags, out DEVINST result)
        {
            return cfgmgr32.CM_Locate_DevNode(out result, deviceInstanceId, flags) == CONFIGRET.SUCCESS;
        }

        public static bool TryGetSibling(DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Sibling(out result, devInst, 0) == CONFIGRET.SUCCESS;
        }

        public static bool TryEnableDevice(DEVINST devInst)
        {
            return cfgmgr32.CM_Enable_DevNode(devInst, 0) == CONFIGRET.SUCCESS;
        }

        public static bool TryDisableDevice(DEVINST devInst, CM_DISABLE flags)
        {
            return cfgmgr32.CM_Disable_DevNode(devInst, flags) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Throwing form of TryGetStatus: a non-success code is turned into an exception by
        /// EnsureResult before the status pair is wrapped in a DeviceNodeStatus.
        /// </summary>
        public static DeviceNodeStatus GetDevNodeStatus(DEVINST devInst)
        {
            DN status;
            CM_PROB problemNumber;
            EnsureResult(cfgmgr32.CM_Get_DevNode_Status(out status, out problemNumber, devInst, 0));
            return new DeviceNodeStatus(status, problemNumber);
        }

        public static bool TryGetDevInst(string deviceInstanceId, CM_LOCATE_DEVNODE flags, out uint result)
        {
            return TryLocateDevNode(deviceInstanceId, flags, out result);
        }

        /// <summary>
        /// Null ID selects the tree root; EnumerateDevInsts starts every walk here.
        /// </summary>
        public static bool TryGetRootDevInst(CM_LOCATE_DEVNODE flags, out uint result)
        {
            return TryGetDevInst(null, flags, out result);
        }

        /// <summary>
        /// Sorts a node into a CM_LOCATE_DEVNODE value so it can be compared with the caller's
        /// filter. Failing status query gives PHANTOM. No problem flag gives CANCELREMOVE if the
        /// node is marked for removal, otherwise NORMAL. A problem of NOT_CONFIGURED gives PHANTOM,
        /// and any other problem gives NOVALIDATION.
        /// </summary>
        private static CM_LOCATE_DEVNODE GetCmLocateDevNode(uint devInst)
        {
            CM_LOCATE_DEVNODE rc;
            DN status;
            CM_PROB problemNumber;
            if (TryGetStatus(devInst, out status, out problemNumber))
            {
                if ((status & DN.HAS_PROBLEM) == 0)
                {
                    if ((status & DN.WILL_BE_REMOVED) != 0)
                    {
                        rc = CM_LOCATE_DEVNODE.CANCELREMOVE;
                    }
                    else
                    {
                        rc = CM_LOCATE_DEVNODE.NORMAL;
                    }
                }
                else
                {
                    if (problemNumber == CM_PROB.NOT_CONFIGURED)
                    {
                        rc = CM_LOCATE_DEVNODE.PHANTOM;
                    }
                    else
                    {
                        rc = CM_LOCATE_DEVNODE.NOVALIDATION;
                    }
                }
            }
            else
            {
                // A node whose status cannot be read is treated as phantom, the same as a
                // not-configured one.
                rc = CM_LOCATE_DEVNODE.PHANTOM;
            }
            return rc;
        }

        /// <summary>
        /// Lazily yields the nodes of the whole tree that match flags. PHANTOM keeps every node.
        /// Any other value keeps only nodes whose GetCmLocateDevNode result equals flags exactly.
        /// Status is queried node by node during iteration, and nothing is yielded when the root
        /// cannot be located.
        /// </summary>
        public static IEnumerable<DEVINST> EnumerateDevInsts(CM_LOCATE_DEVNODE flags)
        {
            DEVINST rootDevInst;
            if (TryGetRootDevInst(flags, out rootDevInst))
            {
                // The where clause runs per element as the query is enumerated, so each node's
                // status is read at the moment it is reached.
                var devInsts = from cur in EnumerateDevInsts(rootDevInst)
                               where flags == CM_LOCATE_DEVNODE.PHANTOM ||
                                     flags == GetCmLocateDevNode(cur)
                               select cur;
                foreach (var x in devInsts)
                {
                    yield return x;
                }
            }
        }

        /// <summary>
        /// Pre-order depth-first walk: yields the node, then everything under its first child, then
        /// the node's next sibling and all that follows it. Siblings are reached by recursion
        /// rather than a loop, so the nesting of iterators grows with both tree depth and the
        /// number of siblings.
        /// </summary>
        private static IEnumerable<DEVINST> EnumerateDevInsts(DEVINST devInst)
        {
            yield return devInst;

            DEVINST childDevInst;
            if (TryGetChild(devInst, out childDevInst))
            {
                foreach (var x in EnumerateDevInsts(childDevInst))
                {
                    yield return x;
                }
            }
            DEVINST siblingDevInst;
            if (TryGetSibling(devInst, out siblingDevInst))
            {
                foreach (var x in EnumerateDevInsts(siblingDevInst))
                {
                    yield return x;
                }
            }
        }

        /// <summary>
        /// Collects setup class GUIDs by calling with index 0, 1, 2 and so on, stopping at the
        /// first non-success result. The GUIDs gathered up to that point are returned as an array.
        /// </summary>
        public static Guid[] EnumerateSetupClassGuids()
        {
            var list = new List<Guid>();
            Guid setupClassGuid;
            uint index = 0;
            while (cfgmgr32.CM_Enumerate_Classes(index, out setupClassGuid, 0) == CONFIGRET.SUCCESS)
            {
                list.Add(setupClassGuid);
                index++;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Collects enumerator names by index into a fixed 200-character buffer, stopping at the
        /// first non-success result.
        /// </summary>
        public static string[] EnumerateEnumerators()
        {
            var list = new List<string>();
            var buffer = new StringBuilder(200);
            uint index = 0;
            int bufferSize = 200;
            while (cfgmgr32.CM_Enumerate_Enumerators(index, buffer, ref bufferSize, 0) == CONFIGRET.SUCCESS)
            {
                list.Add(buffer.ToString());
                // The size is passed by reference and can be changed by each call, so it is reset
                // to 200 before the next index is read.
                bufferSize = 200;
                index++;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns only for SUCCESS. Each listed failure code throws an IOException with a short
        /// message, CALL_NOT_IMPLEMENTED throws NotImplementedException, and any unlisted code
        /// throws ArgumentOutOfRangeException naming the parameter "result".
        /// </summary>
        private static void EnsureResult(CONFIGRET result)
        {
            switch (result)
            {
                case CONFIGRET.SUCCESS:
                    break;
                case CONFIGRET.DEFAULT:
                    throw new IOException("Default");
                case CONFIGRET.OUT_OF_MEMORY:
                    throw new IOException("Out of memory");
                case CONFIGRET.INVALID_POINTER:
                    throw new IOException("Invalid pointer");
                case CONFIGRET.INVALID_FLAG:
                    throw new IOException("Invalid flag");
                case CONFIGRET.INVALID_DEVNODE:
                    throw new IOException("Invalid device node");
                case CONFIGRET.INVALID_RES_DES:
                    throw new IOException("Invalid resource descriptor");
                case CONFIGRET.INVALID_LOG_CONF:
                    throw new IOException("Invalid log configuration");
                case CONFIGRET.INVALID_ARBITRATOR:
                    throw new IOException("Invalid arbitrator");
                case CONFIGRET.INVALID_NODELIST:
                    throw new IOException("Invalid node list");
                case CONFIGRET.DEVNODE_HAS_REQS:
                    throw new IOException("Device node has requests");
                case CONFIGRET.INVALID_RESOURCEID:
                    throw new IOException("Invalid resource id");
                case CONFIGRET.DLVXD_NOT_FOUND:
                    throw new IOException("DLVXD not found");
                case CONFIGRET.NO_SUCH_DEVNODE:
                    throw new IOException("No such device node");
                case CONFIGRET.NO_MORE_LOG_CONF:
                    throw new IOException("No more log configurations");
                case CONFIGRET.NO_MORE_RES_DES:
                    throw new IOException("No more resource descriptors");
                case CONFIGRET.ALREADY_SUCH_DEVNODE:
                    throw new IOException("Already such device node");
                case CONFIGRET.INVALID_RANGE_LIST:
                    throw new IOException("Invalid range list");
                case CONFIGRET.INVALID_RANGE:
                    throw new IOException("Invalid range");
                case CONFIGRET.FAILURE:
                    throw new IOException("General failure");
                case CONFIGRET.NO_SUCH_LOGICAL_DEV:
                    throw new IOException("No such logical device");
                case CONFIGRET.CREATE_BLOCKED:
                    throw new IOException("Create was blocked");
                case CONFIGRET.NOT_SYSTEM_VM:
                    throw new IOException("Not system VM");
                case CONFIGRET.REMOVE_VETOED:
                    throw new IOException("Remove vetoed");
                case CONFIGRET.APM_VETOED:
                    throw new IOException("Apm vetoed");
                case CONFIGRET.INVALID_LOAD_TYPE:
                    throw new IOException("Invalid load type");
                case CONFIGRET.BUFFER_SMALL:
                    throw new IOException("Buffer too small");
                case CONFIGRET.NO_ARBITRATOR:
                    throw new IOException("No arbitrator");
                case CONFIGRET.NO_REGISTRY_HANDLE:
                    throw new IOException("No registry handle");
                case CONFIGRET.REGISTRY_ERROR:
                    throw new IOException("Registry error");
                case CONFIGRET.INVALID_DEVICE_ID:
                    throw new IOException("Invalid device id");
                case CONFIGRET.INVALID_DATA:
                    throw new IOException("Invalid data");
                case CONFIGRET.INVALID_API:
                    throw new IOException("Invalid api");
                case CONFIGRET.DEVLOADER_NOT_READY:
                    throw new IOException("Device loader not ready");
                case CONFIGRET.NEED_RESTART:
                    throw new IOException("Restart needed");
                case CONFIGRET.NO_MORE_HW_PROFILES:
                    throw new IOException("No more hardware profiles");
                case CONFIGRET.DEVICE_NOT_THERE:
                    throw new IOException("Device not found");
                case CONFIGRET.NO_SUCH_VALUE:
                    throw new IOException("No such value");
                case CONFIGRET.WRONG_TYPE:
                    throw new IOException("Invalid type");
                case CONFIGRET.INVALID_PRIORITY:
                    throw new IOException("Invalid priority");
                case CONFIGRET.NOT_DISABLEABLE:
                    throw new IOException("Cannot disable");
                case CONFIGRET.FREE_RESOURCES:
                    throw new IOException("Free resources");
                case CONFIGRET.QUERY_VETOED:
                    throw new IOException("Query vetoed");
                case CONFIGRET.CANT_SHARE_IRQ:
                    throw new IOException("Can't schar IRQ");
                case CONFIGRET.NO_DEPENDENT:
                    throw new IOException("No dependent");
                case CONFIGRET.SAME_RESOURCES:
                    throw new IOException("Same resources");
                case CONFIGRET.NO_SUCH_REGISTRY_KEY:
                    throw new IOException("Registry key not found");
                case CONFIGRET.INVALID_MACHINENAME:
                    throw new IOException("Invalid machine name");
                case CONFIGRET.REMOTE_COMM_FAILURE:
                    throw new IOException("Remote COMM failure");
                case CONFIGRET.MACHINE_UNAVAILABLE:
                    throw new IOException("Machine unavailable");
                case CONFIGRET.NO_CM_SERVICES:
                    throw new IOException("No configuration management services");
                case CONFIGRET.ACCESS_DENIED:
                    throw new IOException("Access denied");
                case CONFIGRET.CALL_NOT_IMPLEMENTED:
                    throw new NotImplementedException();
                case CONFIGRET.INVALID_PROPERTY:
                    throw new IOException("Invalid priority");
                case CONFIGRET.DEVICE_INTERFACE_ACTIVE:
                    throw new IOException("Device interface active");
                case CONFIGRET.NO_SUCH_DEVICE_INTERFACE:
                    throw new IOException("Unable to locate device interface");
                case CONFIGRET.INVALID_REFERENCE_STRING:
                    throw new IOException("Invalid reference string");
                case CONFIGRET.INVALID_CONFLICT_LIST:
                    throw new IOException("Invalid conflict list");
                case CONFIGRET.INVALID_INDEX:
                    throw new IOException("Invalid index");
                case CONFIGRET.INVALID_STRUCTURE_SIZE:
                    throw new IOException("Invalid structure size");
                default:
                    throw new ArgumentOutOfRangeException("result");
            }
        }
    }
}
