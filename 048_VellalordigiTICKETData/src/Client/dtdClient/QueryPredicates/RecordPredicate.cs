/*
 * Predicate that decides from a record context whether a record matches.
 */
using Vellalor.digiTICKET.Data.Client.dtdClient.DataStores;
using System;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates {
    delegate Boolean RecordPredicate(RecordPredicateContext context);
}
