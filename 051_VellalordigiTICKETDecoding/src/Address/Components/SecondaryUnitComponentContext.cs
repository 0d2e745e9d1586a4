/*
 * Secondary unit context built on the multi-valued base: GetValue merges the raw values with
 * DecoderHelper.MergeReversedValues, and the base Value setter then splits that string on the
 * multi-value delimiter into Values.
 */
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
  internal class SecondaryUnitComponentContext : MultiValuedComponentContext<AddressComponent>
  {
    #region Constructors (public)

    public SecondaryUnitComponentContext(ObjectContext<AddressComponent> parentContext, AddressComponent component, ComponentContextDecoder<AddressComponent> decoder)
      : base(parentContext, component, decoder)
    {
    }

    public SecondaryUnitComponentContext(ObjectContext<AddressComponent> parentContext, AddressComponent component, ComponentContextDecoder<AddressComponent> decoder, bool isRequired)
      : base(parentContext, component, decoder, isRequired)
    {
    }

    #endregion

    #region Methods (Protected)

    /// <summary>
    /// Same merge as AddressComponentContext; only the base class differs.
    /// </summary>
    protected override string GetValue(string[] rawValues)
    {
      return DecoderHelper.MergeReversedValues(rawValues);
    }

    #endregion
  }
}
