using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	/// <summary>
	/// The Capture Graph Builder (CLSID_CaptureGraphBuilder2).
	/// </summary>
	[ComImport, Guid("bf87b6e1-8c27-11d0-b3f0-00aa003761c5")]
	public class CaptureGraphBuilder2
	{
	}
}
