/*
 * Declares the graph's IMediaControl as a dual COM interface; each method returns its HRESULT as
 * an int, in native vtable order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Runs, pauses and stops the graph (dual interface).
	/// </summary>
	[ComImport, Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IMediaControl
	{
		[PreserveSig]
		int Run();

		/// <summary>
		/// Run, Pause and Stop may return S_FALSE while the state change is still under way;
		/// GetState then waits up to msTimeout milliseconds for it to finish.
		/// </summary>
		[PreserveSig]
		int Pause();

		[PreserveSig]
		int Stop();

		[PreserveSig]
		int GetState([In] int msTimeout, out FilterState pfs);

		[PreserveSig]
		int RenderFile([In, MarshalAs(UnmanagedType.BStr)] string strFilename);

		[PreserveSig]
		int AddSourceFilter([In, MarshalAs(UnmanagedType.BStr)] string strFilename, [MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);

		[PreserveSig]
		int get_FilterCollection([MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);

		[PreserveSig]
		int get_RegFilterCollection([MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);

		[PreserveSig]
		int StopWhenReady();
	}
}
