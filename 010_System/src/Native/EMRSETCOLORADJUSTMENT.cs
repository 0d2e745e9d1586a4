/*
 * The header is followed by an inline COLORADJUSTMENT value.
 */
namespace System.Native
{
	public struct EMRSETCOLORADJUSTMENT
	{
		public EMR emr;
		public COLORADJUSTMENT ColorAdjustment;
	}
}
