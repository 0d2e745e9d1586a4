/*
 * Wraps one instance of the WMI Win32_BIOS class. Each property reads the value of the same name
 * from the wrapped management object on every call, with nothing cached. Most properties use the
 * typed GetValue, and two pass a converter for values whose raw form needs reshaping. Overrides
 * supply members that the CIM base classes leave abstract.
 */
using System.Management;
using System.Native.WMI;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	[DynamicAttribute,
		AMENDMENT,
		Provider("CIMWin32"),
		Guid("8502C4E1-5FBB-11D2-AAC1-006008C78BC7")]
	internal class Win32_BIOS : CIM_BIOSElement
	{
		/// <summary>
		/// The raw value is cast to a ushort array and handed to EnumArrayConverter to become
		/// Win32_BIOSCharacteristic values. A raw value of any other type makes the cast throw.
		/// </summary>
		public Win32_BIOSCharacteristic[] BiosCharacteristics { get { return ManagementObject.GetValue("BiosCharacteristics", x => EnumArrayConverter.Convert<Win32_BIOSCharacteristic>((ushort[])x)); } }
		public string[] BIOSVersion { get { return ManagementObject.GetValue<string[]>("BIOSVersion"); } }
		public override string BuildNumber { get { return ManagementObject.GetValue<string>("BuildNumber"); } }
		public override string Caption { get { return ManagementObject.GetValue<string>("Caption"); } }
		public override string CodeSet { get { return ManagementObject.GetValue<string>("CodeSet"); } }
		public string CurrentLanguage { get { return ManagementObject.GetValue<string>("CurrentLanguage"); } }
		public override string Description { get { return ManagementObject.GetValue<string>("Description"); } }
		public byte EmbeddedControllerMajorVersion { get { return ManagementObject.GetValue<byte>("EmbeddedControllerMajorVersion"); } }
		public byte EmbeddedControllerMinorVersion { get { return ManagementObject.GetValue<byte>("EmbeddedControllerMinorVersion"); } }
		public override string IdentificationCode { get { return ManagementObject.GetValue<string>("IdentificationCode"); } }
		public ushort InstallableLanguages { get { return ManagementObject.GetValue<ushort>("InstallableLanguages"); } }
		public override DateTime InstallDate { get { return ManagementObject.GetValue<DateTime>("InstallDate"); } }
		public override string LanguageEdition { get { return ManagementObject.GetValue<string>("LanguageEdition"); } }
		public string[] ListOfLanguages { get { return ManagementObject.GetValue<string[]>("ListOfLanguages"); } }
		public override string Manufacturer { get { return ManagementObject.GetValue<string>("Manufacturer"); } }
		public override string Name { get { return ManagementObject.GetValue<string>("Name"); } }
		public string OtherTargetOS { get { return ManagementObject.GetValue<string>("OtherTargetOS"); } }
		public bool PrimaryBIOS { get { return ManagementObject.GetValue<bool>("PrimaryBIOS"); } }
		/// <summary>
		/// ReleaseDate arrives as a string in the WMI datetime format, and
		/// ManagementDateTimeConverter.ToDateTime parses it into a DateTime.
		/// </summary>
		public DateTime ReleaseDate { get { return ManagementObject.GetValue("ReleaseDate", x => ManagementDateTimeConverter.ToDateTime((string)x)); } }
		public override string SerialNumber { get { return ManagementObject.GetValue<string>("SerialNumber"); } }
		public string SMBIOSBIOSVersion { get { return ManagementObject.GetValue<string>("SMBIOSBIOSVersion"); } }
		public ushort SMBIOSMajorVersion { get { return ManagementObject.GetValue<ushort>("SMBIOSMajorVersion"); } }
		public ushort SMBIOSMinorVersion { get { return ManagementObject.GetValue<ushort>("SMBIOSMinorVersion"); } }
		public bool SMBIOSPresent { get { return ManagementObject.GetValue<bool>("SMBIOSPresent"); } }
		public string SoftwareElementID { get { return ManagementObject.GetValue<string>("SoftwareElementID"); } }
		public override ushort SoftwareElementState { get { return ManagementObject.GetValue<ushort>("SoftwareElementState"); } }
		public override string Status { get { return ManagementObject.GetValue<string>("Status"); } }
		public byte SystemBiosMajorVersion { get { return ManagementObject.GetValue<byte>("SystemBiosMajorVersion"); } }
		public byte SystemBiosMinorVersion { get { return ManagementObject.GetValue<byte>("SystemBiosMinorVersion"); } }
		/// <summary>
		/// TargetOperatingSystem is read directly as the enum type with no converter.
		/// </summary>
		public override CIM_TargetOperatingSystem TargetOperatingSystem { get { return ManagementObject.GetValue<CIM_TargetOperatingSystem>("TargetOperatingSystem"); } }
		public override string Version { get { return ManagementObject.GetValue<string>("Version"); } }

		/// <summary>
		/// This public constructor takes exactly one DisposableValue of ManagementBaseObject. That
		/// is the signature ManagedBaseObjectProvider.GetInstances looks up, so it can build this
		/// wrapper from the instances of the class named Win32_BIOS.
		/// </summary>
		public Win32_BIOS(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
	}
}
