/*
 * Three exclusive values, not flags: DISABLE 0, ENABLE 1, HANDSHAKE 2.
 */
namespace System.Native
{
	public enum DTR_CONTROL
	{
		DISABLE				= 0x00000000,
		ENABLE				= 0x00000001,
		HANDSHAKE			= 0x00000002,
	}
}
