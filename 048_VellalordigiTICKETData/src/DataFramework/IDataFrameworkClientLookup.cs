namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Lookup the client keeps in its local cache.
    /// </summary>
    public interface IDataFrameworkClientLookup : IDataFrameworkBase
    {
    }
}
