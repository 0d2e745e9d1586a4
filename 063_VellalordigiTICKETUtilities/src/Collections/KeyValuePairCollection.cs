using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Represents a collection of key value pairs.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class KeyValuePairCollection<TKey, TValue> : Collection<KeyValuePair<TKey, TValue>>
    {
        #region Methods

        /// <summary>
        /// Adds a new key value pair to the collection.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(TKey key, TValue value)
        {
            // Duplicate keys are allowed; this is a list of pairs, not a map.
            Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <summary>
        /// Converts a dictionary to a <see cref="KeyValuePairCollection"/>.
        /// </summary>
        /// <param name="value">The value to convert to a collection.</param>
        /// <returns>Returns the collection.</returns>
        public static implicit operator KeyValuePairCollection<TKey, TValue>(Dictionary<TKey, TValue> value)
        {
            // A Dictionary is not an IList, so this uses the IEnumerable constructor and copies
            // the entries in the dictionary's enumeration order. Later changes to the dictionary
            // are not seen, and a null dictionary throws ArgumentNullException from ToList.
            return (new KeyValuePairCollection<TKey, TValue>(value));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="KeyValuePairCollection"/> class.
        /// </summary>
        public KeyValuePairCollection()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="KeyValuePairCollection"/> class.
        /// </summary>
        /// <param name="collection">The list to wrap.</param>
        public KeyValuePairCollection(IList<KeyValuePair<TKey, TValue>> collection) : base(collection)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="KeyValuePairCollection"/> class.
        /// </summary>
        /// <param name="collection">The collection to wrap.</param>
        public KeyValuePairCollection(IEnumerable<KeyValuePair<TKey, TValue>> collection) : base(collection.ToList())
        {
        }

        #endregion
    }
}
