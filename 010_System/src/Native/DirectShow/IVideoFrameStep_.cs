using System;
using System.Security;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	#region Interfaces
	/// <summary>
	/// Used to step video through frame by frame (from Overlay Mixer)
	/// </summary>
	[ComImport, Guid("e46a9787-2b71-444d-a4b5-1fab7b708d6a"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IVideoFrameStep
	{
		/// <summary>
		/// PreserveSig returns the HRESULT as the int result, so a failure code comes back to the
		/// caller instead of throwing.
		/// </summary>
		[PreserveSig]
		int Step(
			[In] int dwFrames,
			[In, MarshalAs(UnmanagedType.IUnknown)] Object/*IUnknown*/ pStepObject);

		[PreserveSig]
		int CanStep(
			[In] int bMultiple,
			[In, MarshalAs(UnmanagedType.IUnknown)] Object/*IUnknown*/ pStepObject);
	
		[PreserveSig]
		int CancelStep();
	}
	#endregion
}
