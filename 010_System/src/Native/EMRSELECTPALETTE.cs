namespace System.Native
{
	public struct EMRSELECTPALETTE
	{
		public EMR emr;
		/// <summary>
		/// Refers to an index created by an earlier EMRCREATEPALETTE record.
		/// </summary>
		public int ihPal;		// PalEntry handle index
	}
}
