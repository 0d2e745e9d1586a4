namespace System.Native
{
	public struct EMRSETTEXTCOLOR
	{
		public EMR emr;
		/// <summary>
		/// Applies to text records that follow, until another color record.
		/// </summary>
		public COLORREF crColor;	// COLORREF structure for new text color
	}
}
