namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Describes the type of unary-based condition to be compared in a predicate</summary>
    public enum UnaryConditionType {
        /// <summary>Source value is a NULL value</summary>
        IsNull,
        /// <summary>Source value is not a NULL value</summary>
        IsNotNull
    }

}
