/*
 * Abstract base for WMI logical-device wrappers. Subclasses supply the identity, error, status and
 * power properties from the held WMI object. Reset and SetPowerState are declared here but always
 * throw NotSupportedException. The class keeps no state of its own: the WMI object passes through
 * CIM_LogicalElement to CIM_ManagedSystemElement, which owns and disposes it.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Guid("8502C529-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_LogicalDevice : CIM_LogicalElement {
		[AMENDMENT]
		public abstract Win32_DeviceAvailability Availability { get; }

		[AMENDMENT]
		public abstract Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode { get; }

		[AMENDMENT]
		public abstract Boolean ConfigManagerUserConfig { get; }

		[AMENDMENT]
		public abstract string CreationClassName { get; }

		[AMENDMENT]
		public abstract string DeviceID { get; }

		[AMENDMENT]
		public abstract Boolean ErrorCleared { get; }

		[AMENDMENT]
		public abstract string ErrorDescription { get; }

		[AMENDMENT]
		public abstract UInt32 LastErrorCode { get; }

		[AMENDMENT]
		public abstract string PNPDeviceID { get; }

		[AMENDMENT]
		public abstract Win32_PowerCaps[] PowerManagementCapabilities { get; }

		[AMENDMENT]
		public abstract Boolean PowerManagementSupported { get; }

		[AMENDMENT]
		public abstract UInt16 StatusInfo { get; }

		[AMENDMENT]
		public abstract string SystemCreationClassName { get; }

		[AMENDMENT]
		public abstract string SystemName { get; }

		/// <summary>
		/// Always throws NotSupportedException; no WMI class these wrappers read implements Reset.
		/// </summary>
		[AMENDMENT]
		public UInt32 Reset() {
			throw new NotSupportedException();
		}

		protected CIM_LogicalDevice(DisposableValue<ManagementBaseObject> managementObject)
			: base(managementObject) {
		}

		/// <summary>
		/// Like Reset, this makes no power change: both arguments are ignored and
		/// NotSupportedException is thrown.
		/// </summary>
		[AMENDMENT]
		public UInt32 SetPowerState(Win32_PowerState PowerState, DateTime Time) {
			throw new NotSupportedException();
		}
	}
}
