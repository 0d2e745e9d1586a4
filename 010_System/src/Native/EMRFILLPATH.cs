/*
 * The header is followed by a single bounding RECT; the record carries no other data.
 */
namespace System.Native
{
	public struct EMRFILLPATH
	{
		public EMR emr;
		public RECT rclBounds;			// Inclusive-inclusive
	}
}
