/*
 * Holds a value that falls back to a default until it is overridden, in two forms. The struct has
 * no notifications of its own, so its owner raises change events. The class invokes a callback
 * whenever the effective value changes, comparing values with an injected comparer or the
 * provider's default one. In both, Value returns the override once one exists and the default
 * before that. Each public constructor of the class stores exactly one of its two callback kinds,
 * and OnValueChanged invokes whichever was stored.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// The fields are public and the struct is mutable, so it must be changed through the field
    /// that holds it; a change made to a copy never reaches the owner.
    /// </summary>
    internal struct MetroValueOrDefaultSlim<T>
    {
        public T DefaultValue;
        public bool ValueOverrided;
        public T OverrideValue;

        public T Value
        {
            get { return ValueOverrided ? OverrideValue : DefaultValue; }
        }

        /// <summary>
        /// Switches to the override and seeds it with the current default the first time, so Value
        /// reads the same right after the switch. Later calls leave an existing override alone.
        /// Owners call this before writing OverrideValue.
        /// </summary>
        public void OverridingValue()
        {
            if (!ValueOverrided)
            {
                OverrideValue = DefaultValue;
                ValueOverrided = true;
            }
        }
    }

    internal class MetroValueOrDefault<T>
    {
        private readonly IEqualityComparer<T> _Comparer;
        private readonly Action _OnValueChangedMethod;
        private readonly Action<T> _OnValueChangedWithArgMethod;
        private T _DefaultValue;
        private T _Value;
        /// <summary>
        /// Becomes true on any assignment to Value, even one equal to the default. From then on,
        /// DefaultValue changes no longer reach Value.
        /// </summary>
        private bool _ValueSet;

        public MetroValueOrDefault(Action<T> onValueChangedWithArgMethod)
            : this(onValueChangedWithArgMethod, default(T), MetroComparerProvider<T>.Default)
        {
        }

        public MetroValueOrDefault(Action<T> onValueChangedWithArgMethod, T defaultValue)
            : this(onValueChangedWithArgMethod, defaultValue, MetroComparerProvider<T>.Default)
        {
        }

        public MetroValueOrDefault([NotNull] Action<T> onValueChangedWithArgMethod, T defaultValue, [NotNull] IEqualityComparer<T> comparer)
            : this(defaultValue, comparer)
        {
            if (onValueChangedWithArgMethod == null)
            {
                throw new ArgumentNullException("onValueChangedWithArgMethod");
            }
            _OnValueChangedWithArgMethod = onValueChangedWithArgMethod;
        }

        public MetroValueOrDefault(Action onValueChangedMethod)
            : this(onValueChangedMethod, default(T), MetroComparerProvider<T>.Default)
        {
        }

        public MetroValueOrDefault(Action onValueChangedMethod, T defaultValue)
            : this(onValueChangedMethod, defaultValue, MetroComparerProvider<T>.Default)
        {
        }

        public MetroValueOrDefault([NotNull] Action onValueChangedMethod, T defaultValue, [NotNull] IEqualityComparer<T> comparer)
            : this(defaultValue, comparer)
        {
            if (onValueChangedMethod == null)
            {
                throw new ArgumentNullException("onValueChangedMethod");
            }
            _OnValueChangedMethod = onValueChangedMethod;
        }

        /// <summary>
        /// Shared by the public constructors. A null comparer throws before any callback is stored.
        /// </summary>
        private MetroValueOrDefault(T defaultValue, [NotNull] IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            _DefaultValue = defaultValue;
            _Comparer = comparer;
        }

        public T DefaultValue
        {
            get { return _DefaultValue; }
            // A new default raises the callback only while no value has been set, because only
            // then does Value return the new default.
            set
            {
                if (!_Comparer.Equals(_DefaultValue, value))
                {
                    _DefaultValue = value;
                    if (!_ValueSet)
                    {
                        OnValueChanged(value);
                    }
                }
            }
        }

        public T Value
        {
            get { return _ValueSet ? _Value : _DefaultValue; }
            set
            {
                // The callback fires only when the effective value changes. Example: the default
                // is 5 and no value is set. Assigning 5 raises nothing but still marks the value
                // as set, so a later DefaultValue of 7 leaves Value at 5 and raises nothing.
                T currentValue = Value;
                _ValueSet = true;
                _Value = value;
                if (!_Comparer.Equals(currentValue, value))
                {
                    OnValueChanged(value);
                }
            }
        }

        /// <summary>
        /// Prefers the callback that takes the value. Otherwise it uses the parameterless one,
        /// which the public constructor that was used has already checked for null.
        /// </summary>
        private void OnValueChanged(T value)
        {
            if (_OnValueChangedWithArgMethod != null)
            {
                _OnValueChangedWithArgMethod(value);
            }
            else
            {
                _OnValueChangedMethod();
            }
        }
    }
}
