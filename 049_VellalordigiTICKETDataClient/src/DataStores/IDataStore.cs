/*
 * Describes a store, configured by a connection string, that returns one table per object type.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System;

    internal interface IDataStore
    {
        string ConnectionString { get; set; }

        ITable GetTable(Type objectType, params Type[] knownTypes);
    }
}
