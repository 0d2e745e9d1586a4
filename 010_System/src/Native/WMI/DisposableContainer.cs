/*
 * Ties the lifetime of an owned disposable to a child that announces its own disposal. Disposing
 * the container disposes the value and raises Disposed; when the child reports being disposed, the
 * container unhooks from it and disposes itself.
 */
#region Using Directitves


#endregion

namespace System.Native.WMI
{
    internal class DisposableContainer<TChild> : INotifyDisposable where TChild : INotifyDisposable
    {
        #region Fields

        private IDisposable _Value;

        public TChild Child { get; private set; }

        #endregion

        public DisposableContainer(IDisposable value, TChild child)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            #region Assertion

            _Value = value;
            Child = child;
            child.Disposed += new EventHandler(OnChildDisposed);

            #endregion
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
                return _Value == null;
            }
        }

        ~DisposableContainer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs at most once: clearing _Value makes IsDisposed true before Disposed fires and turns
        /// later calls, including the finalizer's, into no-ops.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_Value != null)
            {
                _Value.Dispose();
                _Value = null;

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

        /// <summary>
        /// Unsubscribing and clearing Child first drops the reference to the already-disposed child
        /// before the container tears itself down.
        /// </summary>
        private void OnChildDisposed(object sender, EventArgs e)
        {
            Child.Disposed -= OnChildDisposed;
            Child = default(TChild);
            Dispose();
        }
    }
}
