/*
 * A named table that, through a given connection, returns the record for a primary key, creating
 * it if needed, or the records matching a described predicate.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    internal interface ITable : INamed {
        IRecord GetOrCreateRecord([NotNull] IClientDataStoreConnection connection, [NotNull] object primaryKeyValue);
        IEnumerable<IRecord> Select([NotNull] IClientDataStoreConnection connection, [NotNull] IRecordPredicateWithDescription predicate);
    }
}
