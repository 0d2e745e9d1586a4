/*
 * Header, bounds, graphics mode and x and y scale floats, then one inline EMRTEXT.
 */
namespace System.Native
{
	public struct EMREXTTEXTOUTA
	{
		public EMR emr;
		public RECT rclBounds;
		public int iGraphicsMode;
		public float exScale;
		public float eyScale;
		public EMRTEXT emrtext;
	}
}
