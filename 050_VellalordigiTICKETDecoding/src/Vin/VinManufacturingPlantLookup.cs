/*
 * Every TryGetValue call, whatever character it gets, sets the result to null and returns false.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
    /// <summary>
    /// VIN Manufacturing Plant Lookup
    /// </summary>
    internal static class VinManufacturingPlantLookup
    {
        internal static bool TryGetValue(char manufacturingPlantCode, out string result)
        {
            result = null;
            return false;
        }
    }
}
