/*
 * The header is followed by a start point, a COLORREF and an integer mode.
 */
namespace System.Native
{
	public struct EMREXTFLOODFILL
	{
		public EMR emr;
		public POINT ptlStart;
		public COLORREF crColor;
		public int iMode;
	}
}
