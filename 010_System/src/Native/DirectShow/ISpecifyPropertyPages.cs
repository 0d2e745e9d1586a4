using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// An object with property pages (ocidl.h); DsFilter asks for it to tell whether a filter has
	/// properties.
	/// </summary>
	[ComImport, Guid("b196b28b-bab4-101a-b69c-00aa00341d07"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISpecifyPropertyPages
	{
		[PreserveSig]
		int GetPages(out DsCAUUID pPages);
	}
}
