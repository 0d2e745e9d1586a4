/*
 * Storage back end contract that mirrors the connection's Select, Delete, Upsert and
 * GetLastModified. Each of these takes the connection it runs under. The connection string can be
 * set.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores {
    internal interface IDataStore {
        string ConnectionString { get; set; }

        IEnumerable<IDatabaseObject> Select(IdtdConnection connection, QueryPredicate predicate);
        int Delete(IdtdConnection connection, QueryPredicate predicate);
        void Upsert(IdtdConnection connection, IEnumerable<IDatabaseObject> values);
        DateTime? GetLastModified(IdtdConnection connection, QueryPredicate predicate);
    }
}
