/*
 * Carries the old and new value of a change that handlers can cancel through the inherited Cancel
 * flag; the generic subclass hides both properties with typed versions that cast the stored
 * objects back to T.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Events
{
    public class ValueChangingEventArgs : CancelEventArgs
    {
        public object NewValue { get; private set; }

        public object OldValue { get; private set; }

        public ValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    public class ValueChangingEventArgs<T> : ValueChangingEventArgs
    {
        public new T NewValue { get { return (T) base.NewValue; } }

        public new T OldValue { get { return (T)base.OldValue; } }

        public ValueChangingEventArgs(T oldValue, T newValue) : base(oldValue, newValue)
        {
        }
    }
}
