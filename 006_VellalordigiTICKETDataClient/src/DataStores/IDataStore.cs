/*
 * A data store with a settable connection string that gives a table per object type.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    internal interface IDataStore {
        string ConnectionString { get; set; }

        ITable GetTable(System.Type objectType, params Type[] knownTypes);
    }
}
