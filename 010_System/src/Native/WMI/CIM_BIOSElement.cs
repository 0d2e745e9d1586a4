/*
 * Abstract WMI wrapper level that adds no members; its constructor passes the management object on
 * to CIM_SoftwareElement.
 */
namespace System.Native.WMI
{
    using System;

    [AMENDMENT]
    [System.Runtime.InteropServices.Guid("8502C562-5FBB-11D2-AAC1-006008C78BC7")]
    abstract class CIM_BIOSElement : CIM_SoftwareElement
    {
        protected CIM_BIOSElement(DisposableValue<System.Management.ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
