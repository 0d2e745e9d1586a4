/*
 * A post-directional decoder that reuses the direction checks and reports a span as force-valid
 * only when SuffixDecoder finds no street suffix in it.
 */
namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    class PostdirectionalDecoder : DirectionalDecoder
    {
        protected override bool IsAfterStreetName
        {
            get { return true; }
        }

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return !SuffixDecoder.ContainsSuffix(values, startIndex, length);
        }
    }
}
