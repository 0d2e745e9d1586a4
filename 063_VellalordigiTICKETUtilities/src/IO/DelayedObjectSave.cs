/*
 * Typed layer over the untyped DelayedObjectSave. Write and Value pass through the base, and the
 * sealed object overrides cast to T before they call the typed OnWrite and OnSave. By default,
 * OnWrite stores the written value in Value.
 */
namespace Vellalor.digiTICKET.Utilities.IO
{
    using System;

    public abstract class DelayedObjectSave<T> : DelayedObjectSave
    {
        protected DelayedObjectSave(TimeSpan saveDelay)
            : base(saveDelay)
        { }

        protected DelayedObjectSave(TimeSpan saveDelay, object syncRoot)
            : base(saveDelay, syncRoot)
        { }

        protected DelayedObjectSave()
        { }

        public void Write(T value)
        {
            base.Write(value);
        }

        public new T Value
        {
            get
            {
                return (T)base.Value;
            }
            protected set
            {
                base.Value = value;
            }
        }

        /// <summary>
        /// A value that is not a T makes this cast throw InvalidCastException.
        /// </summary>
        protected sealed override void OnSave(object value)
        {
            this.OnSave((T)value);
        }

        protected sealed override void OnWrite(object value)
        {
            this.OnWrite((T)value);
        }

        protected virtual void OnWrite(T value)
        {
            this.Value = value;
        }

        protected abstract void OnSave(T value);
    }
}
