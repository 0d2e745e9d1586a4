/*
 * Abstract disk drive class among the WMI wrappers; it only passes its wrapped management object
 * on to CIM_MediaAccessDevice.
 */
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace System.Native.WMI
{
    [AMENDMENT]
    [Guid("8502C52C-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class CIM_DiskDrive : CIM_MediaAccessDevice
    {
        protected CIM_DiskDrive(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
