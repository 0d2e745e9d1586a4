/*
 * Wraps one address component in a context tied to its parent object context and decoder, handing
 * all construction to the base ComponentContext. The one behaviour it adds is building the
 * component's value by joining its raw tokens with DecoderHelper.MergeReversedValues.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    internal class AddressComponentContext : ComponentContext<AddressComponent>
    {
        public AddressComponentContext(
            ObjectContext<AddressComponent> parentContext,
            AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder)
            : base(parentContext, component, decoder)
        {
        }

        /// <summary>
        /// isRequired goes straight to the base; the three-argument overload leaves it to the base
        /// default.
        /// </summary>
        public AddressComponentContext(
            ObjectContext<AddressComponent> parentContext,
            AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder,
            Boolean isRequired)
            : base(parentContext, component, decoder, isRequired)
        {
        }

        protected override String GetValue(String[] rawValues)
        {
            return DecoderHelper.MergeReversedValues(rawValues);
        }
    }
}
