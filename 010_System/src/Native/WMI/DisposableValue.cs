/*
 * Wraps one disposable value, rejects a null one, and disposes it at most once, raising Disposed
 * afterwards so owners such as DisposableContainer can react.
 */
namespace System.Native.WMI
{
    internal class DisposableValue<T> : INotifyDisposable
        where T : IDisposable
    {
        public T Value { get; private set; }

        public DisposableValue(T value)
        {
            this.Value = value;
            if (Equals(value, default(T)))
            {
                throw new ArgumentNullException("value");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public event EventHandler Disposed;

        public bool IsDisposed
        {
            get
            {
                return Value == null;
            }
        }

        ~DisposableValue()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            T managed;
            // Value is cleared before the wrapped object is disposed, so a Dispose reached again
            // from inside managed.Dispose or from a Disposed handler sees the default value and
            // does nothing.
            if (!Equals(managed = Value, default(T)))
            {
                Value = default(T);
                managed.Dispose();
                OnDisposed();
            }
        }

        protected virtual void OnDisposed()
        {
            var disposed = Disposed;
            if (disposed != null)
            {
                disposed(this, EventArgs.Empty);
            }
        }
    }
}
