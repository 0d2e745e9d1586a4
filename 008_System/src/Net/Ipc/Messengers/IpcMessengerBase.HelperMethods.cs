using System;

namespace System.Net.Ipc.Messengers
{
    /// <summary>
    /// Provides helper methods to reduce common programming tasks for classes derived from 
    /// <see cref="IpcMessengerBase"/>.
    /// </summary>
    public abstract partial class IpcMessengerBase : IpcConnectionStateNotifyingBase, IIpcMessenger
    {
        /// <summary>
        /// Gets an <see cref="InvalidOperationException"/> for 'cannot perform operation while in
        /// the specified state'.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        protected static Exception GetInvalidStateError(IpcListenState state)
        {
            // Returns the exception instead of throwing it, so callers write "throw
            // GetInvalidStateError(...)". That keeps each switch section ending in a throw the
            // compiler can see.
            return new InvalidOperationException(String.Format(
                "Cannot perform operation while in '{0}' state.",
                state));
        }
    }
}
