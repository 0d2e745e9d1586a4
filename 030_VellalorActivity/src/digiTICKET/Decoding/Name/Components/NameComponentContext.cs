/*
 * Binds one name component to its decoder inside a name context and passes every argument straight
 * to ComponentContext; the component is optional unless required is true.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class NameComponentContext : ComponentContext<NameComponent>
    {
        public NameComponentContext(ObjectContext<NameComponent> context, NameComponent component, ComponentContextDecoder<NameComponent> decoder, bool required = false) : base(context, component, decoder, required) { }
    }
}
