/*
 * The header is followed by a single POINT; the record carries nothing else.
 */
namespace System.Native
{
	public struct EMRLINETO
	{
		public EMR emr;
		public POINT ptl;
	}
}
