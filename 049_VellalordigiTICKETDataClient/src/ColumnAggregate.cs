/*
 * Chooses whether a query column returns the plain value, or its minimum or maximum.
 */
namespace Vellalor.digiTICKET.Data.Client
{
    public enum ColumnAggregate
    {
        None = 0,
        Min = 1,
        Max = 2
    }
}
