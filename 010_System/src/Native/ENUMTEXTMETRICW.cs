namespace System.Native
{
	public struct ENUMTEXTMETRICW
	{
		public NEWTEXTMETRICEX etmNewTextMetricEx;	// Specifies an extended font description
		/// <summary>
		/// Follows the metrics inline; AXESLIST's size fixes the struct's total size.
		/// </summary>
		public AXESLIST etmAxesList;					// Specifies information about the axes
	}
}
