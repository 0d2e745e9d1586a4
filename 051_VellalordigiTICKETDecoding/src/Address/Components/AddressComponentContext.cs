/*
 * Single-valued address component context whose Value is built by handing the raw values to
 * DecoderHelper.MergeReversedValues; both constructors only forward to the base, and the second
 * also sets IsRequired.
 */
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
  internal class AddressComponentContext : ComponentContext<AddressComponent>
  {
    #region Constructors (Public)

    public AddressComponentContext(ObjectContext<AddressComponent> parentContext, AddressComponent component, ComponentContextDecoder<AddressComponent> decoder)
      : base(parentContext, component, decoder)
    {
    }

    public AddressComponentContext(ObjectContext<AddressComponent> parentContext, AddressComponent component, ComponentContextDecoder<AddressComponent> decoder, bool isRequired)
      : base(parentContext, component, decoder, isRequired)
    {
    }

    #endregion

    #region Methods (Protected)

    /// <summary>
    /// Runs whenever RawValues is set to a non-null array.
    /// </summary>
    protected override string GetValue(string[] rawValues)
    {
      return DecoderHelper.MergeReversedValues(rawValues);
    }

    #endregion
  }
}
