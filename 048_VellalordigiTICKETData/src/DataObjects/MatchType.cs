namespace Vellalor.digiTICKET.Data.DataObjects {

    /// <summary>Defines the resulting match type.</summary>
    /// <remarks>Members are ranked weakest to strongest: results are sorted by descending value.</remarks>
    public enum MatchType {
        /// <summary>There was a definitive non-match of the given search parameters.</summary>
        None,
        /// <summary>There was a partial match of the given search parameters.</summary>
        Possible,
        /// <summary>Some of the given search parameters match.</summary>
        Close,
        /// <summary>One of two identifying criteria matches.</summary>
        Probable,
        /// <summary>The given search parameters match.</summary>
        Match,
        /// <summary>There was an exact absolute perfect match of the given search parameters.</summary>
        Exact
    }

}
