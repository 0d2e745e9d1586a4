/*
 * Each style combines two bits within the low nibble; RAISED (0x5) and SUNKEN (0xA) are bitwise
 * complements there.
 */
using System;
namespace System.Native
{
	[Flags]
	public enum EDGE : uint
	{
		RAISED			= 0x0005,
		SUNKEN			= 0x000A,
		ETCHED			= 0x0006,
		BUMP			= 0x0009,
	}
}
