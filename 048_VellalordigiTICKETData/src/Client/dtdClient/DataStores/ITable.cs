/*
 * A named table of records for one object type plus its known types. It can be enumerated and
 * raises collection-changed events. Records are fetched or created by primary key, and selects,
 * deletes, upserts and last-modified lookups run through a connection and a query predicate.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores {
    internal interface ITable : IEnumerable<IRecord>, INotifyCollectionChanged {
        Type ObjectType { get; }
        Type[] KnownTypes { get; }
        string Name { get; }

        int Count { get; }
        IRecord GetOrCreateRecord(object primaryKeyValue);
        bool Contains(IRecord record);

        IEnumerable<IRecord> Select(IdtdConnection connection, QueryPredicate predicate);
        int Delete(IdtdConnection connection, QueryPredicate predicate);
        void Upsert(IdtdConnection connection, IEnumerable<IDatabaseObject> values);
        DateTime? GetLastModified(IdtdConnection connection, QueryPredicate predicate);
    }
}
