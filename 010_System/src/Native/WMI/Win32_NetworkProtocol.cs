/*
 * Wraps one WMI network-protocol object and exposes its properties as typed getters. Each getter,
 * including the overrides of the base Caption, Description, InstallDate, Name and Status, passes
 * the WMI property name to GetValue on ManagementObject and returns the result without caching.
 * The WMI object comes in through the public constructor and is released by the Dispose inherited
 * from CIM_ManagedSystemElement.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Management.Instrumentation;
	using System.Native.WMI;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[DynamicAttribute()]
	[Guid("8502C4D8-5FBB-11D2-AAC1-006008C78BC7")]
	[ProviderAttribute("CIMWin32")]
	internal class Win32_NetworkProtocol : CIM_LogicalElement {
		[AMENDMENT]
		public override string Caption { get { return this.ManagementObject.GetValue<string>("Caption"); } }

		[AMENDMENT]
		public Boolean ConnectionlessService { get { return this.ManagementObject.GetValue<Boolean>("ConnectionlessService"); } }

		[AMENDMENT]
		public override string Description { get { return this.ManagementObject.GetValue<string>("Description"); } }

		[AMENDMENT]
		public Boolean GuaranteesDelivery { get { return this.ManagementObject.GetValue<Boolean>("GuaranteesDelivery"); } }

		[AMENDMENT]
		public Boolean GuaranteesSequencing { get { return this.ManagementObject.GetValue<Boolean>("GuaranteesSequencing"); } }

		[AMENDMENT]
		public override DateTime InstallDate { get { return this.ManagementObject.GetValue<DateTime>("InstallDate"); } }

		[AMENDMENT]
		public UInt32 MaximumAddressSize { get { return this.ManagementObject.GetValue<UInt32>("MaximumAddressSize"); } }

		[AMENDMENT]
		public UInt32 MaximumMessageSize { get { return this.ManagementObject.GetValue<UInt32>("MaximumMessageSize"); } }

		[AMENDMENT]
		public Boolean MessageOriented { get { return this.ManagementObject.GetValue<Boolean>("MessageOriented"); } }

		[AMENDMENT]
		public UInt32 MinimumAddressSize { get { return this.ManagementObject.GetValue<UInt32>("MinimumAddressSize"); } }

		[AMENDMENT]
		public override string Name { get { return this.ManagementObject.GetValue<string>("Name"); } }

		[AMENDMENT]
		public Boolean PseudoStreamOriented { get { return this.ManagementObject.GetValue<Boolean>("PseudoStreamOriented"); } }

		[AMENDMENT]
		public override string Status { get { return this.ManagementObject.GetValue<string>("Status"); } }

		[AMENDMENT]
		public Boolean SupportsBroadcasting { get { return this.ManagementObject.GetValue<Boolean>("SupportsBroadcasting"); } }

		[AMENDMENT]
		public Boolean SupportsConnectData { get { return this.ManagementObject.GetValue<Boolean>("SupportsConnectData"); } }

		[AMENDMENT]
		public Boolean SupportsDisconnectData { get { return this.ManagementObject.GetValue<Boolean>("SupportsDisconnectData"); } }

		[AMENDMENT]
		public Boolean SupportsEncryption { get { return this.ManagementObject.GetValue<Boolean>("SupportsEncryption"); } }

		[AMENDMENT]
		public Boolean SupportsExpeditedData { get { return this.ManagementObject.GetValue<Boolean>("SupportsExpeditedData"); } }

		[AMENDMENT]
		public Boolean SupportsFragmentation { get { return this.ManagementObject.GetValue<Boolean>("SupportsFragmentation"); } }

		[AMENDMENT]
		public Boolean SupportsGracefulClosing { get { return this.ManagementObject.GetValue<Boolean>("SupportsGracefulClosing"); } }

		[AMENDMENT]
		public Boolean SupportsGuaranteedBandwidth { get { return this.ManagementObject.GetValue<Boolean>("SupportsGuaranteedBandwidth"); } }

		[AMENDMENT]
		public Boolean SupportsMulticasting { get { return this.ManagementObject.GetValue<Boolean>("SupportsMulticasting"); } }

		[AMENDMENT]
		public Boolean SupportsQualityofService { get { return this.ManagementObject.GetValue<Boolean>("SupportsQualityofService"); } }

		/// <summary>
		/// Public so callers can wrap a WMI object they obtained themselves. From here on the
		/// wrapper owns the value, and disposing the wrapper disposes it.
		/// </summary>
		public Win32_NetworkProtocol(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}
	}
}
