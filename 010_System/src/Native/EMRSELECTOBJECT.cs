namespace System.Native
{
	public struct EMRSELECTOBJECT
	{
		public EMR emr;
		/// <summary>
		/// Indices with the high bit set denote stock objects, not table entries.
		/// </summary>
		public int ihObject;		// Object handle index
	}
}
