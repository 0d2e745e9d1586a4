namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {

    /// <summary>Describes the type of binary-based condition to be compared in a predicate</summary>
    public enum BinaryConditionType {
        /// <summary>Source is Equal to Target</summary>
        Equal,
        /// <summary>Source is Not equal to Target</summary>
        NotEqual,
        /// <summary>Source is Like Target</summary>
        Like,
        /// <summary>Source is Not like Target</summary>
        NotLike,
        /// <summary>Source is Greater than Target</summary>
        GreaterThan,
        /// <summary>Source is Greater than or Equal to Target</summary>
        GreaterThanEqual,
        /// <summary>Source is Less than Target</summary>
        LessThan,
        /// <summary>Source is Less than or Equal to Target</summary>
        LessThanEqual,
        /// <summary>Source is In a set of Targets</summary>
        In,
        /// <summary>Source is Not in a set of Targets</summary>
        NotIn
    }

}
