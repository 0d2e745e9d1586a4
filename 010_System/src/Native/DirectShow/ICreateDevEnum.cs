using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The system device enumerator: lists the monikers of one filter category.
	/// </summary>
	[ComImport, Guid("29840822-5b84-11d0-bd3b-00a0c911ce86"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICreateDevEnum
	{
		[PreserveSig]
		int CreateClassEnumerator([In] ref Guid clsidDeviceClass, out System.Runtime.InteropServices.ComTypes.IEnumMoniker ppEnumMoniker, [In] int dwFlags);
	}
}
