using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.DataFrameworkProperties
{
    /// <summary>
    /// A dictionary of <typeparamref name="TValue"/> for a <see cref="IDataFrameworkPropertyHost{TProperty, TValue}"/> backed by <see cref="Parameter"/> items and <see cref="IDataFrameworkProperty{TValue}"/> instances provided by <see cref="IDataFrameworkPropertyHost{TProperty, TValue}"/>.
    /// </summary>
    /// <typeparam name="TParent">The type of the <see cref="IDataFrameworkPropertyHost{TProperty, TValue}"/>.</typeparam>
    /// <typeparam name="TProperty">The type of the <see cref="IDataFrameworkProperty{TValue}"/> used to back the collection.</typeparam>
    internal class DataFrameworkPropertyDictionary<TParent, TProperty, TValue> : IDataFrameworkPropertyDictionary<TValue> 
        where TParent : IList<TProperty>
        where TProperty : IDataFrameworkProperty<TValue>, new()
    {
        /// <summary>
        /// The host's property list (a child collection, which sets each added property's parent).
        /// </summary>
        private readonly TParent _Parent;

        /// <summary>
        /// The <see cref="Parameter"/> items of the key category, by key.
        /// </summary>        
        private readonly IReadOnlyDictionary<string, Parameter> _PropertyTypeParametersDictionary;

        /// <summary>
        /// Initializes a new instance of <see cref="DataFrameworkPropertyDictionary{TParent, TProperty, TValue}"/> for the specified <see cref="IDataFrameworkPropertyHost{TProperty, TValue}"/>.
        /// </summary>
        /// <param name="parent">The parent object for the <see cref="DataFrameworkPropertyDictionary{TParent, TProperty, TValue}"/>.</param>
        public DataFrameworkPropertyDictionary(TParent parent, string keyParameterCategory)
        {
            if (keyParameterCategory == null)
            {
                throw new ArgumentNullException("keyParameterCategory");
            }
            if (keyParameterCategory == string.Empty)
            {
                throw new ArgumentEmptyException("keyParameterCategory");
            }
            _Parent = parent;
            // Also assigns the static field, so the last constructed instance overwrites it. Every
            // instance of the same TValue gets the same provider result.
            _ValueInfo = XsqlValueInfoProvider.Default.GetXsqlValueInfo(typeof(TValue));
            // Category and key lookups ignore case under the current culture, so "Color" and
            // "COLOR" resolve to the same Parameter.
            _PropertyTypeParametersDictionary = new LookupObjectDictionary<string, Parameter>(x => string.Equals(x.Category, keyParameterCategory, StringComparison.CurrentCultureIgnoreCase), x => x.Key, StringComparer.CurrentCultureIgnoreCase);            
        }        

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>        
        public IEnumerator<KeyValuePair<int, TValue>> GetEnumerator()
        {
            // Only active properties are enumerated. A missing Active flag (null) counts as
            // active.
            return ActiveProperties != null ? ActiveProperties.Select(x => new KeyValuePair<int, TValue>(x.Key, x.Value)).GetEnumerator() : new List<KeyValuePair<int, TValue>>().GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The object to add to the collection.</param>
        void ICollection<KeyValuePair<int, TValue>>.Add(KeyValuePair<int, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>        
        public void Clear()
        {
            // Snapshot with ToArray, because RemoveProperty can change the parent's Properties
            // during the loop.
            foreach (var pairToRemove in ActiveProperties.ToArray())
            {
                RemoveProperty(pairToRemove);
            }
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>
        /// true if <paramref name="item"/> is found in the collection; otherwise, false.
        /// </returns>        
        bool ICollection<KeyValuePair<int, TValue>>.Contains(KeyValuePair<int, TValue> item)
        {
            // Uses object.Equals, so a reference-type TValue is matched by its Equals override.
            return ContainsKey(item.Key) && Equals(this[item.Key], item.Value);
        }

        /// <summary>
        /// Copies the elements of the collection to an <see cref="System.Array" />, starting at a particular <see cref="System.Array" /> index.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the elements copied from collection. The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>        
        void ICollection<KeyValuePair<int, TValue>>.CopyTo(KeyValuePair<int, TValue>[] array, int arrayIndex)
        {
            this.ToList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        /// <returns>
        /// true if <paramref name="item"/>  was removed from the collection; otherwise, false.
        /// </returns>        
        bool ICollection<KeyValuePair<int, TValue>>.Remove(KeyValuePair<int, TValue> item)
        {
            return Remove(item.Key);
        }

        /// <summary>
        /// Gets the number of items contained in the collection.
        /// </summary>               
        public int Count
        {
            get
            {
                return ActiveProperties.Count();
            }
        }

        bool ICollection<KeyValuePair<int, TValue>>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether the collection contains a key.
        /// </summary>
        /// <param name="key">The key to locate in the collection.</param>
        /// <returns>
        /// true if the <see cref="IDataFrameworkPropertyDictionary{TValue}"/> contains an element with the specified <paramref name="key"/>; otherwise, false.
        /// </returns>                
        public bool ContainsKey(string key)
        {
            return ContainsKey(GetParameterId(key));
        }

        /// <summary>
        /// Determines whether the collection contains a key.
        /// </summary>
        /// <param name="key">The key to locate in the collection.</param>
        /// <returns>
        /// true if the <see cref="IDataFrameworkPropertyDictionary{TValue}"/> contains an element with the specified <paramref name="key"/>; otherwise, false.
        /// </returns>        
        public bool ContainsKey(IParameter key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            return ContainsKey(key.ParameterId);
        }

        /// <summary>
        /// Determines whether the collection contains a key.
        /// </summary>
        /// <param name="key">The key to locate in the collection.</param>
        /// <returns>
        /// true if the <see cref="IDataFrameworkPropertyDictionary{TValue}" /> contains an element with the specified <paramref name="key"/>; otherwise, false.
        /// </returns>
        public bool ContainsKey(int key)
        {
            EnsureKey(key);
            TProperty property;
            return TryGetProperty(key, out property);
        }
        
        /// <summary>
        /// Adds an element with the provided key and value to the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add.</param>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>
        /// <exception cref="System.ArgumentException">An element with the same key already exists in the <see cref="System.Collections.Generic.IDictionary{TValue}"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        /// <exception cref="System.NotSupportedException">The <see cref="IDataFrameworkPropertyDictionary{TValue}"/> is read-only.</exception>
        public void Add(string key, TValue value)
        {
            Add(GetParameterId(key), value);
        }

        /// <summary>
        /// Adds an element with the provided key and value to the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The <see cref="Parameter"/> representing the key of the element to add.</param>
        /// <param name="value">The <typeparamref name="TValue"/> representing the value of the element to add.</param>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        /// <exception cref="System.NotSupportedException">The <see cref="IDataFrameworkPropertyDictionary{TValue}"/> is read-only.</exception>
        public void Add(IParameter key, TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            Add(key.ParameterId, value);
        }

        /// <summary>
        /// Adds an element with the provided key and value to the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The <see cref="System.Int32"/> representing the key of the element to add.</param>
        /// <param name="value">The <typeparamref name="TValue"/> representing the value of the element to add.</param>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        public void Add(int key, TValue value)
        {
            EnsureKey(key);
            TProperty property;
            if (TryGetProperty(key, out property))
            {
                // An existing key is overwritten instead of throwing, unlike IDictionary.Add. A
                // null or empty value is stored as is here, whereas the indexer would remove it.
                property.Value = value;
            }
            else
            {
                // Null or empty values are silently ignored for keys that are not present.
                AddProperty(key, value);
            }
        }

        /// <summary>
        /// Removes the element with the specified key from the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>   
        /// <returns>
        /// true if the element is successfully removed; otherwise, false.  This method also returns false if <paramref name="key"/> was not found in the original <see cref="System.Collections.Generic.IDictionary{TValue}"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>        
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        /// <exception cref="System.NotSupportedException">The <see cref="IDataFrameworkPropertyDictionary{TValue}"/> is read-only.</exception>
        public bool Remove(string key)
        {
            return Remove(GetParameterId(key));
        }

        /// <summary>
        /// Removes the element with the specified key from the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The <see cref="Parameter"/> representing the key of the element to remove.</param>   
        /// <returns>
        /// true if the element is successfully removed; otherwise, false.  This method also returns false if <paramref name="key"/> was not found in the original <see cref="System.Collections.Generic.IDictionary{TValue}"/>.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        /// <exception cref="System.NotSupportedException">The <see cref="IDataFrameworkPropertyDictionary{TValue}"/> is read-only.</exception>
        public bool Remove(IParameter key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            return Remove(key.ParameterId);
        }

        /// <summary>
        /// Removes the element with the specified key from the <see cref="IDataFrameworkPropertyDictionary{TValue}"/>.
        /// </summary>
        /// <param name="key">The <see cref="System.Int32"/> representing the key of the element to remove.</param>   
        /// <returns>
        /// true if the element is successfully removed; otherwise, false.  This method also returns false if <paramref name="key"/> was not found in the original <see cref="System.Collections.Generic.IDictionary{TValue}"/>.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        public bool Remove(int key)
        {
            EnsureKey(key);
            TProperty property;
            if (TryGetProperty(key, out property))
            {
                RemoveProperty(property);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the element with the specified <paramref name="key"/>.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <value>
        /// The value of the element with the specified key.
        /// </value>
        public TValue this[string key]
        {
            get
            {
                return GetPropertyValue(GetParameterId(key));
            }
            set
            {
                SetPropertyValue(GetParameterId(key), value);
            }
        }

        /// <summary>
        /// Gets or sets the element with the specified <paramref name="key"/>.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <value>
        /// The value of the element with the specified key.
        /// </value>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>
        public TValue this[IParameter key]
        {
            get
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                return GetPropertyValue(key.ParameterId);
            }
            set
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                SetPropertyValue(key.ParameterId, value);
            }
        }

        /// <summary>
        /// Gets or sets the element with the specified <paramref name="key"/>.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <value>
        /// The value of the element with the specified key.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        public TValue this[int key]
        {
            get
            {
                return GetPropertyValue(key);
            }
            set
            {
                SetPropertyValue(key, value);
            }
        }

        /// <summary>
        /// Gets an <see cref="System.Collections.Generic.ICollection{int}" /> containing the keys of the <see cref="System.Collections.Generic.IDictionary{TValue}" />.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.ICollection{T}" /> containing the keys of the object that implements <see cref="System.Collections.Generic.IDictionary{TValue}" />.
        /// </returns>
        public ICollection<int> Keys
        {
            get
            {
                return ActiveProperties.Select(x => x.Key).ToArray();
            }
        }

        /// <summary>
        /// Gets an <see cref="System.Collections.Generic.ICollection{int}" /> containing the values of the <see cref="System.Collections.Generic.IDictionary{TValue}" />.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.ICollection{T}" /> containing the values of the object that implements <see cref="System.Collections.Generic.IDictionary{TValue}" />.
        /// </returns>
        public ICollection<TValue> Values
        {
            get
            {
                return ActiveProperties.Select(x => x.Value).ToArray();
            }
        }

        /// <summary>
        ///  Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the <paramref name="value" /> parameter. This parameter is passed uninitialized.</param>
        /// <returns>
        /// true if the object that implements <see cref="IDataFrameworkPropertyDictionary{TValue}" /> contains an element with  the specified key; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>
        public bool TryGetValue(string key, out TValue value)
        {
            return TryGetValue(GetParameterId(key), out value);
        }

        /// <summary>
        ///  Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the <paramref name="value" /> parameter. This parameter is passed uninitialized.</param>
        /// <returns>
        /// true if the object that implements <see cref="IDataFrameworkPropertyDictionary{TValue}" /> contains an element with  the specified key; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="key"/> is null.</exception>
        public bool TryGetValue(IParameter key, out TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            return TryGetValue(key.ParameterId, out value);
        }

        /// <summary>
        ///  Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the <paramref name="value" /> parameter. This parameter is passed uninitialized.</param>
        /// <returns>
        /// true if the object that implements <see cref="IDataFrameworkPropertyDictionary{TValue}" /> contains an element with  the specified key; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="key"/> is less than or equal to zero.</exception>
        public bool TryGetValue(int key, out TValue value)
        {
            EnsureKey(key);
            TProperty property;
            if (TryGetProperty(key, out property))
            {
                value = property.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Rejects zero and any id that is not a Parameter of the key category, so every int-keyed
        /// member throws ArgumentOutOfRangeException for ids outside that category.
        /// </summary>
        private void EnsureKey(int key)
        {
            // Scans all category parameters on every call, so each key operation costs time in
            // proportion to the category size.
            if (key == 0 || !_PropertyTypeParametersDictionary.Values.Any(x => x.ParameterId == key))
            {
                throw new ArgumentOutOfRangeException("key");
            }
        }

        /// <summary>
        /// The <see cref="IEnumerable{T}"/> of <typeparamref name="TProperty"/> from <see cref="IDataFrameworkPropertyHost{TProperty, TValue}.Properties"/>.
        /// </summary>
        private IEnumerable<TProperty> PropertyCollection
        {
            get
            {
                // A host with null Properties reads as empty. Adding then fails when AddProperty
                // writes to the null collection.
                return (IEnumerable<TProperty>)_Parent ?? new TProperty[0];
            }
        }

        /// <summary>
        /// An <see cref="IEnumerable{TProperty}"/> containing the active properties in <see cref="IDataFrameworkPropertyHost{TProperty, TValue}.Properties"/>.
        /// </summary>        
        private IEnumerable<TProperty> ActiveProperties
        {
            get
            {
                return PropertyCollection.Where(x => x.Active ?? true);
            }
        }

        /// <summary>
        /// An <see cref="IEnumerable{TProperty}"/> containing the inactive properties in <see cref="IDataFrameworkPropertyHost{TProperty, TValue}.Properties"/>.
        /// </summary>        
        private IEnumerable<TProperty> InactiveProperties
        {
            get
            {
                return PropertyCollection.Where(x => !(x.Active ?? true));
            }
        }

        private bool TryGetProperty(int key, out TProperty result)
        {
            result = default(TProperty);
            // Takes the first active match. If a key has duplicates, the later ones are hidden.
            return key != 0 && ActiveProperties.TryGetFirst(x => key == x.Key, out result);
        }

        private void AddProperty(int key, TValue value)
        {
            if (!IsNullOrEmpty(value))
            {
                TProperty existing;
                // A saved, deactivated property is reused and reactivated, so re-adding a key
                // never creates a second row for it.
                if (InactiveProperties.TryGetFirst(x => x.Key == key, out existing))
                {
                    existing.Value = value;
                    existing.Active = true;
                }
                else
                {
                    var result = new TProperty
                    {
                        Key = key,
                        Value = value,
                        Active = true,
                    };
                    _Parent.Add(result);
                }
            }
        }

        private void RemoveProperty(TProperty property)
        {
            // A saved property (one with a primary key) is only deactivated, so its row is kept. A
            // property that was never saved is dropped from the collection outright.
            if (property.PrimaryKeyValue != null)
            {
                property.Active = false;
            }
            else
            {
                _Parent.Remove(property);
            }
        }

        private TValue GetPropertyValue(int key)
        {
            EnsureKey(key);
            TProperty property;
            // A missing key yields default(TValue) instead of throwing KeyNotFoundException,
            // unlike IDictionary.
            return TryGetProperty(key, out property) ? property.Value : default(TValue);
        }

        private void SetPropertyValue(int key, TValue value)
        {
            EnsureKey(key);
            TProperty property;
            if (TryGetProperty(key, out property))
            {
                // Assigning null or an empty value through the indexer removes the entry, so the
                // indexer never stores an empty value.
                if (IsNullOrEmpty(value))
                {
                    RemoveProperty(property);
                }
                else
                {
                    property.Value = value;
                }
            }
            else if (!IsNullOrEmpty(value))
            {
                AddProperty(key, value);
            }
        }

        private int GetParameterId(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (key == string.Empty)
            {
                throw new ArgumentEmptyException("key");
            }
            Parameter parameter;
            if (!_PropertyTypeParametersDictionary.TryGetValue(key, out parameter))
            {
                // Key names outside the category throw here, before any property is touched.
                throw new ArgumentOutOfRangeException("key", string.Format("Unable to locate parameter with '{0}'", key));
            }
            return parameter.ParameterId;
        }

        /// <summary>
        /// Static per closed generic type, so all dictionaries with the same TValue share it.
        /// </summary>
        private static IXsqlValueInfo _ValueInfo = XsqlValueInfoProvider.Default.GetXsqlValueInfo(typeof(TValue));
        private static bool IsNullOrEmpty(TValue value)
        {
            return _ValueInfo.IsNullOrEmpty(value);
        }
    }
}
