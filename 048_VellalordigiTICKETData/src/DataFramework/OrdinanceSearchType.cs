namespace Vellalor.digiTICKET.Data.DataFramework {
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines a type of ordinance search that is to be executed.</summary>
    public enum OrdinanceSearchType {
        /// <summary>
        /// Members are numbered by position, so inserting a member before Both changes its numeric
        /// value.
        /// </summary>
        OrdinanceName,
        OrdinanceDescription,
        Both
    }
    
}
