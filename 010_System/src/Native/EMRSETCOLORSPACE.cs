namespace System.Native
{
	public struct EMRSETCOLORSPACE
	{
		public EMR emr;
		/// <summary>
		/// Matches the ihCS index assigned by EMRCREATECOLORSPACEW.
		/// </summary>
		public int ihCS;		// Color Space handle index
	}
}
