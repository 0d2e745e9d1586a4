/*
 * Adapts a Windows Forms control property to the coercible-value pattern. Reads and writes are
 * moved onto the control's UI thread, and the control's own change event is subscribed, so user
 * edits refresh the cached value and raise ValueChanged. While a write made through this class
 * updates the control, a suppression flag is set. The change event the control raises during that
 * write therefore does not notify listeners a second time.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Controls
{
    using System;
    using System.ServiceModel;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Exposes the properties and methods used to coerce relative controls to implement the Coercible specification.
    /// </summary>
    internal abstract class CoercibleControlValue<TOwner, TValue>
    : CoercibleValueBase<TOwner, TValue>, IWritableCoercibleValue<TOwner, TValue>
        where TOwner : Control, IExtensibleObject<TOwner>
    {
        private volatile bool _SuppressValueChanged;

        protected CoercibleControlValue(string propertyName)
            : base(propertyName)
        {
        }

        protected abstract void AddValueChangedEventHandler(EventHandler eventHandler);
        protected abstract void RemoveValueChangedEventHandler(EventHandler eventHandler);

        /// <summary>
        /// Moves the change-event subscription from the old control to the new one, then lets the
        /// base mark the cached value as unknown.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TOwner oldValue, TOwner newValue)
        {
            if (oldValue != null)
            {
                this.RemoveValueChangedEventHandler(this.OnValueChangedEventHandler);
            }
            if (newValue != null)
            {
                this.AddValueChangedEventHandler(this.OnValueChangedEventHandler);
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        protected override void OnValueChanged(object value)
        {
            // Notifications are dropped only while ValueSetTyped is writing to the control. The
            // base Value setter calls this again after the write returns, with the flag cleared,
            // so listeners hear of the change once.
            if (!this._SuppressValueChanged)
            {
                base.OnValueChanged(value);
            }
        }

        /// <summary>
        /// Raised by the control; the value is read back from the control and passed to
        /// OnValueChanged to update the cache and notify listeners. It does not go through the
        /// Value setter, which would write it back to the control.
        /// </summary>
        private void OnValueChangedEventHandler(object sender, EventArgs e)
        {
            this.OnValueChanged(this.ValueGetTyped());
        }
        protected sealed override TValue ValueGetTyped()
        {
            DebugX.WriteLine("ValueGetTyped");
            this.EnsureAssociatedObject();
            // Off the UI thread, Invoke runs the getter on the control's thread, and the boxed
            // result is cast back to TValue.
            return this.AssociatedObject.InvokeRequired ? (TValue)this.AssociatedObject.Invoke(new Func<TValue>(this.ValueGetThreadSafe)) : this.ValueGetThreadSafe();
        }
        protected abstract TValue ValueGetThreadSafe();
        protected sealed override void ValueSetTyped(TValue value)
        {
            DebugX.WriteLine("SetTargetValue");
            this.EnsureAssociatedObject();
            if (this.AssociatedObject.InvokeRequired)
            {
                // Re-enters this method on the UI thread, so the suppression flag and the write
                // below only ever run there.
                this.AssociatedObject.Invoke(new Action<TValue>(this.ValueSetTyped), value);
                return;
            }

            lock (this)
            {
                // The finally clears the flag even if the write throws, so later change events
                // from the control are not silenced.
                try
                {
                    this._SuppressValueChanged = true;
                    this.ValueSetThreadSafe(value);
                }
                finally
                {
                    this._SuppressValueChanged = false;
                }
            }
        }
        protected abstract void ValueSetThreadSafe(TValue value);
    }
}
