/*
 * The header is followed by a single POINT offset.
 */
namespace System.Native
{
	public struct EMROFFSETCLIPRGN
	{
		public EMR emr;
		public POINT ptlOffset;
	}
}
