/*
 * Named int sizes; cast with (int) to use them in arithmetic.
 */
namespace System.Native
{
	//----------------------
	// SECTION:      Enum: WIZ,
	//----------------------
	public enum WIZ : int
	{
		CXDLG   = 276,
		CYDLG   = 140,
		CXBMP   = 80,
		BODYX   = 92,
		BODYCX  = 184,
	}
}
