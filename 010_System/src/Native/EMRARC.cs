namespace System.Native
{
	/// <summary>
	/// Record is 40 bytes: 8 header, 16 box, two 8-byte points.
	/// </summary>
	public struct EMRARC
	{
		public EMR emr;
		public RECT rclBox;			// Inclusive-inclusive bounding rectangle
		public POINT ptlStart;		// Starting point of the arc
		public POINT ptlEnd;		// Ending point of the arc
	}
}
