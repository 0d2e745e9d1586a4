/*
 * Reads and writes one property of a WinForms Control through reflection so the property can be
 * used from any thread. When the control reports InvokeRequired, access goes through
 * Control.Invoke; otherwise the PropertyInfo is called directly. The PropertyAccess bits decide
 * which of the two delegates are created, whether Value reads the control each time, and whether
 * writes reach it. The constructor reads the current value once, whatever the access mode, to seed
 * the cache.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    public class ThreadSafeControlPropertyAccessor<T>
    {
        private T _Value;
        private Action<T> _SetValueDelegate;
        private Func<T> _GetValueDelegate;

        private Control _Owner;
        private PropertyInfo _Property;
        private PropertyAccess _PropertyAccess;

        public T Value
        {
            // With Read set, every get refreshes the cache from the control. Without it, the
            // getter returns the last cached value.
            get
            {
                if ((_PropertyAccess & PropertyAccess.Read) == PropertyAccess.Read) { _Value = GetValue(); }
                return _Value;
            }
            set
            {
                // A write equal to the cached value is skipped. With Write unset, assignment
                // changes neither the cache nor the control.
                if (!object.Equals(_Value, value))
                {
                    if ((_PropertyAccess & PropertyAccess.Write) == PropertyAccess.Write) { _Value = value; SetValue(value); }
                }
            }
        }

        /// <summary>
        /// Looks the property up by name on the owner's runtime type. If owner is null, the lookup
        /// also yields null, but the owner check runs first and names owner in the exception.
        /// </summary>
        public ThreadSafeControlPropertyAccessor(Control owner, string propertyName, PropertyAccess propertyAccess) : this(owner, owner?.GetType().GetProperty(propertyName), propertyAccess) { }
        public ThreadSafeControlPropertyAccessor(Control owner, PropertyInfo property, PropertyAccess propertyAccess)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (property == null) { throw new ArgumentNullException("property"); }

            _Owner = owner;
            _Property = property;
            _PropertyAccess = propertyAccess;

            if ((_PropertyAccess & PropertyAccess.Read) == PropertyAccess.Read) { _GetValueDelegate = this.GetValueSafe; }
            if ((_PropertyAccess & PropertyAccess.Write) == PropertyAccess.Write) { _SetValueDelegate = this.SetValueSafe; }

            _Value = GetValueSafe();
        }

        private void SetValue(T value)
        {
            if (_Owner.InvokeRequired)
            {
                // Control.Invoke blocks until the UI thread has run the setter.
                _Owner.Invoke(_SetValueDelegate, value);
            }
            else { SetValueSafe(value); }
        }
        private void SetValueSafe(T value)
        {
            _Property.SetValue(_Owner, value, null);
        }

        private T GetValue()
        {
            T value;
            if (_Owner.InvokeRequired)
            {
                // The boxed result from Invoke is cast back to T.
                value = (T)_Owner.Invoke(_GetValueDelegate);
            }
            else { value = GetValueSafe(); }
            return value;
        }
        private T GetValueSafe()
        {
            return (T)_Property.GetValue(_Owner, null);
        }
    }
}
