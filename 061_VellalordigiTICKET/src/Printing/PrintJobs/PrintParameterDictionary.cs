/*
 * Implements a string-to-string dictionary that layers its own entries over an optional parent
 * dictionary. Lookups check the local entries first and fall back to the parent, while Add, the
 * indexer setter, Remove and Clear change only the local entries. Count, Keys, Values and
 * enumeration merge both layers: local entries come first, then parent entries whose keys are not
 * shadowed locally. An optional delegate rewrites local values as they are read, but parent values
 * pass through unchanged. XML reading clears the local entries and refills them, while XML writing
 * emits the merged view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs {
    [XmlAlias("PrintParameters")]
    class PrintParameterDictionary : IDictionary<String, String>, IChildOf<IDictionary<String, String>>, IXmlConvertible {



        #region Locals

        /// <summary>
        /// Kept so Clone can give the copy the same key comparison; null means the default string
        /// comparer.
        /// </summary>
        private readonly IEqualityComparer<String> _Comparer;
        /// <summary>
        /// Applied to local values on every read path, while stored values stay raw; null disables
        /// rewriting.
        /// </summary>
        private readonly Func<String, String> _GetValueReplacementDelegate;
        /// <summary>
        /// Fallback layer, null until SetParent is called.
        /// </summary>
        private IDictionary<String, String>        _Parent;
        #endregion

        #region Properties

        /// <summary>
        /// Holds only the local layer, never the parent's entries.
        /// </summary>
        internal IDictionary<String, String> CurrentDictionary
        {
            get;
            set;
        }

        #endregion

        #region Construction

        public PrintParameterDictionary([CanBeNull] Func<String, String> getValueReplacementDelegate, [CanBeNull] IEqualityComparer<String> comparer)
        {
            _GetValueReplacementDelegate = getValueReplacementDelegate;
            // The comparer also decides shadowing: with a case-insensitive comparer, a local
            // "Copies" hides a parent "COPIES" in the merged views.
            CurrentDictionary = comparer != null ? new Dictionary<String, String>(comparer) : new Dictionary<String, String>();
            _Comparer = comparer;
        }

        public void SetParent(IDictionary<String, String> parent)
        {
            _Parent = parent;
        }

        #endregion

        #region IDictionary<string,string> Members

        /// <summary>
        /// Enumerates and filters the parent on every call, so its cost grows with the parent's
        /// size.
        /// </summary>
        public Int32 Count => CurrentDictionary.Count + GetParentDistinctKeyItems().Count();

        bool ICollection<KeyValuePair<String, String>>.IsReadOnly => CurrentDictionary.IsReadOnly;

        void ICollection<KeyValuePair<String, String>>.Add(KeyValuePair<String, String> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Parent entries stay visible afterwards, so Count can still be above zero.
        /// </summary>
        public void Clear()
        {
            CurrentDictionary.Clear();
        }

        bool ICollection<KeyValuePair<String, String>>.Contains(KeyValuePair<String, String> item)
        {
            // Compares stored raw values, so a pair seen through enumeration with a rewritten
            // value may not be found here.
            return CurrentDictionary.Contains(item) || (_Parent != null && _Parent.Contains(item));
        }

        public void CopyTo(KeyValuePair<String, String>[] array, Int32 arrayIndex)
        {
            // Copies the merged view, parent entries included, and the copy fails if the array is
            // too small.
            this.ToArray().CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<String, String>>.Remove(KeyValuePair<String, String> item)
        {
            // Goes to the private pair overload, which removes only a matching local key and
            // value.
            return Remove(item);
        }

        public ICollection<String> Keys
        {
            get
            {
                List<String> aux = new List<String>(CurrentDictionary.Keys);
                // Parent keys follow the local keys, without those already shadowed.
                aux.AddRange(GetParentDistinctKeyItems().Select(x => x.Key));
                return new ReadOnlyCollection<String>(aux);
            }
        }

        public ICollection<String> Values
        {
            get
            {
                // The replacement delegate is applied only to local values.
                IEnumerable<String> values = _GetValueReplacementDelegate != null ? CurrentDictionary.Values.Select(x => _GetValueReplacementDelegate(x)) : CurrentDictionary.Values;
                IEnumerable<String> all    = values.Concat(GetParentDistinctKeyItems().Select(x => x.Value));
                return new ReadOnlyCollection<String>(all.ToArray());
            }
        }

        public String this[String key]
        {
            get
            {
                // Throws when the key is in neither layer.
                return GetValue(key);
            }
            set
            {
                // Writes only locally, which shadows any parent entry with the same key.
                SetValue(key, value);
            }
        }

        public void Add(String key, String value)
        {
            // Throws on a duplicate local key, but a key present only in the parent can be added
            // to shadow it.
            CurrentDictionary.Add(key, value);
        }

        public Boolean ContainsKey(String key)
        {
            return CurrentDictionary.ContainsKey(key) || (_Parent != null && _Parent.ContainsKey(key));
        }

        public Boolean Remove(String key)
        {
            // Returns false for parent-only keys; removing a local key that the parent also has
            // exposes the parent's value again.
            return CurrentDictionary.Remove(key);
        }

        public Boolean TryGetValue(String key, out String value)
        {
            // A local hit returns the rewritten value, while a parent hit returns the parent's
            // value unchanged.
            return TryGetCurrentValue(key, out value) || TryGetParentValue(key, out value);
        }

        #endregion  Dictionary

        #region IEnumerable<KeyValuePair<String,String>> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<String, String>> GetEnumerator()
        {
            if (_GetValueReplacementDelegate != null)
            {
                foreach (KeyValuePair<String, String> item in CurrentDictionary)
                {
                    yield return new KeyValuePair<String, String>(item.Key, _GetValueReplacementDelegate(item.Value));
                }
            }
            else
            {
                foreach (KeyValuePair<String, String> item in CurrentDictionary)
                {
                    yield return item;
                }
            }

            // Parent items are yielded after all local ones.
            foreach (KeyValuePair<String, String> item in GetParentDistinctKeyItems())
            {
                yield return item;
            }
        }

        #endregion

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // Only local entries are cleared, so the parent stays attached.
            Clear();
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            // Writes the merged view with rewritten values, so reading that XML back stores the
            // parent's entries and rewritten values in the local layer.
            foreach (KeyValuePair<String, String> item in this)
            {
                writer.AddItem(item.Key, item.Value);
            }
        }

        public PrintParameterDictionary Clone(Func<string, string> getValueReplacementDelegate)
        {
            // Copies only the raw local entries; the parent is not carried over and the new
            // delegate takes the place of the old one.
            PrintParameterDictionary clone = new PrintParameterDictionary(getValueReplacementDelegate, _Comparer);
            foreach (KeyValuePair<String, String> item in CurrentDictionary)
            {
                clone.CurrentDictionary.Add(item);
            }
            return clone;
        }


        private IEnumerable<KeyValuePair<String, String>> GetParentDistinctKeyItems()
        {
            // The filter is lazy and checks CurrentDictionary at enumeration time, not when this
            // method is called.
            return _Parent?.Where(x => !CurrentDictionary.ContainsKey(x.Key)) ?? Enumerable.Empty<KeyValuePair<String, String>>();
        }

        private String GetValue(String key)
        {
            if (!TryGetCurrentValue(key, out String value))
            {
                if (_Parent != null)
                {
                    // Parent values are returned without the replacement delegate.
                    value = _Parent[key];
                }
                else
                {
                    throw new InvalidOperationException("Key does not exist");
                }
            }
            return value;
        }

        private Boolean Remove(KeyValuePair<String, String> item)
        {
            return CurrentDictionary.Remove(item);
        }

        private void SetValue(String key, String value)
        {
            CurrentDictionary[key] = value;
        }

        private void SetValueFromXml(XmlReader reader)
        {
            // The element name becomes the key, so repeated element names throw through Add.
            Add(reader.Name, reader.ReadElementContentAsString());
        }


        private Boolean TryGetCurrentValue(String key, out String value)
        {
            Boolean found = CurrentDictionary.TryGetValue(key, out value);
            if (found)
            {
                value = _GetValueReplacementDelegate != null ? _GetValueReplacementDelegate(value) : value;
            }
            return found;
        }

        private Boolean TryGetParentValue(String key, out String value)

        {
            // The out value needs a default when there is no parent.
            value = null;
            return _Parent != null && _Parent.TryGetValue(key, out value);

        }
    }
}
