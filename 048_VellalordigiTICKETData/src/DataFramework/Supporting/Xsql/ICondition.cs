namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Defines an interface for a condition</summary>
    public interface ICondition : IXmlConvertible {
        /// <summary>Gets the evaluated condition as a string value</summary>
        string Value { get; }
        /// <summary>Gets the values within the condition</summary>
        IXsqlValue[] Values { get; }
        /// <summary>Gets a copy of the condition with an opposite meaning</summary>
        /// <example>
        /// If the original condition is "A is less than B", the A reverse condition would be "A is greater than or equal to B."</example>
        ICondition Reverse { get; }
    }

}
