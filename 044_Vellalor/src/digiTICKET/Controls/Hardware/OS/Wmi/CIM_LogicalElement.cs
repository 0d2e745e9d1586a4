namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System.Management;

    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// Adds nothing to CIM_ManagedSystemElement and passes the management object through; the base
    /// rejects a null one.
    /// </summary>
    internal abstract class CIM_LogicalElement : CIM_ManagedSystemElement
    {
        protected CIM_LogicalElement([NotNull] ManagementObject managementObject)
            : base(managementObject) { }
    }
}
