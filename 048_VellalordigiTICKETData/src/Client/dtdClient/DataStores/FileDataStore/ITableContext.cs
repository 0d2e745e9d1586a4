/*
 * Context for one table in the file data store: it extends the store-root context with the table,
 * its file path, its index and a callback that reports record changes.
 */
using System;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore {
    /// <summary>
    /// Receives the changed record together with the collection-change action, such as Add or
    /// Remove.
    /// </summary>
    delegate void RecordChangedCallback(IRecord sender, NotifyCollectionChangedAction action);

    internal interface ITableContext : IFileDataStoreContext, IDisposable {
        ITable Table { get; }
        RecordChangedCallback RecordChangedCallback { get; }

        string TablePath { get; }
        TableIndex TableIndex { get; }
    }
}
