/*
 * Negative notification codes written as zero minus an offset, so FORMATQUERY is -742;
 * DATETIMECHANGE (-759) is listed out of numeric order.
 */
namespace System.Native
{
	public enum DTN
	{
		FORMATQUERY			= (0-742),
		FORMAT				= (0-743),
		WMKEYDOWN			= (0-744),
		USERSTRING			= (0-745),
		DATETIMECHANGE		= (0-759),
		CLOSEUP				= (0-753),
		DROPDOWN			= (0-754),
	}
}
