/*
 * Converts between text and lists by handing the work to EnumerableTypeConverter.
 * ListTypeConverter handles non-generic IList, and ListTypeConverter<T> handles IList<T> with a
 * TypeConverter for each element. When converting text into a list, the helper gets a factory that
 * creates an empty list and a callback that appends each converted item. Converting a list into
 * text is done entirely by the helper. The non-generic side uses a private IList wrapper over a
 * List<object>, and the generic side uses a List<T>. TryCreate builds a generic converter only
 * when SystemTypeConverter has a default converter for T.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public class ListTypeConverter : CustomTypeConverter<IList>
    {
        #region CustomTypeConverter<IList> Members
        /// <summary>
        /// How items and separators are written is decided by EnumerableTypeConverter, not here.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IList value, out string result)
        {
            return EnumerableTypeConverter.TryConvert(context, culture, value, out result);
        }

        /// <summary>
        /// The result is a new wrapper list, filled through AddItem in the order in which the
        /// helper supplies values.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IList result)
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
        /// Passed as a callback so the helper can fill the list without knowing its concrete type.
        /// </summary>
        private static void AddItem(object value, IList list)
        {
            list.Add(value);
        }
        private static IList CreateList()
        {
            return new List();
        }
        /// <summary>
        /// Implements all IList and ICollection members explicitly over a List&lt;object&gt;, so
        /// they are reachable only through the interfaces.
        /// </summary>
        private class List : IList, ICollection
        {
            private System.Collections.Generic.List<object> _Items;
            public List()
            {
                _Items = new System.Collections.Generic.List<object>();
            }

            #region IEnumerable Members
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _Items.GetEnumerator();
            }
            #endregion

            #region ICollection Members
            /// <summary>
            /// Copies items in order from index onward; Array.SetValue throws if the array is too
            /// short or its element type does not fit.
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
            /// The inner list is the lock object, so locking SyncRoot locks the item storage
            /// itself.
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
            /// Returns the first matching index rather than the new position: adding 5 to [5]
            /// stores it at 1 but returns 0.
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

            /// <summary>
            /// Passes straight through to List&lt;object&gt;, so an index outside 0..Count-1 throws
            /// ArgumentOutOfRangeException.
            /// </summary>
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
    /// Typed variant: each element is written and read through _Converter.
    /// </summary>
    public class ListTypeConverter<T> : CustomTypeConverter<System.Collections.Generic.IList<T>>
    {
        private readonly TypeConverter _Converter;
        /// <summary>
        /// A null converter is rejected here, so _Converter is always set in both directions.
        /// </summary>
        public ListTypeConverter([Annotations.NotNull] TypeConverter converter)
        {
            if (converter == null) throw new ArgumentNullException("converter");
            _Converter = converter;
        }

        #region CustomTypeConverter<IList<T>> Members
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, System.Collections.Generic.IList<T> value, out string result)
        {
            return EnumerableTypeConverter<T>.TryConvert(context, culture, value, _Converter, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out System.Collections.Generic.IList<T> result)
        {
            return EnumerableTypeConverter<T>.TryConvert(
                context, culture,
                value, _Converter,
                CreateList,
                AddItem,
                out result);
        }
        #endregion

        private static void AddItem(T item, System.Collections.Generic.IList<T> collection)
        {
            collection.Add(item);
        }
        private static System.Collections.Generic.IList<T> CreateList()
        {
            // A List<T> is the concrete list behind the IList<T> result.
            return new System.Collections.Generic.List<T>();
        }


        /// <summary>
        /// Asks SystemTypeConverter for the default converter of T. If none is found, result stays
        /// null and false is returned.
        /// </summary>
        public static bool TryCreate(out TypeConverter result)
        {
            result = null;
            TypeConverter converter;
            if (SystemTypeConverter.TryGetDefault(typeof(T), out converter))
            {
                result = new ListTypeConverter<T>(converter);
            }
            return result != null;
        }
    }
}
