/*
 * A data framework object that holds an indexed, modifiable list of properties. Each property must
 * be an IDataFrameworkProperty carrying values of TValue.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties {
    internal interface IDataFrameworkPropertyHost<TProperty, TValue> : IDataFramework
        where TProperty : IDataFrameworkProperty<TValue> {
        IList<TProperty> Properties { get; }
    }
}
