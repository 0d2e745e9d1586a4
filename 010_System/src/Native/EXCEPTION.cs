/*
 * Exception status codes are kept as uint so that values at or above 0x80000000 fit without casts.
 * The top two bits give the severity: 0xC0000000 codes such as ACCESS_VIOLATION are errors, while
 * 0x80000000 codes such as BREAKPOINT, SINGLE_STEP and GUARD_PAGE are warnings. These are not
 * flags, so compare whole values.
 */
namespace System.Native
{
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/debug/base/getthreadcontext.asp
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/debug/base/setthreadcontext.asp
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/debug/base/wow64_getthreadcontext.asp
	public enum EXCEPTION : uint
	{
		ACCESS_VIOLATION            = 0xC0000005,
		ARRAY_BOUNDS_EXCEEDED       = 0xC000008C,
		BREAKPOINT                  = 0x80000003,
		DATATYPE_MISALIGNMENT       = 0x80000002,
		/// <summary>
		/// The FLT_ codes run consecutively from 0xC000008D to 0xC0000093, and the INT_ codes
		/// continue at 0x94 and 0x95.
		/// </summary>
		FLT_DENORMAL_OPERAND        = 0xC000008D,
		FLT_DIVIDE_BY_ZERO          = 0xC000008E,
		FLT_INEXACT_RESULT          = 0xC000008F,
		FLT_INVALID_OPERATION       = 0xC0000090,
		FLT_OVERFLOW                = 0xC0000091,
		FLT_STACK_CHECK             = 0xC0000092,
		FLT_UNDERFLOW               = 0xC0000093,
		ILLEGAL_INSTRUCTION         = 0xC000001D,
		IN_PAGE_ERROR               = 0xC0000006,
		INT_DIVIDE_BY_ZERO          = 0xC0000094,
		INT_OVERFLOW                = 0xC0000095,
		INVALID_DISPOSITION         = 0xC0000026,
		NONCONTINUABLE_EXCEPTION    = 0xC0000025,
		PRIV_INSTRUCTION            = 0xC0000096,
		SINGLE_STEP                 = 0x80000004,
		STACK_OVERFLOW              = 0xC00000FD,
		GUARD_PAGE                  = 0x80000001,
		INVALID_HANDLE              = 0xC0000008,
		POSSIBLE_DEADLOCK           = 0xC0000194,
	}
}
