/*
 * USEFONTINFO is 0xffff, so its bits already include both LEFTMARGIN and RIGHTMARGIN.
 */
using System;
namespace System.Native
{
	[Flags]
	public enum EC
	{
		LEFTMARGIN		= 0x0001,
		RIGHTMARGIN		= 0x0002,
		USEFONTINFO		= 0xffff,
	}
}
