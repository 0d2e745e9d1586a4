/*
 * Two exception types derived from DLIDLibException; DefaultDlidException allows the message to be
 * omitted, while DlidException requires one.
 */
namespace App
{
    internal sealed class DefaultDlidException : MelmeVel.DLIDLib.DLIDLibException
    {
        internal DefaultDlidException(string Message = null)
            : base(Message)
        {

        }
    }

    internal sealed class DlidException : MelmeVel.DLIDLib.DLIDLibException
    {
        internal DlidException(string Message)
            : base(Message)
        {
        }
    }
}
