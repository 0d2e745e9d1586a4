/*
 * The common EMR header comes first, followed by a center point, a radius, and float start and
 * sweep angles.
 */
namespace System.Native
{
	public struct EMRANGLEARC
	{
		public EMR emr;
		public POINT ptlCenter;
		public int nRadius;
		public float eStartAngle;
		public float eSweepAngle;
	}
}
