/*
 * Embeds an EXCEPTION_RECORD by value, followed by dwFirstChance as a uint.
 */
namespace System.Native
{
	public struct EXCEPTION_DEBUG_INFO
	{
		public EXCEPTION_RECORD ExceptionRecord;
		public uint dwFirstChance;
	}
}
