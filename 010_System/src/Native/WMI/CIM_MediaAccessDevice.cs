/*
 * Abstract base for WMI media-access-device wrappers, adding capability, block-size, media-size
 * and cleaning properties to CIM_LogicalDevice; subclasses read them from the held WMI object, and
 * the class keeps no state of its own.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Guid("8502C52A-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_MediaAccessDevice : CIM_LogicalDevice {
		public abstract UInt16[] Capabilities { get; }
		public abstract String[] CapabilityDescriptions { get; }
		public abstract String CompressionMethod { get; }
		public abstract UInt64 DefaultBlockSize { get; }
		public abstract String ErrorMethodology { get; }
		public abstract UInt64 MaxBlockSize { get; }
		public abstract UInt64 MaxMediaSize { get; }
		public abstract UInt64 MinBlockSize { get; }
		public abstract Boolean NeedsCleaning { get; }
		public abstract UInt32 NumberOfMediaSupported { get; }

		protected CIM_MediaAccessDevice(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}
	}
}
