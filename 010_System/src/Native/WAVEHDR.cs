#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Wave Format Header
	// TYPE:       struct: WAVEHDR
	// DESCRIPTION: Defines the header used to identify a waveform-audio buffer.
	// MEMBERS:      
	//    LPSTR      lpData
	//    DWORD      dwBufferLength
	//    DWORD      dwBytesRecorded
	//    DWORD_PTR  dwUser
	//    DWORD      dwFlags
	//    DWORD      dwLoops
	//    struct wavehdr_tag *  lpNext
	//    DWORD_PTR      reserved
	//----------------------
	[StructLayout(LayoutKind.Sequential)]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]	// justification: on purpose: it is allocated by pinvoke calls
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	internal struct WAVEHDR
	{
		/// <summary>
		/// Data points to memory that native code reads or writes until the header is done, so that
		/// memory must stay pinned or unmanaged for that time.
		/// </summary>
		public IntPtr Data;
		public int BufferLength;
		public int BytesRecorded;
		public IntPtr User;
		/// <summary>
		/// Flags is written by the driver. The DONE bit marks a buffer as finished, so code polls
		/// or checks this field rather than assuming completion.
		/// </summary>
		public WHDR Flags;
		public int Loops;
		/// <summary>
		/// Next and Reserved are pointer-sized, so the size of the struct differs between 32-bit
		/// and 64-bit processes.
		/// </summary>
		public IntPtr Next;
		public IntPtr Reserved;
	}
}
