namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    /// <summary>Defines a valid XSQL statement</summary>
    public interface IStatement {
        /// <summary>Gets the value for use in a statement</summary>
        string Value { get; }
    }

}
