/*
 * The header is followed by a palette handle index and an inline LOGPALETTE value.
 */
namespace System.Native
{
	public struct EMRCREATEPALETTE
	{
		public EMR emr;
		public int ihPal;
		public LOGPALETTE lgpl;
	}
}
