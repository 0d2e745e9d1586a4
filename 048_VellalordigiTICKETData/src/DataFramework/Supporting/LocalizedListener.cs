/*
 * Wraps another localized value and forwards every member to it. After each write it calls the
 * callback with the fixed property name: setting Value or a culture entry, adding, clearing, and
 * any removal that actually removed something. Reads, enumeration and Clone pass straight through
 * without notifying. The callback runs only after the inner call returns, so a write that throws
 * reports nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    /// <summary>
    /// A view of an entity's localized column that reports every change under the column's
    /// property name, so editing one language marks the entity changed.
    /// </summary>
    public class LocalizedListener<T> : ILocalized<T>
    {
        private readonly ILocalized<T> _Inner;
        /// <summary>
        /// Called directly with the property name after each change.
        /// </summary>
        private readonly Action<string> _OnChanged;
        private readonly string _PropertyName;

        public LocalizedListener([NotNull] ILocalized<T> inner, [NotNull] string propertyName, [NotNull] Action<string> onChanged)
        {
            if (inner == null) throw new ArgumentNullException("inner");
            if (propertyName == null) throw new ArgumentNullException("propertyName");
            if (onChanged == null) throw new ArgumentNullException("onChanged");

            _Inner = inner;
            _PropertyName = propertyName;
            _OnChanged = onChanged;
        }

        public T Value
        {
            get { return _Inner.Value; }
            set
            {
                _Inner.Value = value;
                // Notifies on every set, even when the new value equals the old one.
                _OnChanged(_PropertyName);
            }
        }

        public T this[CultureInfo key]
        {
            get { return _Inner[key]; }
            set
            {
                _Inner[key] = value;
                _OnChanged(_PropertyName);
            }
        }

        /// <summary>
        /// Keys and Values are the inner collections as returned, so any edit made through them
        /// goes around the callback.
        /// </summary>
        public ICollection<CultureInfo> Keys { get { return _Inner.Keys; } }

        public ICollection<T> Values { get { return _Inner.Values; } }

        public int Count { get { return _Inner.Count; } }

        public bool IsReadOnly { get { return _Inner.IsReadOnly; } }

        public ILocalized<T> Clone()
        {
            // The clone comes from the inner value and is not wrapped, so edits to it report
            // nothing.
            return _Inner.Clone();
        }

        public void Add(CultureInfo key, T value)
        {
            _Inner.Add(key, value);
            _OnChanged(_PropertyName);
        }

        public void Add(KeyValuePair<CultureInfo, T> item)
        {
            _Inner.Add(item);
            _OnChanged(_PropertyName);
        }

        public void Clear()
        {
            _Inner.Clear();
            // Clear notifies even when the inner dictionary was already empty.
            _OnChanged(_PropertyName);
        }

        public bool Remove(CultureInfo key)
        {
            var result = _Inner.Remove(key);
            // Notifies only when an entry was actually removed.
            if (result) _OnChanged(_PropertyName);
            return result;
        }

        public bool Remove(KeyValuePair<CultureInfo, T> item)
        {
            var result = _Inner.Remove(item);
            if (result) _OnChanged(_PropertyName);
            return result;
        }

        public bool Contains(KeyValuePair<CultureInfo, T> item) { return _Inner.Contains(item); }

        public bool ContainsKey(CultureInfo key) { return _Inner.ContainsKey(key); }

        public void CopyTo(KeyValuePair<CultureInfo, T>[] array, int arrayIndex) { _Inner.CopyTo(array, arrayIndex); }

        public bool TryGetValue(CultureInfo key, out T value) { return _Inner.TryGetValue(key, out value); }

        public IEnumerator<KeyValuePair<CultureInfo, T>> GetEnumerator() { return _Inner.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
