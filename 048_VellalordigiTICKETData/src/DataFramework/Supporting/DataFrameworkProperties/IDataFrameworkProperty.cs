namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties {
    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Key links the value to its owning record.
    /// </summary>
    interface IDataFrameworkProperty<T> : IDataFramework {

        /// <summary>Gets or (rarely) sets the key value (typically, the unique identifier of the parent record).</summary>
        int Key { get; set; }

        /// <summary>Gets or sets the value.</summary>
        T Value { get; set; }

    }

}
