/*
 * Plain codes, not flags: nearby values such as ERRSPACE 0x500 and MAXTEXT 0x501 must be compared
 * whole.
 */
namespace System.Native
{
	public enum EN
	{
		SETFOCUS	= 0x100,
		KILLFOCUS	= 0x200,
		CHANGE		= 0x300,
		UPDATE		= 0x400,
		ERRSPACE	= 0x500,
		MAXTEXT		= 0x501,
		HSCROLL		= 0x601,
		VSCROLL		= 0x602,

		ALIGN_LTR_EC               = 0x700,
        ALIGN_RTL_EC               = 0x701,
	}
}
