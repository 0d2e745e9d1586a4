namespace System.Native
{
	public struct EMREXTCREATEFONTINDIRECTW
	{
		public EMR emr;
		public int ihFont;				// Font handle index
		/// <summary>
		/// Embedded by value; the W suffix marks wide-character font names.
		/// </summary>
		public EXTLOGFONT elfw;				// An extended logical font with font association
	}
}
