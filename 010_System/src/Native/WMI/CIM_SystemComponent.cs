/*
 * Abstract association base that narrows CIM_Component so the TPartComponent type argument must be
 * a CIM_LogicalElement; it adds no members and forwards the WMI object to CIM_Component.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Guid("527BC6CE-BAFE-11d2-85E5-0000F8102E5F")]
	abstract class CIM_SystemComponent<TGroupComponent, TPartComponent> : CIM_Component<TGroupComponent, TPartComponent>
		where TGroupComponent : CIM_ManagedSystemElement
		where TPartComponent : CIM_LogicalElement {
		protected CIM_SystemComponent(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
