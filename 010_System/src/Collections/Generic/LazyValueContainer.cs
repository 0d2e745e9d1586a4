using System;

namespace System.Collections.Generic
{
    /// <summary>
    /// Calls the delegate on first read of HasValue or Value, guarded by double-checked locking on
    /// a volatile flag.
    /// </summary>
    internal class LazyValueContainer<TKey, TValue> : ValueContainerBase<TValue>
    {
        /// <summary>
        ///     Represents the operational sinchronization object from the current instance.
        /// </summary>
        private object _SyncRoot = new object();

        /// <summary>
        ///     Represents a value indicating whether a given value is avalilable in the value-container.
        /// </summary>
        private bool _HasValue;
        /// <summary>
        ///     Represents a value indicating whether the value has been checked.
        /// </summary>
        private volatile bool _ValueChecked;
        /// <summary>
        ///     Represents a key from which is possible to obtain a value from the current instance.
        /// </summary>
        private readonly TKey _Key;
        /// <summary>
        ///     Represents the delegate which is employed to obtain the value of the current instance.
        /// </summary>
        private TryGetValueDelegate<TKey, TValue> _TryGetValueDelegate;
        /// <summary>
        ///     Represents the value of the current instance.
        /// </summary>
        private TValue _Value;

        public LazyValueContainer(TKey key, TryGetValueDelegate<TKey, TValue> tryGetValueDelegate)
        {
            // Rejected here so that CheckValue can call the delegate without a null check; the key
            // itself may be null.
            if (tryGetValueDelegate == null)
            {
                throw new ArgumentNullException("tryGetValueDelegate");
            }
            _Key = key;
            _TryGetValueDelegate = tryGetValueDelegate;
        }


        public override bool HasValue
        {
            get
            {
                // Reading the volatile flag lets calls after the first skip the lock.
                if (!_ValueChecked)
                {
                    CheckValue();
                }

                return _HasValue;
            }
        }

        public override TValue Value
        {
            get
            {
                if (!_ValueChecked)
                {
                    CheckValue();
                }

                return _Value;
            }
            set
            {
                // Assigning a value marks it as checked, so later reads skip the delegate.
                _Value = value;
                _ValueChecked = true;
                _HasValue = true;
            }
        }

        /// <summary>
        ///     Obtains the value of the current instance through its delegate, once.
        /// </summary>
        private void CheckValue()
        {
            lock (_SyncRoot)
            {
                // Checked again under the lock, since another thread may have loaded the value
                // while this one waited.
                if (!_ValueChecked)
                {
                    // If the delegate returns false, the instance keeps that result and the
                    // delegate is never retried.
                    _HasValue = _TryGetValueDelegate(_Key, out _Value);
                    // Set last, so the volatile write publishes _Value and _HasValue to threads
                    // that read without the lock.
                    _ValueChecked = true;
                }
            }
        }
    }
}
