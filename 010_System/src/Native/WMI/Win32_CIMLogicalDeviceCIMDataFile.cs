using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace System.Native.WMI
{
    /// <summary>
    /// This relationship associates a LogicalDevice with datafiles that provide executable code for the device driver.
    /// </summary>
    [AMENDMENTAttribute]
    [Guid("8502C510-5FBB-11D2-AAC1-006008C78BC7")]
    [DynamicAttribute()]
    [ProviderAttribute("CIMWin32")]
    internal class Win32_CIMLogicalDeviceCIMDataFile : CIM_Dependency<CIM_DataFile, CIM_LogicalDevice>
    {

        /// <summary>
        /// Wraps the given WMI object. Each property below reads straight from it by name when
        /// accessed.
        /// </summary>
        public Win32_CIMLogicalDeviceCIMDataFile(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }

        /// <summary>
        /// <para>The logical device that uses the datafile.</para>
        /// <para>SYNTAX: CIM_DataFile REF</para>
        /// <para>QUALIFIERS: DESCRIPTION ( "The logical device that uses the datafile." ), EMBEDDED, READ, Override ( "Antecedent" )</para>
        /// </summary>
        public override CIM_DataFile Antecedent
        {
            // The name passed to GetValue must match the WMI property name exactly, or the read
            // cannot resolve it.
            get { return ManagementObject.GetValue<CIM_DataFile>("Antecedent"); }
        }

        /// <summary>
        /// <para>The dataFile that provides executable code for the device drivers.</para>
        /// <para>SYNTAX: CIM_LogicalDevice REF</para>
        /// <para>QUALIFIERS: DESCRIPTION ( "The dataFile that provides executable code for the device drivers." ), EMBEDDED, READ, Override ( "Dependent" )</para>
        /// </summary>
        public override CIM_LogicalDevice Dependent
        {
            // Reads the Dependent reference by its WMI property name.
            get { return ManagementObject.GetValue<CIM_LogicalDevice>("Dependent"); }
        }

        /// <summary>
        /// <para>Defines the possible use of the DataFile.</para>
        /// <para>SYNTAX: uint16</para>
        /// <para>QUALIFIERS: DESCRIPTION ( "Defines the purpose of use of the DataFile." )</para>
        /// </summary>
        public UInt16 Purpose
        {
            // Read as UInt16 to match the uint16 syntax given for this property.
            get { return ManagementObject.GetValue<UInt16>("Purpose"); }
        }

        /// <summary>
        /// <para>This defines the purpose of the file on the logical device.</para>
        /// <para>SYNTAX: string</para>
        /// <para>QUALIFIERS: DESCRIPTION ( "This defines the purpose of the file on the logical device." )</para>
        /// </summary>
        public string PurposeDescription
        {
            // Read as string to match the string syntax given for this property.
            get { return ManagementObject.GetValue<string>("PurposeDescription"); }
        }
    }
}
