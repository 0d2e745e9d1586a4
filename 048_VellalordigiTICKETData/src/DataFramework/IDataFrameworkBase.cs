using System;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Least an object must offer to be stored, cached and printed: a key, XML and the date it last
    /// changed.
    /// </summary>
    public interface IDataFrameworkBase : IDatabaseObject, Utilities.Xml.IXmlConvertiblePrint
    {
        DateTime ModifiedDate { get; }
    }
}
