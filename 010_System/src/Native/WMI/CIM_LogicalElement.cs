/*
 * Abstract layer between CIM_ManagedSystemElement and concrete logical elements; it adds no
 * members and only passes the WMI object up to the base constructor.
 */
namespace System.Native.WMI {
	using System;
	using System.ComponentModel;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[DisplayName("Logical Elements (CIM)")]
	[Guid("8502C518-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_LogicalElement : CIM_ManagedSystemElement {
		protected CIM_LogicalElement(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
