namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Logical operators used to combine conditions.</summary>
    public enum LogicalOperator {
        /// <summary>Both conditions must hold.</summary>
        And,
        /// <summary>Either condition must hold.</summary>
        Or
    }

}
