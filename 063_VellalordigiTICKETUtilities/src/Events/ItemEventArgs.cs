namespace Vellalor.digiTICKET.Utilities.Events
{
    using System;

    /// <summary>
    /// Specifies a simple event argument with an <see cref="Object"/> member.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        /// <summary>
        /// Backer for the <see cref="Item"/> property.
        /// </summary>
        private object _Item;

        /// <summary>
        /// Gets the item from the sender.
        /// </summary>
        public object Item
        {
            get
            {
                return _Item;
            }

            private set
            {
                _Item = value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ItemEventArgs"/>.
        /// </summary>
        /// <param name="item">The item to send with the event.</param>
        public ItemEventArgs(object item)
        {
            // The item may be null and cannot be replaced after construction.
            this.Item = item;
        }
    }

    /// <summary>
    /// Specifies a simple event argument with a generic member.
    /// </summary>
    /// <typeparam name="T">The type of member to set.</typeparam>
    public class ItemEventArgs<T> : ItemEventArgs
    {
        /// <summary>
        /// Gets the item from the sender.
        /// </summary>
        public new T Item
        {
            get
            {
                // Hides the base property rather than overriding it, so code holding an
                // ItemEventArgs reference gets the untyped object. The cast cannot fail, because
                // only the T constructor sets the value. A value-type T is boxed in the base and
                // unboxed here.
                return (T)base.Item;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="ItemEventArgs{T}"/>.
        /// </summary>
        /// <param name="item">The generic item member to send with the event.</param>
        public ItemEventArgs(T item)
            : base(item)
        {
        }
    }
}
