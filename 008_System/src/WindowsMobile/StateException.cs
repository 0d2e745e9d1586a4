namespace System.WindowsMobile
{
    /// <summary>
    /// Represents errors that occur during application execution and related to normal use of the object.
    /// </summary>
    public class StateException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateException"/> class.
        /// </summary>
        public StateException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A <see cref="System.String"/> containing a message that describes the error.</param>
        public StateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StateException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public StateException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
