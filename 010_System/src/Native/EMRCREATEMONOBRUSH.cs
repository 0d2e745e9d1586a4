/*
 * The same field sequence as EMRCREATEDIBPATTERNBRUSHPT: header, brush index, usage, then offset
 * and size pairs.
 */
namespace System.Native
{
	public struct EMRCREATEMONOBRUSH
	{
		public EMR emr;
		public int ihBrush;
		public int iUsage;
		public int offBmi;
		public int cbBmi;
		public int offBits;
		public int cbBits;
	}
}
