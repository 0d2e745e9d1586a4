using System;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	/// <summary>
	/// http://msdn.microsoft.com/en-us/library/aa387664(VS.85).aspx
	/// </summary>
	[DynamicAttribute(), AMENDMENT, ProviderAttribute("CIMWin32")]
	[System.Runtime.InteropServices.Guid("1008CCF0-7BFF-11D2-AAD2-006008C78BC7")]
	internal class Win32_DesktopMonitor : CIM_DesktopMonitor
	{
		/// <summary>
		/// Every property reads its value from the wrapped management object on each access;
		/// nothing is cached in this class.
		/// </summary>
		public override Win32_DeviceAvailability Availability
		{
			get
			{
				return this.ManagementObject.GetValue<Win32_DeviceAvailability>("Availability");
			}
		}

		public override uint Bandwidth
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("Bandwidth");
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

		public override string DeviceID
		{
			get
			{
				// WMI property names are case-insensitive, so "DeviceId" reaches DeviceID even
				// though the casing differs from the C# name.
				return this.ManagementObject.GetValue<string>("DeviceId");
			}
		}

		public override ushort DisplayType
		{
			get
			{
				return this.ManagementObject.GetValue<ushort>("DisplayType");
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
				// DateTime is the requested type, so any conversion from the WMI value is left to
				// GetValue.
				return this.ManagementObject.GetValue<DateTime>("InstallDate");
			}
		}

		///<summary>
		/// The "IsLocked" property is used to indicate whether or not the
		///physical part of the monitor responsible to communicate with its
		///video controller is locked, and hence, non-responsive.
		///<para/>
		///<for library="WMI"><beginsWith Option="Insert" BeginsWith="Value="></beginsWith></for> TRUE(1)<for library="WMI">,</for>
		///<para/>
		///Win32 only:<para/>
		///Indicates that the right monitor is plugged in, but there is a problem with
		///it.This error code indicates that no EDID data is available or that the
		///EDID data is statically defined<para/>
		///<for library="WMI"><beginsWith Option="Insert" BeginsWith="Valuemap = { &quot;0-65535&quot; }; Values = { &quot;TRUE&quot;, &quot;FALSE&quot;, &quot;No EDID data available&quot; };"></beginsWith></for> FALSE(0)<for library="WMI">,</for>
		///<para/>
		///Win32 only:<para/>
		///Indicates that the right monitor is plugged in. This is the normal behavior.<para/>
		///<for library="WMI"><beginsWith Option="Insert" BeginsWith="Value="></beginsWith></for> No EDID data available(~)
		///</summary>
		public override bool IsLocked
		{
			get
			{
				return this.ManagementObject.GetValue<bool>("IsLocked");
			}
		}

		public override uint LastErrorCode
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("LastErrorCode");
			}
		}

		/// <summary>
		/// These four properties are not overrides, so a CIM_DesktopMonitor reference does not
		/// reach them; callers need a Win32_DesktopMonitor reference.
		/// </summary>
		public string MonitorManufacturer
		{
			get
			{
				return this.ManagementObject.GetValue<string>("MonitorManufacturer");
			}
		}

		public string MonitorType
		{
			get
			{
				return this.ManagementObject.GetValue<string>("MonitorType");
			}
		}

		///<summary>
		/// Override of System.Native.WMI.CIM_ManagedSystemElement.Name
		///</summary>
		public override string Name
		{
			get
			{
				return this.ManagementObject.GetValue<string>("Name");
			}
		}

		/// <summary>
		/// X and Y density come from separate reads, and nothing here keeps the two values equal.
		/// </summary>
		public uint PixelsPerXLogicalInch
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("PixelsPerXLogicalInch");
			}
		}

		public uint PixelsPerYLogicalInch
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("PixelsPerYLogicalInch");
			}
		}

		public override string PNPDeviceID
		{
			get
			{
				// Same case-insensitive lookup: "PnpDeviceId" reads the PNPDeviceID property.
				return this.ManagementObject.GetValue<string>("PnpDeviceId");
			}
		}

		public override Win32_PowerCaps[] PowerManagementCapabilities
		{
			get
			{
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

		/// <summary>
		/// Height and width are separate reads, so a resolution needs both, for example 1080 here
		/// and 1920 below for a 1920x1080 screen.
		/// </summary>
		public override uint ScreenHeight
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("ScreenHeight");
			}
		}

		public override uint ScreenWidth
		{
			get
			{
				return this.ManagementObject.GetValue<uint>("ScreenWidth");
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


		#region Constructors


		/// <summary>
		/// The management object goes to the base class, which holds it as ManagementObject for all
		/// getters above.
		/// </summary>
		public Win32_DesktopMonitor(DisposableValue<System.Management.ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}

		#endregion
	}
}
