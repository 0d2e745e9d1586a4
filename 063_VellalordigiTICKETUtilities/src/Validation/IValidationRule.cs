using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    /// <summary>
    /// Provides the functionality to validate a value or group of values.
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// Checks values to see if they pass validation
        /// </summary>
        /// <param name="values">Value to be validate.</param>
        /// <returns>True if valid, otherwise false.</returns>
        bool IsValid(params object[] values);

        /// <summary>
        /// Retrieves the validation messages for values that have failed this validation rule.
        /// </summary>
        /// <param name="values">Values to be validated.</param>
        /// <returns><see cref="IEnumerable{T}"/> of validation messages.</returns>
        IEnumerable<string> GetValidationMessages(params object[] values);

        /// <summary>
        /// Client utility for when you don't need the results of <see cref="IsValid"/> or <see cref="GetValidationMessages"/>.
        /// </summary>
        /// <param name="values">Value to be validate.</param>
        void Validate(params object[] values);
    }

    /// <summary>
    /// A named group of rules that is itself a rule, so groups can nest inside other collections.
    /// </summary>
    public interface IValidationRuleCollection : IValidationRule, ICollection<IValidationRule>
    {
        /// <summary>
        /// Name identifies the group, for instance when reporting which set of rules failed.
        /// </summary>
        string Name { get; }
    }


    /// <summary>
    /// Typed overloads sit beside the params object[] members inherited from IValidationRule, so
    /// one rule serves both typed and untyped callers.
    /// </summary>
    public interface IValidationRule<in T> : IValidationRule
    {
        bool IsValid(T value);

        IEnumerable<string> GetValidationMessages(T value);

        void Validate(T value);
    }

    public interface IValidationRule<in T1, in T2> : IValidationRule
    {
        bool IsValid(T1 value1, T2 value2);

        IEnumerable<string> GetValidationMessages(T1 value1, T2 value2);

        void Validate(T1 value1, T2 value2);
    }

    public interface IValidationRule<in T1, in T2, in T3> : IValidationRule
    {
        bool IsValid(T1 value1, T2 value2, T3 value3);

        IEnumerable<string> GetValidationMessages(T1 value1, T2 value2, T3 value3);

        void Validate(T1 value1, T2 value2, T3 value3);
    }

    public interface IValidationRule<in T1, in T2, in T3, in T4> : IValidationRule
    {
        bool IsValid(T1 value1, T2 value2, T3 value3, T4 value4);

        IEnumerable<string> GetValidationMessages(T1 value1, T2 value2, T3 value3, T4 value4);

        void Validate(T1 value1, T2 value2, T3 value3, T4 value4);
    }
}
