using System;

namespace MelmeVel.DLIDLib
{
    /// <summary>
    /// Exception thrown when there is an error during parsing.
    /// </summary>
    public class ParseException : DLIDLibException
    {
        /// <summary>
        /// Internal, so only this library can raise it; other code can only catch it.
        /// </summary>
        internal ParseException(string message = null) : base(message)
        {
        }
        /// <summary>
        /// Keeps the underlying failure as the cause.
        /// </summary>
        internal ParseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
