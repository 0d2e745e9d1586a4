/*
 * Duplicate state of an item: none, duplicate, or resolved.
 */
namespace Vellalor.digiTICKET.Data.DataFramework
{
    public enum DuplicateStatuses
    {
        None,
        IsDuplicate,
        IsResolved
    }
}
