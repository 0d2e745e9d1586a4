using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Volume and balance of an audio renderer (dual interface).
	/// </summary>
	[ComImport, Guid("56a868b3-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBasicAudio
	{
		[PreserveSig]
		int put_Volume([In] int lVolume);

		[PreserveSig]
		int get_Volume(out int plVolume);

		[PreserveSig]
		int put_Balance([In] int lBalance);

		[PreserveSig]
		int get_Balance(out int plBalance);
	}
}
