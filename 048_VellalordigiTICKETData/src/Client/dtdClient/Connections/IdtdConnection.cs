/*
 * Internal connection contract that holds a user name and password and exposes its data store,
 * state and timeout. It offers Open and Close, plus predicate-based Select, Delete, Upsert and
 * last-modified queries over database objects. Being IDisposable, it leaves its release to the
 * caller.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.Connections {
    internal interface IdtdConnection : IDisposable {
        string UserName { get; set; }
        string Password { get; set; }
        IDataStore DataStore { get; }
        ConnectionState State { get; }
        int ConnectionTimeout { get; }
        void Open();
        void Close();
        IEnumerable<IDatabaseObject> Select(QueryPredicate predicate);
        int Delete(QueryPredicate predicate);
        void Upsert(IEnumerable<IDatabaseObject> values);
        DateTime? GetLastModified(QueryPredicate predicate);
    }
}
