namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Management.Instrumentation;
	using System.Native.WMI;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Antecedent is the bus and Dependent the logical device on it. Each read goes through
	/// GetValue again.
	/// </summary>
	[AMENDMENT]
	[DynamicAttribute()]
	[Guid("8502C50F-5FBB-11D2-AAC1-006008C78BC7")]
	[ProviderAttribute("CIMWin32")]
	internal class Win32_DeviceBus : CIM_Dependency<Win32_Bus, CIM_LogicalDevice> {
		[AMENDMENT]
		public override Win32_Bus Antecedent { get { return this.ManagementObject.GetValue<Win32_Bus>("Antecedent"); } }

		[AMENDMENT]
		public override CIM_LogicalDevice Dependent { get { return this.ManagementObject.GetValue<CIM_LogicalDevice>("Dependent"); } }

		public Win32_DeviceBus(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
