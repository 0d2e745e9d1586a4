using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace System.Native.WMI
{
    /// <summary>
    /// <para>
    /// CD-ROM devices on PCs are accessed through AT, SCSI, or proprietary
    /// interconnects. A CIM_CDROMDrive is associated with exactly one SCSI
    /// LUN, which in turn could be associated with one or more disk drives
    /// depending on the scsi host adapter.
    /// </para>
    /// </summary>
    [AMENDMENT]
    [Abstract]
    [Guid("8502C52B-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class CIM_CDROMDrive : CIM_MediaAccessDevice
    {
        /// <summary>
        /// The constructor is protected and the class abstract. Only derived WMI classes are
        /// created, and each passes its management object up the base chain.
        /// </summary>
        protected CIM_CDROMDrive(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
