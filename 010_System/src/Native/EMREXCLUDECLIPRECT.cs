/*
 * The header is followed by a single RECT and nothing else.
 */
namespace System.Native
{
	public struct EMREXCLUDECLIPRECT
	{
		public EMR emr;
		public RECT rclClip;
	}
}
