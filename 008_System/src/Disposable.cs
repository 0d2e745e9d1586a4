/*
 * Implements the standard dispose pattern. The public Dispose calls Dispose(true), and the
 * finalizer calls Dispose(false), so subclasses release resources in one override. TryDispose
 * disposes any IDisposable and reports whether it did.
 */
using System;

namespace System
{
    abstract class Disposable : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) again after explicit disposal.
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(Boolean disposing);

        /// <summary>
        /// Finalizes the object by freeing unmanaged objects.
        /// </summary>
        ~Disposable()
        {
            Dispose(false);
        }

        public static Boolean TryDispose(object value)
        {
            // A null value fails this type test, so it is skipped and false is returned.
            Boolean disposed = value is IDisposable;
            if (disposed)
                ((IDisposable)value).Dispose();
            return disposed;
        }
    }
}
