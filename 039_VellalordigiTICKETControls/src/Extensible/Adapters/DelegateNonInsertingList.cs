using System;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Provides a mechanism for proxing non inserting delegate lists.
    /// </summary>
    /// <typeparam name="TComponent">The type of the component.</typeparam>
    internal class DelegateNonInsertingList<TComponent> : IList where TComponent : class
    {
        #region private Fields

        private readonly Func<TComponent, IList> _GetListDelegate;
        private WeakValue<TComponent> _WeakComponent;
        #endregion

        // ReSharper disable ConvertToAutoProperty

        #region private Properties

        private IList BaseList
        {
            get
            {
                // Asks the delegate for the list on every access; the component is held through
                // WeakValue, so the list reflects the component's current state.
                return _GetListDelegate.Invoke(_WeakComponent.Value);
            }
        }

        #endregion

        // ReSharper restore ConvertToAutoProperty

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateNonInsertingList{TComponent}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="getListDelegate">The get list delegate.</param>
        /// <exception cref="System.ArgumentNullException">The component or the get list delegate is null.</exception>
        public DelegateNonInsertingList(TComponent component, Func<TComponent, IList> getListDelegate)
        {
            if (component == null) throw new ArgumentNullException("component");
            if (getListDelegate == null) throw new ArgumentNullException("getListDelegate");

            // Only a weak reference is kept, so this wrapper does not keep the component alive.
            _WeakComponent = new WeakValue<TComponent>(component);
            _GetListDelegate = getListDelegate;
        }

        #endregion

        #region ICollection Implementation

        public int Count
        {
            get
            {
                return BaseList.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return BaseList.IsSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return BaseList.SyncRoot;
            }
        }

        public void CopyTo(Array array, int index)
        {
            BaseList.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return BaseList.GetEnumerator();
        }

        #endregion

        #region IList Implementation

        public bool IsFixedSize
        {
            get
            {
                return BaseList.IsFixedSize;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return BaseList.IsReadOnly;
            }
        }

        public object this[int index]
        {
            get
            {
                return BaseList[index];
            }
            set
            {
                // The indexer setter is built from remove and insert, so it has the same cost as
                // Insert and moves items that follow the index.
                RemoveAt(index);

                Insert(index, value);
            }
        }

        public int Add(object value)
        {
            return BaseList.Add(value);
        }

        public void Clear()
        {
            BaseList.Clear();
        }

        public bool Contains(object value)
        {
            return BaseList.Contains(value);
        }

        public int IndexOf(object value)
        {
            return BaseList.IndexOf(value);
        }

        /// <summary>
        /// The underlying list only supports appending. Items from the index onward are removed,
        /// the new item is appended, and the removed items are appended again. Example: inserting X
        /// at 1 into [A,B,C] gives [A] with shadow [B,C], then [A,X], then [A,X,B,C].
        /// </summary>
        public void Insert(int index, object value)
        {
            // copy all of the underlying list's items from the index
            // to the end, removing them as we go - adding them into
            // a shadow list
            var shadow = new List<object>();
            // The list is fetched once so that every step works on the same instance.
            var list = BaseList;

            // If index is greater than or equal to Count nothing is moved and the value is simply
            // appended.
            while (list.Count > index)
            {
                shadow.Add(list[index]);
                list.RemoveAt(index);
            }

            // add our source item
            list.Add(value);

            // copy our shadow list items back to the underlying list
            foreach (var shadowItem in shadow)
            {
                list.Add(shadowItem);
            }
        }

        public void Remove(object value)
        {
            BaseList.Remove(value);
        }

        public void RemoveAt(int index)
        {
            BaseList.RemoveAt(index);
        }
        #endregion
    }
}
