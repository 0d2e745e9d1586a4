using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections
{
    /// <devdoc>
    /// 	<para>Provides the abstract base class for a strongly
    ///     typed collection.</para>
    /// </devdoc>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class ReadOnlyCollectionBase : ICollection
    {
        private ArrayList list;
        /// <summary>
        /// The list is created on first access, so a new instance reports 0 items. Only derived
        /// classes can add items, through this property.
        /// </summary>
        protected ArrayList InnerList {
            get {
                if (list == null) {
                    list = new ArrayList();
                }
                return list;
            }
        }

        /// <devdoc>
        ///    <para>Gets the number of elements contained in the <see cref='System.Collections.ReadOnlyCollectionBase'/> 
        ///       instance.</para>
        /// </devdoc>
        public virtual int Count {
            get {
                return InnerList.Count;
            }
        }

        bool ICollection.IsSynchronized {
            get {
                return InnerList.IsSynchronized;
            }
        }

        /// <internalonly/>
        // Note: We don't actually expose ICollection.SyncRoot.  It is not used internally and it is not publically exposed as part of the surface area (pattern or member). 
        object ICollection.SyncRoot {
            // Callers that lock on SyncRoot lock the inner list itself.
            get {
                return InnerList.SyncRoot;
            }
        }

        /// <summary>
        /// Items are copied in list order, and the ArrayList.CopyTo rules for null, rank and range
        /// apply.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) {
            InnerList.CopyTo(array, index);
        }

        public virtual IEnumerator GetEnumerator() {
            return InnerList.GetEnumerator();
        }
    }


}
