namespace System.Native
{
	/// <summary>
	/// A single flags word after the header makes the record 12 bytes.
	/// </summary>
	public struct EMRSETMAPPERFLAGS
	{
		public EMR emr;
		public int dwFlags;		// Specifies policy for substituting fonts
	}
}
