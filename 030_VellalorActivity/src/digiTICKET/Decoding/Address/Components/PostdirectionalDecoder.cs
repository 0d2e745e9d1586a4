/*
 * Directional decoder for the position after the street name: it turns on the suffix-sibling
 * check, and when forced it accepts any range with no suffix token.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal class PostdirectionalDecoder : DirectionalDecoder
    {
        protected override bool IsAfterStreetName => true;

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return !SuffixDecoder.ContainsSuffix(values, startIndex, length);
        }
    }
}
