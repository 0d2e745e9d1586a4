/*
 * Native structure of eight unsigned 32-bit fields. Allocated and Used are internal, while the six
 * version fields are public.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal struct SCAN_VERSION_INFO
	{
		internal uint Allocated;
		internal uint Used;
		public uint dwHardwareVersion;
		public uint dwDecoderVersion;
		public uint dwPddVersion;
		public uint dwMddVersion;
		public uint dwCAPIVersion;
		public uint dwDecoderBuildVersion;
	}
}
