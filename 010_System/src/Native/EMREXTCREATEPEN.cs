/*
 * Pen index and bitmap offset and size pairs, then an inline EXTLOGPEN32 ends the structure.
 */
namespace System.Native
{
	public struct EMREXTCREATEPEN
	{
		public EMR emr;
		public int ihPen;
		public int offBmi;
		public int cbBmi;
		public int offBits;
		public int cbBits;
		public EXTLOGPEN32 elp;
	}
}
