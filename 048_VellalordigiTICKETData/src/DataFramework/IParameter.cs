namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Represents the user-defined functionality for an enumerated value within a list of parameterized values.</summary>
    public interface IParameter : IDataFrameworkServerLookup, IDataFrameworkClientLookup, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible, IComparable<IParameter>, IEquatable<IParameter> {

        /// <summary>
        /// Names the list this value belongs to, e.g. the names given in ParameterCategory.
        /// </summary>
        string Category { get; }

        string Description { get; }

        /// <summary>
        /// Stable identifier within a category; Text is the shown value.
        /// </summary>
        string Key { get; }

        int ParameterId { get; }
        
        /// <summary>
        /// Null means no explicit position within the category.
        /// </summary>
        int? SortOrder { get; }

        string Text { get; }

    }

}
