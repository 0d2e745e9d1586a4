/*
 * Abstract CIM_LogicalElement subclass with no members of its own; it only passes the WMI object
 * to its base constructor.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Guid("8502C519-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_SystemResource : CIM_LogicalElement {
		protected CIM_SystemResource(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
