/*
 * A single row of a table, identified by its primary key value. Exists reports whether it is
 * stored, and reads, writes, deletes, indexed values and modified dates all go through a
 * connection.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores {
    internal interface IRecord {
        ITable Table { get; }
        object PrimaryKeyValue { get; }
        bool Exists { get; }

        IDatabaseObject Read(IdtdConnection connection);
        void Write(IdtdConnection connection, IDatabaseObject value);
        void Delete(IdtdConnection connection);

        IReadOnlyDictionary<string, object> GetIndexedValues(IdtdConnection connection);

        bool TryGetModifiedDate(IdtdConnection connection, out DateTime result);
    }
}
