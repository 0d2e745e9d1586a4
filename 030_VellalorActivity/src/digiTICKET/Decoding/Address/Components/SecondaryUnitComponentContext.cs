/*
 * Secondary-unit context built on MultiValuedComponentContext that reduces its raw tokens to one
 * string through DecoderHelper.MergeReversedValues.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal class SecondaryUnitComponentContext : MultiValuedComponentContext<AddressComponent>
    {
        public SecondaryUnitComponentContext(
            ObjectContext<AddressComponent> parentContext, AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder)
            : base(parentContext, component, decoder)
        { }

        public SecondaryUnitComponentContext(
            ObjectContext<AddressComponent> parentContext, AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder, bool isRequired)
            : base(parentContext, component, decoder, isRequired)
        { }

        /// <summary>
        /// Both constructors only forward to the base, and the merged value is returned without any
        /// per-token change.
        /// </summary>
        protected override string GetValue(string[] rawValues)
        {
            return DecoderHelper.MergeReversedValues(rawValues);
        }
    }
}
