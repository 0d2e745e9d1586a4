namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines an interface for a binary condition</summary>
    public interface IBinaryCondition : ICondition, IXmlConvertible {
        /// <summary>Gets the type of binary condition</summary>
        BinaryConditionType ConditionType { get; }
        /// <summary>Gets or sets the source value</summary>
        IXsqlValue Source { get; set; }
        /// <summary>Gets or sets the target value</summary>
        IXsqlValue Target { get; set; }
    }

}
