/*
 * Tracks a state held as enum values, changes it under a lock and raises StateChanged whenever a
 * call actually changes it. EnumFlagsStateHandler<T> keeps the flags as a UInt64 bit mask. Callers
 * add bits, remove bits or both, either unconditionally or only when the current mask does, or
 * does not, overlap a guard mask. EnumStateHandler<T> keeps one value that is replaced whole,
 * optionally only when the current value is, or is not, in a guard list. Each mutator captures old
 * and new state inside the lock, then throws if asked and the guard failed, then raises the event
 * only if old and new differ.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Helpers
{
    public class EnumFlagsStateHandler<T>
        where T : struct, IConvertible
    {
        /// <summary>
        /// Lock object taken around every change to _State.
        /// </summary>
        private object _SyncRoot = new object();
        /// <summary>
        /// The flags as raw bits. The mask starts at 0, so State starts as T's zero value.
        /// </summary>
        private UInt64 _State;

        public event EventHandler<ValueChangedFromEventArgs<T>> StateChanged;

        public T State
        {
            // Enum.ToObject accepts bit combinations that match no named member, so State can hold
            // combined flags.
            get { return Cast(_State); }
        }

        private void OnStateChanged(UInt64 oldValue, UInt64 newValue)
        {
            // Runs after the caller has released the lock, so handlers execute without holding
            // _SyncRoot.
            if (StateChanged != null)
            {
                StateChanged(this, new ValueChangedFromEventArgs<T>(Cast(newValue), Cast(oldValue)));
            }
        }

        /// <summary>
        /// Is returns true when the state shares any bit with value, not only when it has all of
        /// them. For example, state 0b0101 tested with 0b0110 shares 0b0100 and passes.
        /// </summary>
        public bool Is(T value)
        {
            return IsImpl(Cast(value));
        }

        public bool IsNot(T value)
        {
            return !IsImpl(Cast(value));
        }

        public void Clear()
        {
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                _State = 0;
                newValue = _State;
            }

            // Events fire only on a real change, so clearing a state that is already 0 raises
            // nothing.
            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }
        }

        public void Add(T value)
        {
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                AddImpl(Cast(value));
                newValue = _State;
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }
        }

        /// <summary>
        /// Returns true only when at least one of the requested bits was set and is now cleared.
        /// </summary>
        public bool Remove(T value)
        {
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                RemoveImpl(Cast(value));
                newValue = _State;
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }
            return oldValue != newValue;
        }

        public bool AddRemove(T addState, T removeState)
        {
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                AddRemoveImpl(Cast(addState), Cast(removeState));
                newValue = _State;
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }
            return oldValue != newValue;
        }

        /// <summary>
        /// Sets value's bits only if the state overlaps validStates. Returns true whenever the
        /// guard passed, even when those bits were already set; in that case no event is raised.
        /// </summary>
        public bool IfAdd(T validStates, T value, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                returnValue = IfAddImpl(Cast(validStates), Cast(value));
                newValue = _State;
            }

            // The throw happens after the lock is released. A failed guard has changed nothing, so
            // skipping the event below loses no change.
            if (throwError && !returnValue)
            {
                // The message shows the current state, read again after the lock is released.
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        public bool IfAdd(T validStates, T value)
        {
            return IfAdd(validStates, value, false);
        }

        public bool IfRemove(T validStates, T value, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;

                returnValue = IfRemoveImpl(Cast(validStates), Cast(value));

                newValue = _State;
            }
            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        public bool IfRemove(T validStates, T value)
        {
            return IfRemove(validStates, value, false);
        }

        /// <summary>
        /// Applies the guard, then adds and removes as AddRemoveImpl does. A failure message names
        /// addState only.
        /// </summary>
        public bool IfAddRemove(T validStates, T addState, T removeState, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                returnValue = IfAddRemoveImpl(Cast(validStates), Cast(addState), Cast(removeState));
                newValue = _State;
            }

            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    addState,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Inverse guard: adds and removes only when the state does not overlap invalidStates.
        /// </summary>
        public bool IfNotAddRemove(T validStates, T addState, T removeState, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                returnValue = IfNotAddRemoveImpl(Cast(validStates), Cast(addState), Cast(removeState));
                newValue = _State;
            }
            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    addState,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Adds only when the state neither equals invalidStates nor shares a bit with it. An
        /// invalidStates of 0 blocks the add only when the state itself is 0.
        /// </summary>
        public bool IfNotAdd(T invalidStates, T value, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;

                returnValue = IfNotAddImpl(Cast(invalidStates), Cast(value));

                newValue = _State;

            }
            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        public bool IfNotAdd(T invalidStates, T value)
        {
            return IfNotAdd(invalidStates, value, false);
        }


        public bool IfNotRemove(T invalidStates, T value, bool throwError)
        {
            bool returnValue;
            UInt64 oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = _State;
                returnValue = IfNotRemoveImpl(Cast(invalidStates), Cast(value));
                newValue = _State;
            }
            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    Cast(_State)));
            }

            if (oldValue != newValue)
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }

        public bool IfNotRemove(T invalidStates, T value)
        {
            return IfNotRemove(invalidStates, value, false);
        }

        private bool IsImpl(UInt64 value)
        {
            // The equality test covers a value of 0, which has no bits to share, so Is(0) is true
            // only when the state is exactly 0.
            return (_State == value) || ((_State & value) != 0);
        }

        private void AddImpl(UInt64 value)
        {
            _State = _State | value;
        }

        private void RemoveImpl(UInt64 value)
        {
            // Clears exactly the bits in value and leaves the rest alone: 0b0111 & ~0b0010 =
            // 0b0101.
            _State = _State & ~value;
        }

        private void AddRemoveImpl(UInt64 addState, UInt64 removeState)
        {
            // Adding before removing means a bit named in both masks ends up cleared. Starting
            // from 0, adding 0b011 and removing 0b010 gives 0b011 and then 0b001.
            AddImpl(addState);
            RemoveImpl(removeState);
        }

        private bool IfAddImpl(UInt64 validStates, UInt64 value)
        {
            bool returnValue = true;
            if (IsImpl(validStates))
            {
                AddImpl(value);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private bool IfNotAddImpl(UInt64 invalidStates, UInt64 value)
        {
            bool returnValue = true;
            if (!IsImpl(invalidStates))
            {
                AddImpl(value);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private bool IfRemoveImpl(UInt64 validStates, UInt64 value)
        {
            bool returnValue = true;
            if (IsImpl(validStates))
            {
                RemoveImpl(value);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private bool IfNotRemoveImpl(UInt64 invalidStates, UInt64 value)
        {
            bool returnValue = true;
            if (!IsImpl(invalidStates))
            {
                RemoveImpl(value);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private bool IfAddRemoveImpl(UInt64 validStates, UInt64 addState, UInt64 removeState)
        {
            bool returnValue = true;
            if (IsImpl(validStates))
            {
                AddRemoveImpl(addState, removeState);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private bool IfNotAddRemoveImpl(UInt64 invalidStates, UInt64 addState, UInt64 removeState)
        {
            bool returnValue = true;
            if (!IsImpl(invalidStates))
            {
                AddRemoveImpl(addState, removeState);
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private static T Cast(UInt64 value)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        private static UInt64 Cast(T value)
        {
            // Goes through IConvertible.ToUInt64 with no format provider, so the bits are carried
            // over as an unsigned 64-bit mask.
            return value.ToUInt64(null);
        }
    }

    /// <summary>
    /// Holds exactly one enum value and replaces it whole, instead of combining bits. Guards test
    /// whether the current value is one of the values in an array.
    /// </summary>
    public class EnumStateHandler<T>
        where T : struct, IConvertible
    {
        private object _SyncRoot = new object();
        public event EventHandler<ValueChangedFromEventArgs<T>> StateChanged;
        /// <summary>
        /// Starts as default(T) until the first successful set.
        /// </summary>
        public T State { get; private set; }

        public bool Is(T value)
        {
            // Wraps the single value in a one-element array, so both overloads share IsImpl.
            return Is(new[] { value });
        }
        public bool Is(T[] values)
        {
            if (values == null) { throw new ArgumentNullException("values"); }

            return IsImpl(values);
        }

        public bool IsNot(T value)
        {
            return IsNot(new[] { value });
        }
        public bool IsNot(T[] values)
        {
            if (values == null) { throw new ArgumentNullException("values"); }

            return !IsImpl(values);
        }

        public void Set(T value)
        {
            T oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = State;
                State = value;
                newValue = State;
            }
            // Object.Equals compares the boxed values, so setting the current value again raises
            // no event.
            if (!Object.Equals(oldValue, newValue))
            {
                OnStateChanged(oldValue, newValue);
            }
        }

        public bool IfSet(T validState, T value, bool throwError)
        {
            return IfSet(new[] { validState }, value, throwError);
        }
        public bool IfSet(T validState, T value)
        {
            return IfSet(new[] { validState }, value, false);
        }
        /// <summary>
        /// Replaces the state only when it equals one of validStates. An empty array never matches,
        /// so the call returns false, or throws when throwError is set. Returns true even when
        /// value equals the current state, and then raises no event.
        /// </summary>
        public bool IfSet(T[] validStates, T value, bool throwError)
        {
            if (validStates == null) { throw new ArgumentNullException("validStates"); }

            bool returnValue;
            T oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = State;
                returnValue = IfSetImpl(validStates, value);
                newValue = State;
            }

            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    State));
            }

            if (!Object.Equals(oldValue, newValue))
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }
        public bool IfSet(T[] validStates, T value)
        {
            if (validStates == null) { throw new ArgumentNullException("validStates"); }

            return IfSet(validStates, value, false);
        }

        public bool IfNotSet(T invalidState, T value, bool throwError)
        {
            return IfNotSet(new[] { invalidState }, value, throwError);
        }
        public bool IfNotSet(T invalidState, T value)
        {
            return IfNotSet(new[] { invalidState }, value, false);
        }
        /// <summary>
        /// An empty invalidStates array never matches, so the value is always set.
        /// </summary>
        public bool IfNotSet(T[] invalidStates, T value, bool throwError)
        {
            if (invalidStates == null) { throw new ArgumentNullException("invalidStates"); }

            bool returnValue;
            T oldValue, newValue;
            lock (_SyncRoot)
            {
                oldValue = State;
                returnValue = IfNotSetImpl(invalidStates, value);
                newValue = State;
            }

            if (throwError && !returnValue)
            {
                throw new InvalidOperationException(String.Format("Cannot change state to '{0}' while it is '{1}'",
                    value,
                    State));
            }

            if (!Object.Equals(oldValue, newValue))
            {
                OnStateChanged(oldValue, newValue);
            }

            return returnValue;
        }
        public bool IfNotSet(T[] invalidStates, T value)
        {
            if (invalidStates == null) { throw new ArgumentNullException("invalidStates"); }

            return IfNotSet(invalidStates, value, false);
        }

        private bool IsImpl(T[] values)
        {
            // Array.IndexOf on a T[] compares with T's default equality and returns -1 when
            // nothing matches.
            return Array.IndexOf(values, State) > -1;
        }

        private bool IfSetImpl(T[] validStates, T value)
        {
            bool returnValue = true;
            if (IsImpl(validStates))
            {
                State = value;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;

        }

        private bool IfNotSetImpl(T[] invalidStates, T value)
        {
            bool returnValue = true;
            if (!IsImpl(invalidStates))
            {
                State = value;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        private void OnStateChanged(T oldValue, T newValue)
        {
            if (StateChanged != null)
            {
                // The event args receive the new value first and the old value second, in the same
                // order as the flags handler.
                StateChanged(this, new ValueChangedFromEventArgs<T>(newValue, oldValue));
            }
        }
    }
}
