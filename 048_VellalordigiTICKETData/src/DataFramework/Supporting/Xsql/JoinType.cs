namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Describes the type of join between two tables</summary>
    internal enum JoinType {
        /// <summary>Only rows matching in both tables</summary>
        Inner,
        /// <summary>All rows of the left table with matching rows of the right table</summary>
        LeftOuter,
        /// <summary>All rows of the right table with matching rows of the left table</summary>
        RightOuter,
        /// <summary>All rows of both tables</summary>
        FullOuter
    }

}
