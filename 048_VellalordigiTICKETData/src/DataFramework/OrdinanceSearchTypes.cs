/*
 * Chooses what an ordinance search matches on: name, description, or both.
 */
namespace Vellalor.digiTICKET.Data.DataFramework
{
    public enum OrdinanceSearchTypes
    {
        OrdinanceName,
        OrdinanceDescription,
        Both
    }
}
