namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Describes the type of ternary-based condition to be compared in a predicate</summary>
    public enum TernaryConditionType {
        /// <summary>Source value is Between two Target values</summary>
        Between,
        /// <summary>Source value is Not Between two Target values</summary>
        NotBetween
    }

}
