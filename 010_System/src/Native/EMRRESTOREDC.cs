/*
 * The header is followed by one int field; the record has no variable part.
 */
namespace System.Native
{
	public struct EMRRESTOREDC
	{
		public EMR emr;
		public int iRelative;
	}
}
