namespace System.Native
{
	public struct EMRSETPALETTEENTRIES
	{
		public EMR emr;
		public int ihPal;
		public int iStart;
		/// <summary>
		/// Example: iStart 4 and cEntries 3 update palette entries 4, 5 and 6.
		/// </summary>
		public int cEntries;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
		public PALETTEENTRY[] aPalEntries;		// The peColorFlags fields must be initialized as zero
	}
}
