/*
 * Describes a named table that returns the record for a primary key, creating one if needed. It
 * also selects the records that match a described predicate on a given connection.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System.Collections.Generic;
    using RecordPredicates;
    using Utilities;
    using Utilities.Annotations;

    internal interface ITable
        : INamed
    {
        IRecord GetOrCreateRecord([NotNull] IClientDataStoreConnection connection, [NotNull] object primaryKeyValue);
        IEnumerable<IRecord> Select([NotNull] IClientDataStoreConnection connection, [NotNull] IRecordPredicateWithDescription predicate);
    }
}
