using System;

namespace System.Net.Ipc.Messengers
{
    /// <summary>
    /// Implements the core recommended <see cref="IDisposable"/> pattern.
    /// </summary>
    public abstract partial class IpcMessengerBase : IpcConnectionStateNotifyingBase, IIpcMessenger
    {
        /// <summary>
        /// Implemented from <see cref="IDisposable"/>.
        /// </summary>
        public void Dispose()
        {
            // Cleanup runs before SuppressFinalize. If Dispose(true) throws, the finalizer is
            // still registered and later runs Dispose(false).
            Dispose(true);
            // After a successful Dispose the finalizer is skipped, so the cleanup in Dispose(bool)
            // is not repeated on the finalizer thread against an object that has already stopped
            // listening.
            System.GC.SuppressFinalize(this);
        }

        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives the base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~IpcMessengerBase()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Implements the core logic for <see cref="Dispose"/> and should only be called
        /// from this class' destructor or the <see cref="Dispose()"/> method above.
        /// </summary>
        /// <param name="disposing">
        /// If it is safer to clean up all resources (typically when called from the 
        /// <see cref="Dispose()"/> method above), disposing will be <see langword="true"/>.
        /// If this method is called from the destructor, it is not safe to clean up
        /// references to objects since they may already be partially finalized.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // because we must override the destructor to clean up resources that are 
            // not GC managed, this can be executed when the whole object cannot.
            // Every method should confirm that the object is still in a valid state 
            // before executing.
            if (disposing && ListenState== IpcListenState.Listening)
                StopListening();
        }
    }
}
