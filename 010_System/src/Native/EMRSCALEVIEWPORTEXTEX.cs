/*
 * Numerator and denominator pairs per axis; for example, xNum 2 over xDenom 1 doubles the x
 * extent.
 */
namespace System.Native
{
	public struct EMRSCALEVIEWPORTEXTEX
	{
		public EMR emr;
		public int xNum, xDenom;
		public int yNum, yDenom;
	}
}
