namespace System.Threading
{
    using System;

    /// <summary>
    /// The method may not be called from an unsynchronized block of code.
    /// </summary>
    public class SynchronizationLockException : SystemException
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Threading.SynchronizationLockException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A <see cref="T:System.String"/> containing a message that describes the error.</param>
        public SynchronizationLockException(string message) : base(message) { }
    }
}
