#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// TYPE:       Enum: WHDR
	// MANAGED:    Flags
	//----------------------
	[Flags]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	internal enum WHDR: int
	{
		/// <summary>
		/// DONE is set when a buffer is finished; PREPARED must stay set while the header is in
		/// use.
		/// </summary>
		DONE       = 0x00000001,  // done bit
		PREPARED   = 0x00000002,  // set if this header has been prepared
		BEGINLOOP  = 0x00000004,  // loop start block
		ENDLOOP    = 0x00000008,  // loop end block
		INQUEUE    = 0x00000010   // reserved for driver
	}
}
