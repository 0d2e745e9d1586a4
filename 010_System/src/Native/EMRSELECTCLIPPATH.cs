namespace System.Native
{
	/// <summary>
	/// The clip path comes from the path built by preceding records.
	/// </summary>
	public struct EMRSELECTCLIPPATH
	{
		public EMR emr;
		public int iMode;			// Specifies how to combine the clip with the current clip
	}
}
