using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Repositories
{
    /// <summary>
    /// Defines a keyed collection of associated key-value pairs that is sorted
    /// or can be accessed by its index
    /// </summary>
    /// <typeparam name="TKey">
    /// The key in the associated key-value pair
    /// </typeparam>
    /// <typeparam name="TValue">
    /// The value in the associated key-value pair
    /// </typeparam>
    /// <remarks>
    /// This class was ported from the System.Collections.Specialized.OrderedDictionary, but is
    /// Generic in nature. <seealso cref="System.Collections.Specialized.OrderedDictionary"/> for 
    /// more details on the implementation
    /// </remarks>
    public interface IOrderedDictionary<TKey, TValue> : 
        IDictionary<TKey, TValue>, System.Collections.Specialized.IOrderedDictionary
    {

        /// <summary>
        /// Gets the number of key/value pairs contained in the
        /// <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <returns>
        /// The number of key/value pairs contained in the <see
        /// cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </returns>
        /// <exception cref="O:System.ObjectDisposedException"/>
        int Count { get; }

        /// <summary>
        /// Gets an <see cref="ICollection{T}"/> containing the keys 
        /// in the <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <returns>An <see cref="ICollection{T}"/> containing the keys in
        /// the <see cref="IOrderedDictionary{TKey, TValue}"/></returns>
        /// <exception cref="O:System.ObjectDisposedException"/>
        ICollection<TKey> Keys { get; }

        /// <summary>
        /// Gets an <see cref="ICollection{T}"/> containing the values 
        /// in the <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        ICollection<TValue> Values { get; }

        /// <summary>
        /// Gets the <see cref="TValue"/> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="TValue"/> at the specified index.
        /// </value>
        TValue this[int index] { get; set; }

        /// <summary>
        /// Gets the <see cref="TValue"/> with the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="TValue"/>.
        /// </value>
        TValue this[TKey key] { get; set; }

        /// <summary>
        /// Adds a key and value to the <see
        /// cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentNullException"><para><paramref name="key"/> is a null
        ///        reference (Nothing in Visual Basic).</para></exception>
        /// <exception cref="O:System.ObjectDisposedException"/>
        void Add(TKey key, TValue value);
        /// <summary>
        /// Removes all elements from the <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <exception cref="O:System.ObjectDisposedException"/>

        void Clear();
        /// <summary>
        /// Determines whether the <see cref="IOrderedDictionary{TKey, TValue}"/>
        /// contains an element with the specified key.
        /// </summary>
        /// <inheritdoc />
        /// <exception cref="O:System.ObjectDisposedException"/>

        bool ContainsKey(TKey key);

        /// <summary>
        /// Determines whether the <see cref="IOrderedDictionary{TKey, TValue}"/>
        /// contains an element with the specified value.
        /// </summary>
        /// <inheritdoc />
        /// <exception cref="O:System.ObjectDisposedException"/>
        /// 
        bool ContainsValue(TValue value);
        /// <summary>
        /// Determines whether the <see cref="IOrderedDictionary{TKey, TValue}"/>
        /// contains an element with the specified value.
        /// </summary>
        /// <inheritdoc />
        /// <param name="value"></param>
        /// <param name="comparer"></param>
        /// <exception cref="O:System.ObjectDisposedException"/>
        /// 
        bool ContainsValue(TValue value, IEqualityComparer<TValue> comparer);
        /// <summary>
        /// Returns an enumerator that iterates through each keyed item
        /// in the <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <inheritdoc />
        /// <exception cref="O:System.ObjectDisposedException"/>
        /// 
        new IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        /// <summary>
        /// Returns the <see cref="KeyValuePair{TKey, TValue}"/> at the given index.
        /// </summary>
        /// <param name="index">
        /// The index of the <see cref="KeyValuePair{TKey, TValue}"/> whose key/value
        /// pair is to be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="KeyValuePair{TKey, TValue}"/> that represents the key/value
        /// pair at the specified index.
        /// </returns>
        /// <exception cref="O:System.ArgumentOutOfRangeException"/>
        /// 
        KeyValuePair<TKey, TValue> GetItem(int index);

        /// <summary>
        /// Gets the <see cref="TValue"/> with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>
        /// The <see cref="TValue"/>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="key"/> is a null reference (Nothing in
        /// Visual Basic).</para>
        /// </exception>
        TValue GetValue(TKey key);

        /// <summary>
        /// Returns the zero-based index of the specified key in
        /// the key/value pairs contained in the <see cref="IOrderedDictionary{TKey, TValue}"/>.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>The zero-based index of the <paramref name="key"/> parameter, if found; otherwise, -1.</returns>
        int IndexOf(TKey key);

        /// <summary>
        /// Inserts the specified key and value into the <see
        /// cref="IOrderedDictionary{TKey, TValue}"/> at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void Insert(int index, TKey key, TValue value);

        /// <summary>
        /// Removes the value with the specified key
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <returns>True if the value was found, false otherwise</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="key"/> is a null reference (Nothing in
        /// Visual Basic).</para>
        /// </exception>
        new bool Remove(TKey key);

        /// <summary>
        /// Removes the key and value at the specified index
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveAt(int index);

        /// <summary>
        /// Sets the <see cref="TValue"/> of the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        void SetItem(int index, TValue value);

        /// <summary>
        /// Sets the <see cref="TValue"/> with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="key"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        void SetValue(TKey key, TValue value);

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <inheritdoc/>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="key"/> is a null reference (Nothing in
        /// Visual Basic).</para>
        /// </exception>
        new bool TryGetValue(TKey key, out TValue value);

    }

}
