namespace System.Native
{
	//----------------------
	// SECTION:    ARGUMENT: WindowsMessage.SIZE, WParam,
	// TYPE:       Enum: WINDOW_SIZE,
	// MANAGED:    WPARAM
	// UNMANAGED:  WPARAM
	//----------------------
	public enum WINDOW_SIZE : int
	{
		/// <summary>
		/// These values come from the wParam of the SIZE message; MAXSHOW and MAXHIDE refer to
		/// other windows, not this one.
		/// </summary>
		RESTORED  = 0,
		MINIMIZED = 1,
		MAXIMIZED = 2,
		MAXSHOW = 3,
		MAXHIDE = 4
	}
}
