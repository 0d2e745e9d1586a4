namespace Vellalor.digiTICKET.Data.DataFramework
{
    /// <summary>
    /// Lookup kept on the server; the client loads it and may not save it (devices and officers
    /// aside, see DataStore.EnsureCanSave).
    /// </summary>
    public interface IDataFrameworkServerLookup : IDataFrameworkBase
    {
    }
}
