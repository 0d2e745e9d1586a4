namespace System.Native
{
	public struct EMRMODIFYWORLDTRANSFORM
	{
		public EMR emr;
		public XFORM xform;
		/// <summary>
		/// Mode decides whether xform multiplies the current transform or resets it.
		/// </summary>
		public int iMode;			// Specifies how to modify the transform
	}
}
