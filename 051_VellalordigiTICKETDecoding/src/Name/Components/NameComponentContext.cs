/*
 * Component context for name parts; both constructors forward to the base unchanged, and the
 * isRequired overload passes that flag through. Its only behavior of its own is building the
 * component value from the raw words with DecoderHelper.MergeValues.
 */
using Vellalor.digiTICKET.Decoding.Address;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
	internal class NameComponentContext: ComponentContext<NameComponent>
	{
		public NameComponentContext(ObjectContext<NameComponent> parentContext, NameComponent component, ComponentContextDecoder<NameComponent> decoder)
			:base(parentContext, component, decoder)
		{
		}

		public NameComponentContext(ObjectContext<NameComponent> parentContext, NameComponent component, ComponentContextDecoder<NameComponent> decoder, bool isRequired)
			:base(parentContext, component, decoder, isRequired)
		{
		}

		protected override string GetValue(string[] rawValues)
		{
			return DecoderHelper.MergeValues(rawValues);
		}
	}
}
