using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    /// <summary>
    /// Defines members for an component that has the ability to self validate.
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// Indicates whether the component is valid.
        /// </summary>
        /// <returns>true if there are no unsatisfactory rules; otherwise, false.</returns>
        bool IsValid();

        /// <summary>
        /// Gets an <see cref="IEnumerable{TResult}"/> of <see cref="string"/> validation messages.
        /// </summary>
        /// <returns><see cref="IEnumerable{TResult}"/> of validation messages.</returns>
        IEnumerable<string> GetValidationMessages();

        /// <summary>
        /// Runs validation without returning a result, for callers that need neither IsValid nor
        /// the messages.
        /// </summary>
        void Validate();
    }
}
