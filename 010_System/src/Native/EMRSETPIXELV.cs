namespace System.Native
{
	/// <summary>
	/// Sets one pixel only; no brush or pen state is involved.
	/// </summary>
	public struct EMRSETPIXELV
	{
		public EMR emr;
		public POINT ptlPixel;		// Logical coordinates of the position in the bitmap to be set
		public COLORREF crColor;		// Color specifier; may not be a palette index
	}
}
