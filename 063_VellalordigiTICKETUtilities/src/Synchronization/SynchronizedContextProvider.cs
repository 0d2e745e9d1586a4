/// <summary>
/// The Synchronization namespace.
/// </summary>
namespace Vellalor.digiTICKET.Utilities.Synchronization
{
    using System;
    using System.Threading;

    using Vellalor.digiTICKET.Utilities.Providers;
    using Vellalor.digiTICKET.Utilities.Threading;

    /// <summary>
    /// Defines the <see cref="SynchronizedContextProvider{T}" />
    /// </summary>
    /// <typeparam name="T">.</typeparam>
    public class SynchronizedContextProvider<T> : Disposable
    {
        /// <summary>
        /// Defines the <see cref="SynchronizedContext" />
        /// </summary>
        private class SynchronizedContext : ISynchronizedContext<T>, IDisposable
        {
            #region Fields

            /// <summary>
            /// Defines the _WaitHandle
            /// </summary>
            private WaitHandle _WaitHandle;

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="SynchronizedContext"/> class.
            /// </summary>
            public SynchronizedContext()
            {
                // The handle is auto-reset and starts signaled, so the first Enter passes at once
                // and each later one waits until the previous holder disposes its context.
                this._WaitHandle = new EventWaitHandleProvider()
                            .GetItem("SynchronizedContext", EventResetMode.AutoReset, true);
            }

            #endregion

            #region IDisposable

            /// <summary>
            /// The Dispose
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
            }

            /// <summary>
            /// The Dispose
            /// </summary>
            /// <param name="disposing">The disposing<see cref="bool"/></param>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Disposing the context does not free it; it only signals the handle so that
                    // the next waiting thread may enter.
                    this._WaitHandle.Set();
                }
                else
                {
                    // Finalization releases the handle and clears the value instead of signaling.
                    CleanUp();
                }
            }

            #endregion

            #region ISynchronizedContext

            /// <summary>
            /// The CleanUp
            /// </summary>
            internal void CleanUp()
            {
                if (this._WaitHandle != null)
                {
                    this._WaitHandle.Dispose();
                    this._WaitHandle = null;
                }

                this.Value = default(T);
                // Once cleaned up, the finalizer is no longer needed.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The Enter
            /// </summary>
            internal void Enter()
            {
                // This blocks with no timeout, and calling it after CleanUp fails because the
                // handle has been set to null.
                this._WaitHandle.WaitOne();
            }

            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets the Value
            /// </summary>
            public T Value { get; set; }

            #endregion

            #region Destructor

            /// <summary>
            /// Finalizes an instance of the <see cref="SynchronizedContext"/> class.
            /// </summary>
            ~SynchronizedContext()
            {
                this.Dispose(false);
            }

            #endregion
        }

        #region SynchronizedContext

        /// <summary>
        /// Defines the _Context
        /// </summary>
        private SynchronizedContextProvider<T>.SynchronizedContext _Context;

        #region SynchronizedContext

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedContextProvider{T}"/> class.
        /// </summary>
        public SynchronizedContextProvider()
        {
            this._Context = new SynchronizedContext();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedContextProvider{T}"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public SynchronizedContextProvider(T value)
            : this()
        {
            this._Context.Value = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The GetContext
        /// </summary>
        /// <returns>The <see cref="ISynchronizedContext{T}"/></returns>
        public ISynchronizedContext<T> GetContext()
        {
            this.EnsureNotDisposed();
            // Every caller shares the same context object, and the caller must dispose the
            // returned context to let the next waiter in.
            this._Context.Enter();
            return this._Context;
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/></param>
        protected override void Dispose(bool disposing)
        {
            if (this._Context != null)
            {
                // Cleaning up disposes the handle even if some thread is still waiting in Enter.
                this._Context.CleanUp();
                this._Context = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
