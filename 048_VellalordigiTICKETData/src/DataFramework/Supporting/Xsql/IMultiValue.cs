namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>Defines a set of values</summary>
    public interface IMultiValue : IEnumerable<IXsqlValue> {
        /// <summary>Gets or sets a value at a specific index</summary>
        IXsqlValue this[int index] { get; set; }
        /// <summary>Gets the number of items in the collection</summary>
        int Length { get; }
    }

}
