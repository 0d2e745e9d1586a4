namespace System.Native
{
	/// <summary>
	/// Every record type here begins with this header, so it must stay first.
	/// </summary>
	public struct EMR
	{
		public int iType;			// Enhanced metafile record type
		public int nSize;			// Length of the record in bytes.
									// This must be a multiple of 4.
	}
}
