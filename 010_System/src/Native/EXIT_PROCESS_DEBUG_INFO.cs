/*
 * Holds only the exit code, as an unsigned 32-bit value.
 */
namespace System.Native
{
	public struct EXIT_PROCESS_DEBUG_INFO
	{
		public uint dwExitCode;
	}
}
