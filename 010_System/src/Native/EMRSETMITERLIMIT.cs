namespace System.Native
{
	/// <summary>
	/// The limit is a float; replacing it with int would misread the bits.
	/// </summary>
	public struct EMRSETMITERLIMIT
	{
		public EMR emr;
		public float eMiterLimit;	// New miter length, in units of notional page coordinates
	}
}
