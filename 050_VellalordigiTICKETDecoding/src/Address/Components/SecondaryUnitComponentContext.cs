/*
 * Gives the secondary-unit address component a context derived from MultiValuedComponentContext
 * rather than the plain ComponentContext. Both constructors pass straight to the base, one of them
 * with an isRequired flag. The only override builds the value by joining raw tokens with
 * DecoderHelper.MergeReversedValues.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    internal class SecondaryUnitComponentContext : MultiValuedComponentContext<AddressComponent>
    {
        public SecondaryUnitComponentContext(
            ObjectContext<AddressComponent> parentContext,
            AddressComponent component,
            ComponentContextDecoder<AddressComponent> decoder)
            : base(parentContext, component, decoder)
        {
        }

        public SecondaryUnitComponentContext(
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
