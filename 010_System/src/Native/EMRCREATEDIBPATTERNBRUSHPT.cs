namespace System.Native
{
	public struct EMRCREATEDIBPATTERNBRUSHPT
	{
		public EMR emr;
		public int ihBrush;			// Brush handle index
		public int iUsage;			// Which color table
		/// <summary>
		/// Measured in bytes from the record start; bitmap data follows these fields.
		/// </summary>
		public int offBmi;			// Location of the BITMAPINFO structure
		public int cbBmi;			// Size of the info structure
		public int offBits;			// Location of the bitmap bits
		public int cbBits;			// Size of the bitmaps bits
	}
}
