/*
 * Describes null handling for values: whether an Xsql null exists, its value, an equality
 * comparer, and tests for null and empty.
 */
using System.Collections;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
    internal interface IXsqlValueInfo {
        bool IsXsqlNullSupported { get; }
        object XsqlNull { get; }
        IEqualityComparer Comparer { get; }

        bool IsNull(object value);
        bool IsEmpty(object value);
        bool IsNullOrEmpty(object value);
        bool IsXsqlNull(object value);
    }
}
