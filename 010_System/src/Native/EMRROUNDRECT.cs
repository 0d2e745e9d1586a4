namespace System.Native
{
	/// <summary>
	/// Header, box and corner size give a 32-byte record.
	/// </summary>
	public struct EMRROUNDRECT
	{
		public EMR emr;
		public RECT rclBox;		// Inclusive-exclusive bounding rectangle
		public SIZE szlCorner;		// Point of the corner ellipse
	}
}
