namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines an interface for a ternary condition</summary>
    public interface ITernaryCondition : ICondition, IXmlConvertible {
        /// <summary>Gets the type of ternary condition</summary>
        TernaryConditionType ConditionType { get; }
        /// <summary>Gets or sets the source value</summary>
        IXsqlValue Source { get; set; }
        /// <summary>Gets the collection of target values</summary>
        IMultiValue Targets { get; }
    }

}
