namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Describes the order in which values are sorted</summary>
    public enum SortOrder {
        /// <summary>No sorting</summary>
        None,
        /// <summary>Lowest value first</summary>
        Ascending,
        /// <summary>Highest value first</summary>
        Descending
    }

}
