/*
 * Names the aggregate applied to a query column: none, count, minimum or maximum.
 */
namespace Vellalor.digiTICKET.Data.Client {
    public enum ColumnAggregate {
        None,
        Count,
        Min,
        Max
    }
}
