/*
 * Integer-keyed dictionary that adds indexers, ContainsKey and TryGetValue overloads taking a
 * string or IParameter key instead; per their annotations those keys must not be null.
 */
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties {
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public interface IDataFrameworkPropertyDictionary<T> : IDictionary<int, T> {
        T this[[NotNull] string key] { get; set; }
        T this[[NotNull] IParameter key] { get; set; }
        bool ContainsKey([NotNull] string key);
        bool ContainsKey([NotNull] IParameter key);
        bool TryGetValue([NotNull] string key, out T value);
        bool TryGetValue([NotNull] IParameter key, out T value);
    }

}
