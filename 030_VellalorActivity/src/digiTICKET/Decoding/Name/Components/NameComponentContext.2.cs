/*
 * A ComponentContext for name components whose value is the raw words merged by
 * DecoderHelper.MergeValues, the same merge the name decoders use when normalising. Both
 * constructors only forward to the base, and the second also passes whether the component is
 * required.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class NameComponentContext : ComponentContext<NameComponent>
    {
        #region Constructors and Destructors (2)

        public NameComponentContext(ObjectContext<NameComponent> parentContext, NameComponent component, ComponentContextDecoder<NameComponent> decoder)
            : base(parentContext, component, decoder)
        { }

        public NameComponentContext(ObjectContext<NameComponent> parentContext, NameComponent component, ComponentContextDecoder<NameComponent> decoder, bool isRequired)
            : base(parentContext, component, decoder, isRequired)
        { }

        #endregion Constructors and Destructors

        #region Methods (1)

        protected override string GetValue(string[] rawValues)
        {
            return DecoderHelper.MergeValues(rawValues);
        }

        #endregion Methods
    }
}
