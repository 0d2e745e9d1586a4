/*
 * Always reports no plant: every code sets result to null and returns false.
 */
namespace Vellalor.Activity.belsaTro.Decoding.Vin
{
	internal static class VinManufacturingPlantLookup
	{
		internal static bool TryGetValue(char manufacturingPlantCode, out string result)
		{
			result = null;
			return false;
		}
	}
}
