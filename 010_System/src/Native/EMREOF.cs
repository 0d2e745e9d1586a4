namespace System.Native
{
	/// <summary>
	/// Fixed part is 20 bytes; palette entries sit between offPalEntries and nSizeLast.
	/// </summary>
	public struct EMREOF
	{
		public EMR emr;
		public int nPalEntries;		// Number of palette entries
		public int offPalEntries;	// Offset to the palette entries
		public int nSizeLast;		// Same as nSize and must be the last DWORD
									// of the record.  The palette entries,
									// if exist, precede this field.
	}
}
