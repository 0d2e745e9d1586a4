/*
 * The header is followed by a pen handle index and an inline LOGPEN value.
 */
namespace System.Native
{
	public struct EMRCREATEPEN
	{
		public EMR emr;
		public int ihPen;
		public LOGPEN lopn;
	}
}
