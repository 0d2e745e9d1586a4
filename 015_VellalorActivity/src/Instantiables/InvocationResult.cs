using System;

namespace Vellalor.Activity.Instantiables
{
    /// <summary>
    /// The outcome of one activity run: whether it succeeded, and the exception when it did not.
    /// </summary>
    public class InvocationResult
    {
        public InvocationResult(bool success, Exception error)
        {
            Success = success;
            Error = error;
        }

        public bool Success { get; }

        public Exception Error { get; }
    }
}
