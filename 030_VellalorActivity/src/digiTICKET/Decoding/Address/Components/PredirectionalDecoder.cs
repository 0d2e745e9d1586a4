/*
 * Directional decoder for the position before the street name: when forced, it accepts a range
 * unless the tokens after its first one contain a street name.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal class PredirectionalDecoder : DirectionalDecoder
    {
        protected override bool IsAfterStreetName => false;

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return !StreetNameDecoder.ContainsStreetName(values, (startIndex + 1), (length - 1));
        }
    }
}
