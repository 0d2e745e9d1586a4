/*
 * Static lookup that maps one manufacturing-plant character of a VIN to a text result through
 * TryGetValue.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
    internal static class VinManufacturingPlantLookup
    {
        #region Internal Methods

        internal static bool TryGetValue(char manufacturingPlantCode, out string result)
        {
            result = null;

            return false;
        }

        #endregion
    }
}
