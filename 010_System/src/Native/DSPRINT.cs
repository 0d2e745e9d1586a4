/*
 * Combinable bit flags in a uint; PENDING occupies the highest bit, 0x80000000.
 */
using System;
namespace System.Native
{
	[Flags]
	public enum DSPRINT : uint
	{
		PUBLISH				= 0x00000001,
		UPDATE				= 0x00000002,
		UNPUBLISH			= 0x00000004,
		REPUBLISH			= 0x00000008,
		PENDING				= 0x80000000,
	}
}
