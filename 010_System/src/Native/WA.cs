namespace System.Native
{
	//----------------------
	// SECTION:    ARGUMENT: WParam,
	// TYPE:       Enum: WA,
	// MANAGED:    WPARAM Enum
	// UNMANAGED:  WPARAM Int
	//----------------------
	public enum WA : int
	{
		/// <summary>
		/// This is the low word of the wParam; the caller masks off the high word before comparing
		/// against these values.
		/// </summary>
		INACTIVE    = 0x00,
		ACTIVE      = 0x01,
		CLICKACTIVE = 0x02
	}
}
