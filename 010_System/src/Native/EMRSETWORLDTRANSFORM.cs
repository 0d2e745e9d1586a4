namespace System.Native
{
	/// <summary>
	/// Replaces the transform outright, unlike EMRMODIFYWORLDTRANSFORM, which combines with it.
	/// </summary>
	public struct EMRSETWORLDTRANSFORM
	{
		public EMR emr;
		public XFORM xform;	// The transform to set the world space to page space
	}
}
