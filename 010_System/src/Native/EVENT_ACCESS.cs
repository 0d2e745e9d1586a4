/*
 * ALL_ACCESS, 0x001F0003, contains all six named bits plus an unnamed 0x1 bit.
 */
using System;
namespace System.Native
{
	[Flags]
	public enum EVENT_ACCESS : int
	{
		MODIFY_STATE        = 0x0002,
		ALL_ACCESS          = 0x001F0003,
        DELETE              = 0x010000,
        READ_CONTROL        = 0x020000,
        SYNCHRONIZE         = 0x100000,
        WRITE_DAC           = 0x040000,
        WRITE_OWNER         = 0x080000,
	}
}
