/*
 * The header is followed by a palette handle index and an entry count.
 */
namespace System.Native
{
	public struct EMRRESIZEPALETTE
	{
		public EMR emr;
		public int ihPal;
		public int cEntries;
	}
}
