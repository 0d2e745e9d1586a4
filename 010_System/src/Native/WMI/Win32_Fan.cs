/*
 * Exposes a WMI fan instance as typed read-only properties that fill in the abstract members of
 * CIM_Fan. Every getter makes the same single call, ManagementObject.GetValue<T> with a WMI
 * property name, so nothing is cached and each read goes back to the wrapped object. The
 * constructor hands its DisposableValue to the base, and the getters reach it through
 * ManagementObject.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	/// <summary>
	/// The heat dissipation properties of a fan.
	/// http://msdn.microsoft.com/en-us/library/aa387601(VS.85).aspx
	/// </summary>
	[DynamicAttribute(), AMENDMENT, ProviderAttribute("CIMWin32")]
	[System.Runtime.InteropServices.Guid("464FFAB5-946F-11d2-AAE2-006008C78BC7")]
	internal class Win32_Fan : CIM_Fan
	{
		public override bool ActiveCooling
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("ActiveCooling");
			}
		}

		public override Win32_DeviceAvailability Availability
		{
			get
			{
				// The type argument sets the result type, so the WMI value comes back as a
				// Win32_DeviceAvailability member rather than a plain number.
				return this.ManagementObject.GetValue<Win32_DeviceAvailability>("Availability");
			}
		}

		public override string Caption
		{
			get
			{
				return this.ManagementObject.GetValue<string>("Caption");
			}
		}

		public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode
		{
			get
			{
				return this.ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode");
			}
		}

		public override bool ConfigManagerUserConfig
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("ConfigManagerUserConfig");
			}
		}

		public override string CreationClassName
		{
			get
			{
				return this.ManagementObject.GetValue<string>("CreationClassName");
			}
		}

		public override string Description
		{
			get
			{
				return this.ManagementObject.GetValue<string>("Description");
			}
		}

		public override ulong DesiredSpeed
		{
			get
			{
				return this.ManagementObject.GetValue<ulong>("DesiredSpeed");
			}
		}

		public override string DeviceID
		{
			get
			{
				// The key is spelled DeviceId while the member is DeviceID; WMI matches property
				// names without regard to case, so both spellings name one property.
				return this.ManagementObject.GetValue<string>("DeviceId");
			}
		}

		public override bool ErrorCleared
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("ErrorCleared");
			}
		}

		public override string ErrorDescription
		{
			get
			{
				return this.ManagementObject.GetValue<string>("ErrorDescription");
			}
		}

		///<summary>
		/// Override of System.Native.WMI.CIM_LogicalDevice.InstallDate
		///</summary>
		public override DateTime InstallDate
		{
			get
			{
				// Typed as DateTime, so any conversion from the stored WMI value happens inside
				// GetValue rather than here.
				return this.ManagementObject.GetValue<DateTime>("InstallDate");
			}
		}

		public override uint LastErrorCode
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("LastErrorCode");
			}
		}

		public override string Name
		{
			get
			{
				return this.ManagementObject.GetValue<string>("Name");
			}
		}

		public override string PNPDeviceID
		{
			get
			{
				// Same case difference as DeviceID: the key PnpDeviceId names the WMI property
				// PNPDeviceID.
				return this.ManagementObject.GetValue<string>("PnpDeviceId");
			}
		}

		public override Win32_PowerCaps[] PowerManagementCapabilities
		{
			get
			{
				// An array type argument reads a WMI property that holds several values, each
				// returned as a Win32_PowerCaps member.
				return this.ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities");
			}
		}

		public override bool PowerManagementSupported
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("PowerManagementSupported");
			}
		}

		public override string Status
		{
			get
			{
				return this.ManagementObject.GetValue<string>("Status");
			}
		}

		public override ushort StatusInfo
		{
			get
			{
				return this.ManagementObject.GetValue<ushort>("StatusInfo");
			}
		}

		public override string SystemCreationClassName
		{
			get
			{
				return this.ManagementObject.GetValue<string>("SystemCreationClassName");
			}
		}

		public override string SystemName
		{
			get
			{
				return this.ManagementObject.GetValue<string>("SystemName");
			}
		}

		public override bool VariableSpeed
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("VariableSpeed");
			}
		}


		#region Constructors


		/// <summary>
		/// Public, so code holding a DisposableValue of a fan's ManagementBaseObject can wrap it
		/// directly; the same object is passed on to the base.
		/// </summary>
		public Win32_Fan(DisposableValue<System.Management.ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}

		#endregion
	}
}
