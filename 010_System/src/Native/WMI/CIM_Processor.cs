/*
 * Declares the processor properties of the CIM_Processor class as abstract read-only members,
 * leaving each value to derived classes. The constructor only forwards the wrapped management
 * object to CIM_LogicalDevice.
 */
using System.Management;
using System.Native;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	[Guid("8502C54B-5FBB-11D2-AAC1-006008C78BC7"),
		AMENDMENT]
	internal abstract class CIM_Processor : CIM_LogicalDevice
	{
		public abstract ushort AddressWidth { get; }
		public abstract uint CurrentClockSpeed { get; }
		public abstract ushort DataWidth { get; }
		public abstract ushort Family { get; }
		public abstract ushort LoadPercentage { get; }
		public abstract uint MaxClockSpeed { get; }
		public abstract string OtherFamilyDescription { get; }
		public abstract string Role { get; }
		public abstract string Stepping { get; }
		public abstract string UniqueId { get; }
		public abstract ushort UpgradeMethod { get; }

		protected CIM_Processor(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
	}
}
