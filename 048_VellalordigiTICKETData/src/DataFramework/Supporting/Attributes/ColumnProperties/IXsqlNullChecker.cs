/*
 * Internal check comparing a value, possibly null, with XsqlNullValue, with CanBeXsqlNull as a
 * flag.
 */
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties {
    using Vellalor.digiTICKET.Utilities.Annotations;

    internal interface IXsqlNullChecker {
        bool CanBeXsqlNull { get; }
        object XsqlNullValue { get; }
        bool IsXsqlNull([CanBeNull] object value);
    }

}
