namespace System.Native
{
	/// <summary>
	/// Expected nSize is 24: 8-byte header plus a 16-byte RECT.
	/// </summary>
	public struct EMRELLIPSE
	{
		public EMR emr;
		public RECT rclBox;		// Inclusive-inclusive bounding rectangle
	}
}
