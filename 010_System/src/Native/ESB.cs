/*
 * Aliased values: DISABLE_LEFT and DISABLE_UP are both 1, and DISABLE_BOTH, 3, is their union with
 * 2.
 */
namespace System.Native
{
	public enum ESB
	{
		ENABLE_BOTH			= 0x0000,
		DISABLE_LEFT		= 0x0001,
		DISABLE_UP			= 0x0001,
		DISABLE_RIGHT		= 0x0002,
		DISABLE_DOWN		= 0x0002,
		DISABLE_BOTH		= 0x0003,
		DISABLE_LTUP		= DISABLE_LEFT,
		DISABLE_RTDN		= DISABLE_RIGHT,
	}
}
