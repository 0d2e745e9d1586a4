using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
    /// <summary>Serves as a base class for event data that will contain a value as result of the event.</summary>
    /// <typeparam name="T">The type of result.</typeparam>
    public class ResultEventArgs<T> : ExceptionEventArgs
    {
        /// <summary>Gets the result.</summary>
        public virtual T Result { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="ResultEventArgs{T}"/> class, with the specified <paramref name="result"/> and <paramref name="error"/>.</summary>
        /// <param name="result">The result of the event.</param>
        /// <param name="error">The error of the event.</param>
        public ResultEventArgs(T result, Exception error) : base(error)
        {
            // Result is set even when error is not null, so handlers should check the error before
            // trusting the result.
            Result = result;
        }
    }
}
