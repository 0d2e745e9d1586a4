/*
 * Extension methods over DEVINST that wrap the cfgmgr32 device-tree calls (parent, first child,
 * next sibling, status, depth, ID and properties). Tree walks are built from the three navigation
 * calls: TryGetFirstChild starts a child list and TryGetSibling steps along it. Most members
 * report failure through a bool, returning null, 0 or -1 in their out values. GetStatus and
 * SetIsEnabled instead pass the CONFIGRET to cfgmgr32.Handle. TryGetRegistryProperty throws
 * Win32Exception when its second read fails.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    public static class DEVINSTExtends
    {
        #region Extension - IEnumerable

        /// <summary>
        /// Yields a pre-order walk: the node itself, then its first child's subtree, then its next
        /// sibling and everything after it. Called on a node that has later siblings, it yields
        /// those siblings and their subtrees too. Recursion depth grows with both tree depth and
        /// sibling count.
        /// </summary>
        public static IEnumerable<DEVINST> Enumerate(this DEVINST devInst)
        {
            yield return devInst;
            DEVINST child;
            if (devInst.TryGetFirstChild(out child))
            {
                foreach (var item in child.Enumerate())
                    yield return item;
            }
            DEVINST sibling;
            if (devInst.TryGetSibling(out sibling))
            {
                foreach (var item in sibling.Enumerate())
                    yield return item;
            }
        }

        /// <summary>
        /// Yields the first child, then follows the sibling chain until TryGetSibling fails. A node
        /// with no children yields nothing.
        /// </summary>
        public static IEnumerable<DEVINST> GetChildren(this DEVINST devInst)
        {
            if (devInst.TryGetFirstChild(out DEVINST child))
            {
                yield return child;
                while (child.TryGetSibling(out child))
                    yield return child;
            }
        }

        /// <summary>
        /// With a parent, this yields all of the parent's children, including this node, in sibling
        /// order. A node with no parent yields only itself.
        /// </summary>
        public static IEnumerable<DEVINST> GetSiblingsAndSelf(this DEVINST devInst)
        {
            if (devInst.TryGetParent(out DEVINST parent))
            {
                foreach (DEVINST item in parent.GetChildren())
                    yield return item;
            }
            else
            {
                yield return devInst;
            }
        }

        #endregion

        /// <summary>
        /// Picks locate flags from the node's status. With no problem, the flag is CANCELREMOVE if
        /// WILL_BE_REMOVED is set, otherwise NORMAL. A NOT_CONFIGURED problem gives PHANTOM and any
        /// other problem gives NOVALIDATION. A failed status query also gives PHANTOM.
        /// </summary>
        internal static CM_LOCATE_DEVNODE GetCmLocateDevNode(this DEVINST devInst)
        {
            CM_LOCATE_DEVNODE flags;
            if (devInst.TryGetStatus(out DN status, out CM_PROB problemNumber))
            {
                if ((status & DN.HAS_PROBLEM) == 0)
                {
                    flags = (status & DN.WILL_BE_REMOVED) != 0
                        ? CM_LOCATE_DEVNODE.CANCELREMOVE
                        : CM_LOCATE_DEVNODE.NORMAL;
                }
                else
                {
                    flags = (problemNumber == CM_PROB.NOT_CONFIGURED)
                        ? CM_LOCATE_DEVNODE.PHANTOM
                        : CM_LOCATE_DEVNODE.NOVALIDATION;
                }
            }
            else
            {
                flags = CM_LOCATE_DEVNODE.PHANTOM;
            }
            return flags;
        }

        public static uint GetDepth(this DEVINST devInst)
        {
            // A failed depth query reports 0 instead of an error.
            if (!devInst.TryGetDepth(out uint depth))
                depth = 0;
            return depth;
        }

        public static bool GetIsEnabled(this DEVINST devInst)
        {
            // False both when the status query fails and when the problem code is DISABLED.
            return devInst.TryGetStatus(out DN status, out CM_PROB problemNumber) && (problemNumber != CM_PROB.DISABLED);
        }

        public static DeviceNodeStatus GetStatus(this DEVINST devInst)
        {
            DN status;
            CM_PROB problemNumber;
            // The status is built even if the call fails; whether that reaches the caller depends
            // on cfgmgr32.Handle.
            cfgmgr32.Handle(cfgmgr32.CM_Get_DevNode_Status(out status, out problemNumber, devInst));
            return new DeviceNodeStatus(status, problemNumber);
        }

        /// <summary>
        /// Returns the numeric index of the item from a list of siblings based on the order the OS detected the devices.
        /// </summary>
        /// <param name="devInst">The device to get the index of.</param>
        public static int IndexOf(this DEVINST devInst, DEVINST value)
        {
            // The result is the 1-based position of devInst among its parent's children, or -1
            // when there is no parent or no match. For example, the third child returns 3.
            var result = -1;
            int count = 0;
            if (devInst.TryGetParent(out DEVINST parent))
            {
                if (parent.TryGetFirstChild(out DEVINST firstChild))
                {
                    count++;
                    if (firstChild.Equals(devInst))
                        result = count;
                }
                // The loop stops at the first match because result is no longer -1.
                while (result == -1 && firstChild.TryGetSibling(out firstChild))
                {
                    count++;
                    if (firstChild.Equals(devInst))
                        result = count;
                }
            }
            return result;
        }

        public static void SetIsEnabled(this DEVINST devInst, bool value)
        {
            // Acts only when the state must change. The result of the enable or disable call is
            // passed to cfgmgr32.Handle, so a failure is reported to the caller.
            if (devInst.GetIsEnabled() != value)
            {
                if (value)
                    cfgmgr32.Handle(cfgmgr32.CM_Enable_DevNode(devInst));
                else
                    cfgmgr32.Handle(cfgmgr32.CM_Disable_DevNode(devInst, CM_DISABLE.UI_NOT_OK));
            }
        }

        internal static bool TryDisableDevice(this DEVINST devInst, CM_DISABLE flags)
        {
            // Unlike SetIsEnabled, this does not check the current state, and failure comes back
            // as false.
            return cfgmgr32.CM_Disable_DevNode(devInst, flags) == CONFIGRET.SUCCESS;
        }

        public static bool TryEnableDevice(this DEVINST devInst)
        {
            return cfgmgr32.CM_Enable_DevNode(devInst) == CONFIGRET.SUCCESS;
        }

        public static bool TryGetChildren(this DEVINST devInst, out DEVINST[] result)
        {
            var list = new List<DEVINST>();
            result = null;
            DEVINST next;
            if (devInst.TryGetFirstChild(out next))
            {
                list.Add(next);
                while (next.TryGetSibling(out next))
                    list.Add(next);
            }
            // No children gives false and a null array, never an empty one.
            if (list.Count > 0)
                result = list.ToArray();
            return result != null;
        }

        public static bool TryGetConnectionIndex(this DEVINST devInst, out uint result)
        {
            // On success, result is the 1-based position among the parent's children, so the first
            // child gives 1. On failure it holds however many children were counted.
            result = 0;
            var success = false;
            if (devInst.TryGetParent(out DEVINST parent))
            {
                DEVINST child;
                if (parent.TryGetFirstChild(out child))
                {
                    result++;
                    if (child.Equals(devInst))
                        success = true;
                }
                while (!success && child.TryGetSibling(out child))
                {
                    result++;
                    if (child.Equals(devInst))
                        success = true;
                }
            }
            return success;
        }

        public static bool TryGetDepth(this DEVINST devInst, out uint result)
        {
            return cfgmgr32.CM_Get_Depth(out result, devInst) == CONFIGRET.SUCCESS;
        }

        public static bool TryGetDeviceId(this DEVINST devInst, out string result)
        {
            var retValue = false;
            result = null;
            int count;
            if (cfgmgr32.CM_Get_Device_ID_Size(out count, devInst) == CONFIGRET.SUCCESS)
            {
                // The size from CM_Get_Device_ID_Size does not include the terminating null, so
                // one extra character is reserved.
                var buffer = new StringBuilder(count + 1);
                if (cfgmgr32.CM_Get_Device_ID(devInst, buffer, buffer.Capacity) == CONFIGRET.SUCCESS)
                {
                    result = buffer.ToString();
                    retValue = true;
                }
            }
            return retValue;
        }

        public static bool TryGetFirstChild(this DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Child(out result, devInst) == CONFIGRET.SUCCESS;
        }

        public static bool TryGetParent(this DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Parent(out result, devInst) == CONFIGRET.SUCCESS;
        }

        internal static bool TryGetProperty(this DEVINST devInst, ref DEVPROPKEY propkey, out DEVPROP_TYPE propertyType, out byte[] buffer)
        {
            propertyType = DEVPROP_TYPE.EMPTY;
            buffer = new byte[0];
            var size = 0;
            // The first call passes an empty buffer and size 0 only to learn the required size.
            // Its CONFIGRET is ignored.
            cfgmgr32.CM_Get_DevNode_Property(devInst, ref propkey, ref propertyType, buffer, ref size);
            // If the size stays 0, the method still returns true with an empty, non-null buffer.
            if (size > 0)
            {
                buffer = new byte[size];
                if (cfgmgr32.CM_Get_DevNode_Property(devInst, ref propkey, ref propertyType, buffer, ref size) != CONFIGRET.SUCCESS)
                    buffer = null;
            }
            return buffer != null;
        }

        public static bool TryGetProperty(this DEVINST devInst, PKEY key, out object value)
        {
            DEVPROPKEY propkey = key.ToDEVPROPKEY();
            DEVPROP_TYPE propertyType;
            byte[] buffer;
            if (devInst.TryGetProperty(ref propkey, out propertyType, out buffer))
            {
                // The decoding from the type and raw bytes is left to devpropdefExtends.AsObject.
                // A zero-length buffer is passed through as length 0.
                value = devpropdefExtends.AsObject(propertyType, buffer, buffer.Length);
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        public static bool TryGetRegistryProperty(this DEVINST devInst, DRP property, out RegistryValueKind valueType, out object result)
        {
            var retValue = false;
            result = null;
            valueType = RegistryValueKind.Unknown;
            // The DRP value is shifted up by one to get the CM_DRP code. For example, DRP 0
            // becomes CM_DRP 1.
            var rp = (CM_DRP)(uint)property + 1;
            var propertySize = 0;
            // Size probe with a null buffer: only propertySize and valueType are used from this
            // call.
            cfgmgr32.CM_Get_DevNode_Registry_Property(devInst, rp, ref valueType, IntPtr.Zero, ref propertySize);
            // A zero size means no value, which gives false with a null result.
            if (propertySize > 0)
            {
                var data = new byte[propertySize];
                if (cfgmgr32.CM_Get_DevNode_Registry_Property(devInst, rp, ref valueType, data, ref propertySize) != CONFIGRET.SUCCESS)
                    throw new Win32Exception();
                // The raw bytes are converted according to the registry value kind reported by the
                // call.
                result = Win32.RegConvertValue(valueType, data, true);
                retValue = true;
            }
            return retValue;
        }

        public static bool TryGetSibling(this DEVINST devInst, out DEVINST result)
        {
            return cfgmgr32.CM_Get_Sibling(out result, devInst) == CONFIGRET.SUCCESS;
        }

        public static bool TryGetSiblings(this DEVINST devInst, out DEVINST[] result)
        {
            DEVINST parent;
            DEVINST[] children;
            if (devInst.TryGetParent(out parent) && parent.TryGetChildren(out children))
                result = children.Where(x => x != devInst).ToArray();
            else
                result = null;
            return result != null;
        }

        internal static bool TryGetStatus(this DEVINST devInst, out DN status, out CM_PROB problemNumber)
        {
            // Internal helper behind GetIsEnabled and GetCmLocateDevNode. It reports failure as
            // false instead of passing it to Handle.
            return cfgmgr32.CM_Get_DevNode_Status(out status, out problemNumber, devInst) == CONFIGRET.SUCCESS;
        }

    }
}
