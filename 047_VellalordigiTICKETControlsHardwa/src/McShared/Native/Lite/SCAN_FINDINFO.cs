/*
 * Native structure read and written by field layout. Its string fields are fixed-size inline
 * character buffers, with SizeConst giving each buffer's length in characters.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal struct SCAN_FINDINFO
	{
		/// <summary>
		/// Allocated and Used open the structure, as in the other native structures here.
		/// </summary>
		public int Allocated;
		public int Used;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=6)]  public string DeviceName;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=6)]  public string PortName;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]  public string FriendlyName;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]  public string szRegistryBasePath;
		public uint DeviceType;
		public uint dwDeviceModel;
	}
}
