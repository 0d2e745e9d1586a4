using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties
{
    /// <summary>
    /// Builds the keyed view of an entity's property rows: keys are the parameters of the given
    /// category, values are the rows' values (or the rows themselves).
    /// </summary>
    internal static class DataFrameworkPropertyDictionary<TValue>
    {
        public static IDataFrameworkPropertyDictionary<TValue> Create<TProperty>(IList<TProperty> properties, string keyParameterCategory)
            where TProperty : IDataFrameworkProperty<TValue>, new()
        {
            return new DataFrameworkPropertyDictionary<IList<TProperty>, TProperty, TValue>(properties, keyParameterCategory);
        }

        /// <summary>
        /// For rows that are their own values (a witness, a search): TValue is the row type.
        /// </summary>
        public static IDataFrameworkPropertyDictionary<TValue> Create(IList<TValue> properties, string keyParameterCategory)
        {
            var type = typeof(DataFrameworkPropertyDictionary<,,>).MakeGenericType(typeof(IList<TValue>), typeof(TValue), typeof(TValue));
            return (IDataFrameworkPropertyDictionary<TValue>)System.Activator.CreateInstance(type, properties, keyParameterCategory);
        }
    }
}
