namespace System.Native
{
	/// <summary>
	/// Governs the direction in which later EMRARC records are drawn.
	/// </summary>
	public struct EMRSETARCDIRECTION
	{
		public EMR emr;
		public int iArcDirection;	// AD_COUNTERCLOCKWISE or AD_CLOCKWISE
	}
}
