/*
 * Abstract WMI wrapper that declares the software element properties as abstract getters for
 * subclasses to implement. It stores nothing itself: its constructor only passes the
 * DisposableValue holding the ManagementBaseObject up to CIM_LogicalElement.
 */
namespace System.Native.WMI
{
    using System;
    using System.Management;

    [System.Runtime.InteropServices.Guid("8502C561-5FBB-11D2-AAC1-006008C78BC7")]
    [AMENDMENT]
    abstract class CIM_SoftwareElement : CIM_LogicalElement
    {
        public abstract string BuildNumber { get; }
        public abstract string CodeSet { get; }
        public abstract string IdentificationCode { get; }
        public abstract string LanguageEdition { get; }
        public abstract string Manufacturer { get; }
        public abstract string SerialNumber { get; }
        public abstract ushort SoftwareElementState { get; }
        public abstract CIM_TargetOperatingSystem TargetOperatingSystem { get; }
        public abstract string Version { get; }

        protected CIM_SoftwareElement(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
