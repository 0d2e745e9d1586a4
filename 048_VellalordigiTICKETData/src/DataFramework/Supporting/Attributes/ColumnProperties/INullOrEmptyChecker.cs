/*
 * Internal check that tests a value for null, empty or either, beside CanBeNull and CanBeEmpty
 * flags; every test accepts null.
 */
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties {
    using Vellalor.digiTICKET.Utilities.Annotations;

    internal interface INullOrEmptyChecker {
        bool CanBeEmpty { get; }
        bool CanBeNull { get; }
        bool IsEmpty([CanBeNull] object value);
        bool IsNull([CanBeNull] object value);
        bool IsNullOrEmpty([CanBeNull] object value);
    }

}
