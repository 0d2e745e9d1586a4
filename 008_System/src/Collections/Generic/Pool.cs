using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Collections.Generic
{
    /// <summary>
    /// Represents a collection of resuseable objects
    /// that can be allocated and released.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Pool<T> : IDisposable        
    {
        #region Fields

        private EventWaitHandle _AccessItemsWaitHandle;

        private readonly Func<T> _CreateItemDelegate;

        private IList<T> _Items;

        #endregion

        #region Constructors        

        /// <summary>
        /// Initializes a new instance of the <see cref="Pool&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="createItemDelegate">The create item delegate.</param>
        public Pool(Func<T> createItemDelegate)
        {
            this._CreateItemDelegate = createItemDelegate;

            if (createItemDelegate == null)
            {
                throw new ArgumentNullException("createItemDelegate");
            }

            this._Items = new List<T>();
            // An auto-reset event created signalled acts as a mutex here: WaitOne takes the lock
            // and Set releases it.
            this._AccessItemsWaitHandle = new AutoResetEvent(true);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Releases the resources used by the pool.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Allocates an instance of &lt;T&gt;.
        /// If there is an instance available in the pool it will be returned.
        /// If not a new instance is created using the create item delegate and returned.
        /// </summary>
        /// <returns></returns>       
        public T Allocate()
        {
            T item = default(T);
            bool itemFound = false;
            this._AccessItemsWaitHandle.WaitOne();
            try
            {
                if (this._Items.Count > 0)
                {
                    itemFound = true;
                    // Takes the oldest released item, so items are reused in the order they came
                    // back.
                    item = this._Items[0];
                    this._Items.RemoveAt(0);
                }
            }
            finally
            {
                this._AccessItemsWaitHandle.Set();
            }

            // The create delegate runs outside the lock, so a slow factory does not block other
            // callers.
            if (!itemFound)
            {
                item = this._CreateItemDelegate();
            }

            return item;
        }

        /// <summary>
        /// Releases the the specified instance of &lt;T&gt; to the pool, enabling it to be reused.
        /// </summary>
        /// <param name="value">The instance to release.</param>
        public void Release(T value)
        {
            // No check stops the same instance from being released twice, which would let two
            // callers allocate it at the same time.
            this._AccessItemsWaitHandle.WaitOne();
            try
            {
                this._Items.Add(value);
            }
            finally
            {
                this._AccessItemsWaitHandle.Set();
            }
        }
        #endregion Methods

        #region Private Methods

        /// <summary>
        /// The finalizer disposes the wait handle even when the owner never calls Dispose.
        /// </summary>
        ~Pool()
        {
            this.Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            CompactFrameworkAdaptationExtends.Dispose(this._AccessItemsWaitHandle);
        }

        #endregion Private Methods
    }
}
