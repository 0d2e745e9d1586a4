/*
 * Debug event codes numbered consecutively from 1 to 9 in a uint; these are not flags, so compare
 * each value whole rather than masking.
 */
namespace System.Native
{
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/debug/base/debug_event_codes.asp
	public enum DebugEventType : uint
	{
		EXCEPTION_DEBUG_EVENT		= 0x00000001,
		CREATE_THREAD_DEBUG_EVENT	= 0x00000002,
		CREATE_PROCESS_DEBUG_EVENT	= 0x00000003,
		EXIT_THREAD_DEBUG_EVENT		= 0x00000004,
		EXIT_PROCESS_DEBUG_EVENT	= 0x00000005,
		LOAD_DLL_DEBUG_EVENT		= 0x00000006,
		UNLOAD_DLL_DEBUG_EVENT		= 0x00000007,
		OUTPUT_DEBUG_STRING_EVENT	= 0x00000008,
		RIP_EVENT					= 0x00000009,
	}
}
