namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines an interface for a unary condition</summary>
    public interface IUnaryCondition : ICondition, IXmlConvertible {
        /// <summary>Gets the type of unary condition</summary>
        UnaryConditionType ConditionType { get; }
        /// <summary>Gets or sets the source value</summary>
        IXsqlValue Source { get; set; }
    }

}
