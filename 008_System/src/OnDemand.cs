/*
 * Computes a value lazily from a delegate on first read and caches it, and DisposableOnDemand adds
 * an IDisposable surface. Reads use double-checked locking on a volatile flag. Writes set the
 * value and mark it known under the same lock, replacing any computed value, so GetValue is not
 * called afterwards.
 */
namespace System
{
    internal class OnDemand<T>
    {
        private readonly Object _SyncRoot = new Object();

        private volatile bool _ValueKnown;
        private T _Value;
        private readonly Func<T> _GetValueDelegate;

        public bool ValueKnown
        {
            get { return _ValueKnown; }
        }

        public virtual T Value
        {
            get 
            {
                // The volatile flag lets every read after the first skip the lock. The second
                // check inside the lock stops two racing threads from both calling GetValue.
                if (!_ValueKnown)
                {
                    lock (_SyncRoot)
                    {
                        if (!_ValueKnown)
                        {
                            // If GetValue throws, the flag stays false and the next read tries
                            // again.
                            _Value = GetValue();
                            _ValueKnown = true;
                        }
                    }
                }

                return _Value;
            }
            set
            {
                lock (_SyncRoot)
                {
                    _Value = value;
                    _ValueKnown = true;
                }
            }
        }

        #region Constructor(s)

        public OnDemand(Func<T> getValueDelegate)
        {
            _GetValueDelegate = getValueDelegate;
        }

        #endregion

        /// <summary>
        /// Derived classes can override this to produce the value another way; the default calls
        /// the delegate given to the constructor.
        /// </summary>
        protected virtual T GetValue()
        {
            return _GetValueDelegate();
        }
    }

    internal class DisposableOnDemand<T> : OnDemand<T>, IDisposable
    {
        #region Constructor(s)

        public DisposableOnDemand(Func<T> getValueDelegate)
            : base(getValueDelegate)
        { }

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
        }

        #endregion
    }
}
