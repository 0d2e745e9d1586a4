/*
 * Keeps a list of reusable T items shared between threads. An AutoResetEvent, created signalled,
 * acts as a lock around every read or write of that list. Allocate takes the oldest returned item
 * if there is one; otherwise it calls the creation delegate, and that call runs after the lock is
 * released. Release appends an item, with no size limit and no check for an item already in the
 * list.
 */
namespace System.Collections.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public class Pool<T> : IDisposable
    {
        private EventWaitHandle _AccessItemsWaitHandle;

        private readonly Func<T> _CreateItemDelegate;

        private IList<T> _Items;

        public Pool(Func<T> createItemDelegate)
        {
            _CreateItemDelegate = createItemDelegate;

            if (createItemDelegate == null)
            {
                throw new ArgumentNullException("createItemDelegate");
            }

            _Items = new List<T>();
            _AccessItemsWaitHandle = new AutoResetEvent(true);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public T Allocate()
        {
            T result = default(T);

            bool found = false;
            // Only one thread gets past this wait at a time, because the event resets on each
            // wake; the finally block signals it again even if the list throws.
            _AccessItemsWaitHandle.WaitOne();
            try
            {
                if (_Items.Count > 0)
                {
                    found = true;

                    result = _Items[0];
                    _Items.RemoveAt(0);
                }
            }
            finally
            {
                _AccessItemsWaitHandle.Set();
            }


            if (!found)
            {
                result = _CreateItemDelegate();
            }

            return result;
        }

        public void Release(T value)
        {
            _AccessItemsWaitHandle.WaitOne();
            try
            {
                _Items.Add(value);
            }
            finally
            {
                _AccessItemsWaitHandle.Set();
            }
        }


        ~Pool()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (_AccessItemsWaitHandle != null)
            {
                _AccessItemsWaitHandle.Dispose();
            }
        }
    }

}
