namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Logical operators used for bitwise operations.</summary>
    public enum BitwiseOperator {
        /// <summary>Sets figure to &quot;1&quot; if bits are present in source and present in target.</summary>
        And,
        /// <summary>Sets figure to &quot;1&quot; if bits are present in source or present in target.</summary>
        Or
    }

}
