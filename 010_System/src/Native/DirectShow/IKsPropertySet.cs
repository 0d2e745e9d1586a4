using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Property sets of a pin or filter; DsPin reads the pin category (AMPROPSETID_Pin) through it.
	/// </summary>
	[ComImport, Guid("31efac30-515c-11d0-a9aa-00aa0061be93"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKsPropertySet
	{
		[PreserveSig]
		int Set([In] ref Guid guidPropSet, [In] int dwPropID, [In] IntPtr pInstanceData, [In] int cbInstanceData, [In] IntPtr pPropData, [In] int cbPropData);

		[PreserveSig]
		int Get([In] ref Guid guidPropSet, [In] int dwPropID, [In] IntPtr pInstanceData, [In] int cbInstanceData, [In] IntPtr pPropData, [In] int cbPropData, out int pcbReturned);

		[PreserveSig]
		int QuerySupported([In] ref Guid guidPropSet, [In] int dwPropID, out KSPropertySupport pTypeSupport);
	}
}
