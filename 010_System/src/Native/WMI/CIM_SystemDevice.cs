/*
 * Abstract association base over CIM_SystemComponent that requires TGroupComponent to be a
 * CIM_LogicalElement and TPartComponent a CIM_System; it only forwards the WMI object to its base.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Guid("4B2C30D7-BAFE-11d2-85E5-0000F8102E5F")]
	abstract class CIM_SystemDevice<TGroupComponent, TPartComponent> : CIM_SystemComponent<TGroupComponent, TPartComponent>
		where TGroupComponent : CIM_LogicalElement
		where TPartComponent : CIM_System {
		protected CIM_SystemDevice(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
