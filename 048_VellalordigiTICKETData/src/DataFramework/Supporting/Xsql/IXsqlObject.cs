namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines the interface required for this framework to be able to serialize an Xsql Object to XML</summary>
    public interface IXsqlObject : IXmlConvertible {
        /// <summary>Gets the evaluated value of the object for use within queries</summary>
        string Value { get; }
    }

}
