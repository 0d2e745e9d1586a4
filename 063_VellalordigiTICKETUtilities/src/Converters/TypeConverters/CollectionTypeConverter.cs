/*
 * Converts between text and collections by handing the work to EnumerableTypeConverter. The
 * non-generic converter handles ICollection of plain objects, and the generic one handles
 * ICollection<T> with a TypeConverter for each element. When converting text into a collection,
 * each converter passes the helper two callbacks: a factory that makes an empty collection and an
 * add callback that appends each converted item. The non-generic side builds a private IList
 * wrapper over a List<object>, and the generic side builds a List<T>. TryCreate builds a generic
 * converter only when a default converter for T is found.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    public class CollectionTypeConverter : CustomTypeConverter<ICollection>
    {

        #region CustomTypeConverter<ICollection> Members
        /// <summary>
        /// Collection to text: the whole conversion, including how the items are written out, is
        /// done by EnumerableTypeConverter.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICollection value, out string result)
        {
            return EnumerableTypeConverter.TryConvert(context, culture, value, out result);
        }

        /// <summary>
        /// Text to collection: the helper receives the text, gets an empty target from CreateList
        /// and appends values through AddItem. The result is the private IList wrapper, typed as
        /// ICollection.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ICollection result)
        {
            return EnumerableTypeConverter.TryConvert(
                context, culture,
                value,
                CreateList,
                AddItem,
                out result);
        }
        #endregion
        /// <summary>
        /// Passed as a callback so the shared helper can fill the list without knowing its concrete
        /// type.
        /// </summary>
        private static void AddItem(object value, IList list)
        {
            list.Add(value);
        }
        /// <summary>
        /// Returns a new empty wrapper on each call, so separate conversion results never share
        /// storage.
        /// </summary>
        private static IList CreateList()
        {
            return new List();
        }
        /// <summary>
        /// Implements every IList and ICollection member explicitly, so they are reachable only
        /// through the interfaces; items are stored in a List&lt;object&gt;.
        /// </summary>
        private class List : IList
        {
            private System.Collections.Generic.List<object> _Items;
            public List()
            {
                _Items = new System.Collections.Generic.List<object>();
            }

            #region IEnumerable Members
            IEnumerator IEnumerable.GetEnumerator()
            {
                return _Items.GetEnumerator();
            }
            #endregion

            #region ICollection Members
            /// <summary>
            /// Copies items in order, starting at index and moving one slot per item.
            /// Array.SetValue throws if the target is too short or its element type does not fit.
            /// </summary>
            void ICollection.CopyTo(Array array, int index)
            {
                foreach (var item in _Items)
                {
                    array.SetValue(item, index++);
                }
            }

            int ICollection.Count
            {
                get { return _Items.Count; }
            }

            /// <summary>
            /// The inner list serves as the lock object, so locking SyncRoot locks the same object
            /// that holds the items.
            /// </summary>
            object ICollection.SyncRoot
            {
                get { return _Items; }
            }

            bool ICollection.IsSynchronized
            {
                get { return false; }
            }
            #endregion

            #region IList Members
            /// <summary>
            /// Returns IndexOf after adding, which finds the first equal item: adding "a" to ["a"]
            /// stores it at position 1 but returns 0.
            /// </summary>
            int IList.Add(object value)
            {
                _Items.Add(value);
                return _Items.IndexOf(value);
            }

            bool IList.Contains(object value)
            {
                return _Items.Contains(value);
            }

            void IList.Clear()
            {
                _Items.Clear();
            }

            int IList.IndexOf(object value)
            {
                return _Items.IndexOf(value);
            }

            void IList.Insert(int index, object value)
            {
                _Items.Insert(index, value);
            }

            void IList.Remove(object value)
            {
                _Items.Remove(value);
            }

            void IList.RemoveAt(int index)
            {
                _Items.RemoveAt(index);
            }

            object IList.this[int index]
            {
                get
                {
                    return _Items[index];
                }
                set
                {
                    _Items[index] = value;
                }
            }

            bool IList.IsReadOnly
            {
                get { return false; }
            }

            bool IList.IsFixedSize
            {
                get { return false; }
            }
            #endregion
        }
    }

    /// <summary>
    /// Typed variant: each element passes through the TypeConverter given at construction, in both
    /// directions. The converter is stored as passed, without a null check.
    /// </summary>
    public class CollectionTypeConverter<T> : CustomTypeConverter<ICollection<T>>
    {
        private readonly TypeConverter _Converter;

        public CollectionTypeConverter( TypeConverter converter)
	    {
            _Converter = converter;
	    }

        #region CustomTypeConverter<ICollection<T>> Members
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICollection<T> value, out string result)
        {
            return EnumerableTypeConverter<T>.TryConvert(context, culture, value, _Converter, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out ICollection<T> result)
        {
            return EnumerableTypeConverter<T>.TryConvert(
                context, culture,
                value, _Converter,
                CreateCollection,
                AddItem,
                out result);
        }
        #endregion

        private static void AddItem(T item, ICollection<T> collection)
        {
            collection.Add(item);
        }
        private static ICollection<T> CreateCollection()
        {
            // A List<T> is the concrete collection behind the ICollection<T> result.
            return new System.Collections.Generic.List<T>();
        }

        /// <summary>
        /// Asks SystemTypeConverter for the default converter of T. If none is found, result stays
        /// null and false is returned, so the caller can fall back.
        /// </summary>
        public static bool TryCreate(out TypeConverter result)
        {
            result = null;
            TypeConverter converter;
            if (SystemTypeConverter.TryGetDefault(typeof(T), out converter))
            {
                result = new CollectionTypeConverter<T>(converter);
            }
            return result != null;
        }
    }
}
