namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    class PredirectionalDecoder : DirectionalDecoder
    {
        #region DirectionalDecoder Members

        // Predirectionals precede street name.
        protected override bool IsAfterStreetName
        {
            get { return false; }
        }

        // Don't force invalid if it is followed by a street name --
        // that is, a predirectional should only be the last thing
        // before a street name, if it is a street name at all.

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, 
            int startIndex, int length)
        {
            // Skips the first value, the directional itself, and checks the remaining length - 1
            // values. A span of one checks nothing, so it is forced valid unless
            // ContainsStreetName says otherwise for an empty span.
            return !StreetNameDecoder.ContainsStreetName(values, startIndex + 1, length - 1);
        }

        #endregion
    }
}
