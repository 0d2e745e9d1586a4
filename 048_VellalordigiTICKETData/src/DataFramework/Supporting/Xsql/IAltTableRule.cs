/*
 * Internal rule offering two Try lookups keyed by a non-null primary key value, each reporting
 * success and a string result.
 */
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Annotations;

    interface IAltTableRule {
        bool TryGetAltTableName([NotNull] object primaryKeyValue, out string result);
        bool TryGetAltPkValue([NotNull] object primaryKeyValue, out string result);
    }

}
