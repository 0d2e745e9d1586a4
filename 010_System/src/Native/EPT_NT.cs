/*
 * Status codes as uint with the top two bits set, as in 0xC0020034, which marks them as error
 * severity.
 */
namespace System.Native
{
	public enum EPT_NT : uint
	{
		INVALID_ENTRY          = 0xC0020034,
		CANT_PERFORM_OP        = 0xC0020035,
		NOT_REGISTERED         = 0xC0020036,
	}
}
