using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Callback of the Sample Grabber: SampleCB takes the IMediaSample, BufferCB a copy of its buffer.
	/// </summary>
	[ComImport, Guid("0579154a-2b53-4994-b0d0-e773148eff85"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISampleGrabberCB
	{
		[PreserveSig]
		int SampleCB([In] double sampleTime, [In] IntPtr pSample);

		[PreserveSig]
		int BufferCB([In] double sampleTime, [In] IntPtr pBuffer, [In] int bufferLen);
	}
}
