/*
 * Puts a typed face on the untyped AttachedObject lifecycle. Each sealed override casts its object
 * argument to T, runs the typed virtual hook, then the base hook, so subclasses override only the
 * typed versions. The explicit interface members route to the same protected members. A change of
 * the associated object is also raised as the AssociatedObjectChanged event.
 */
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Behaviors {
    public abstract class AttachedObject<T> : AttachedObject, IAttachedObject<T> {
        protected T AssociatedObject {
            get {
                return (T)base.AssociatedObject;
            }
        }
        
        public event System.EventHandler<ValueChangedFromEventArgs<T>> AssociatedObjectChanged;
        
        T IAttachedObject<T>.AssociatedObject {
            get {
                return this.AssociatedObject;
            }
        }
        
        void IAttachedObject<T>.Attach(T value) {
            this.Attach(value);
        }
        
        /// <summary>
        /// Sealed so the untyped entry always reaches the typed Attach; the cast throws when the
        /// value is not a T.
        /// </summary>
        protected sealed override void Attach(object value) {
            this.Attach((T)value);
        }
        
        protected virtual void Attach(T value) {
            // A base call is non-virtual, so this reaches the base Attach directly instead of
            // looping back through the sealed override.
            base.Attach(value);
        }
        
        protected sealed override void OnAttaching(object value) {
            this.OnAttaching((T)value);
            base.OnAttaching(value);
        }
        
        protected sealed override void OnAttached(object value) {
            this.OnAttached((T)value);
            base.OnAttached(value);
        }
        
        protected sealed override void OnDetaching(object value) {
            this.OnDetaching((T)value);
            base.OnDetaching(value);
        }
        
        protected sealed override void OnDetached(object value) {
            this.OnDetached((T)value);
            base.OnDetached(value);
        }
        
        protected virtual void OnAttaching(T value) {
        }
        
        protected virtual void OnDetaching(T value) {
        }
        
        protected virtual void OnAttached(T value) {
        }
        
        protected virtual void OnDetached(T value) {
        }
        
        protected sealed override void OnAssociatedObjectChanged(object oldValue, object newValue) {
            this.OnAssociatedObjectChanged(((T)(oldValue)), ((T)(newValue)));
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }
        
        protected virtual void OnAssociatedObjectChanged(T oldValue, T newValue) {
            // The event fires before the base class's change hook runs, and the args are given the
            // new value first and the old value second.
            if ((this.AssociatedObjectChanged != null)) {
                this.AssociatedObjectChanged(this, new ValueChangedFromEventArgs<T>(newValue, oldValue));
            }
        }
    }
}
