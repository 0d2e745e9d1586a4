/*
 * Unlike the EMR records, this has no EMR header: signature and version, then data size and
 * offset.
 */
namespace System.Native
{
	public struct EMRFORMAT
	{
		public int dSignature;
		public int nVersion;
		public int cbData;
		public int offData;
	}
}
