namespace System.Native
{
	public struct EMRSETVIEWPORTORGEX
	{
		public EMR emr;
		/// <summary>
		/// Device-unit origin; the window origin maps to this point.
		/// </summary>
		public POINT ptlOrigin;		// Specifies the x- and y-coordinates
	}
}
