/*
 * Exception type that carries an optional message and inner exception, each constructor passing
 * them unchanged to Exception.
 */
namespace System.Threading
{
    public class LockRecursionException : Exception
    {
        public LockRecursionException()
        {
        }

        public LockRecursionException(String message)
            : base(message)
        {
        }

        public LockRecursionException(String message, Exception e)
            : base(message, e)
        {
        }
    }
}
