namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines an interface for a value within an Xsql statement</summary>
    public interface IXsqlValue : IXsqlObject, IXmlConvertible {
        /// <summary>Gets an alias for the associated value</summary>
        string Alias { get; }
    }

}
