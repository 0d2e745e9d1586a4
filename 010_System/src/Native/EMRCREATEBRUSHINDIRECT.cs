namespace System.Native
{
	public struct EMRCREATEBRUSHINDIRECT
	{
		public EMR emr;
		/// <summary>
		/// Index into the metafile handle table, not a live GDI handle.
		/// </summary>
		public int ihBrush;			// Brush handle index
		public LOGBRUSH32 lb;				// Brush attributes
	}
}
