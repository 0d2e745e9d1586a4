/*
 * Address component context that turns its matched raw tokens into one value through
 * DecoderHelper.MergeReversedValues. Both constructors only forward to the base, and the second
 * one adds an explicit required flag.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal class AddressComponentContext : ComponentContext<AddressComponent>
    {
        public AddressComponentContext(
            ObjectContext<AddressComponent> parentContext, AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder)
            : base(parentContext, component, decoder)
        { }

        public AddressComponentContext(
            ObjectContext<AddressComponent> parentContext, AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder, bool isRequired)
            : base(parentContext, component, decoder, isRequired)
        { }

        /// <summary>
        /// The merged string becomes the component's value, and no token is normalized here.
        /// </summary>
        protected override string GetValue(string[] rawValues)
        {
            return DecoderHelper.MergeReversedValues(rawValues);
        }
    }
}
