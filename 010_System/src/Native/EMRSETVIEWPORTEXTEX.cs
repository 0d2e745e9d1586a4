namespace System.Native
{
	public struct EMRSETVIEWPORTEXTEX
	{
		public EMR emr;
		/// <summary>
		/// Only isotropic and anisotropic mapping modes use it; other modes ignore it.
		/// </summary>
		public SIZE szlExtent;		// Specifies the x- and y-extents, in device units
	}
}
