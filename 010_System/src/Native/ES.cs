/*
 * Style bits in a uint; because LEFT is 0, masking style with it always yields 0, so alignment is
 * read by comparing (style & 0x3) to LEFT, CENTER or RIGHT.
 */
using System;
namespace System.Native
{
	[Flags]
	public enum ES : uint
	{
		LEFT		= 0x0000,
		CENTER		= 0x0001,
		RIGHT		= 0x0002,
		MULTILINE	= 0x0004,
		UPPERCASE	= 0x0008,
		LOWERCASE	= 0x0010,
		PASSWORD	= 0x0020,
		AUTOVSCROLL	= 0x0040,
		AUTOHSCROLL	= 0x0080,
		NOHIDESEL	= 0x0100,
		OEMCONVERT	= 0x0400,
		READONLY	= 0x0800,
		WANTRETURN	= 0x1000,
		NUMBER		= 0x2000,
		TABSTOP		= 0x00010000,
	}
}
