namespace Vellalor.digiTICKET.Data.DataObjects {

    /// <summary>Defines the resulting match type.</summary>
    /// <remarks>The resulting MatchType enumeration is a simple three (3) finding type.</remarks>
    public enum MatchType {
        /// <summary>There was a definitive non-match of the given search parameters.</summary>
        None,
        /// <summary>There was a partial match of the given search parameters.</summary>
        Possible,
        /// <summary>There was an exact absolute perfect match of the given search parameters.</summary>
        Exact
    }

}
