using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Converters
{
    /// <summary>
    /// Peformes a chained conversion.
    /// </summary>
    public class ChainedValueConverter : ICollection<IValueConverter>, IValueConverter
    {
        /// <summary>
        /// Provides conversion data for the <see cref="ChainedValueConverter"/> element.
        /// </summary>
        private class ConversionStep
        {
            /// <summary>
            /// The parameter and either type may be null. A null type turns off the check on that
            /// side.
            /// </summary>
            public ConversionStep(IValueConverter converter, object converterParameter, Type sourceType, Type targetType)
            {
                if (converter == null)
                {
                    throw new ArgumentNullException("converter");
                }

                Converter = converter;
                ConverterParameter = converterParameter;
                SourceType = sourceType;
                TargetType = targetType;
            }

            #region Private

            /// <summary>
            /// Gets the concrete converter instance.
            /// </summary>
            public IValueConverter Converter { get; private set; }

            /// <summary>
            /// Gets the converter parameter.
            /// </summary>
            private object ConverterParameter { get; set; }

            /// <summary>
            /// Gets the source type.
            /// </summary>
            public Type SourceType { get; private set; }

            /// <summary>
            /// Gets the target type.
            /// </summary>
            public Type TargetType { get; private set; }

            /// <summary>
            /// The input is checked against SourceType and the result against TargetType.
            /// TargetType is also the type handed to the converter.
            /// </summary>
            internal object Convert(object value, CultureInfo culture)
            {
                EnsureType(SourceType, value, true);
                object result = Converter.Convert(value, TargetType, ConverterParameter, culture);
                EnsureType(TargetType, result, false);
                return result;
            }

            /// <summary>
            /// Mirror of Convert: the value must match TargetType, and the converter is asked for
            /// SourceType.
            /// </summary>
            internal object ConvertBack(object value, CultureInfo culture)
            {
                EnsureType(TargetType, value, true);
                object result = Converter.ConvertBack(value, SourceType, ConverterParameter, culture);
                EnsureType(SourceType, result, false);
                return result;
            }

            /// <summary>
            /// Null values and null types are never checked, so null passes through every step
            /// unchallenged. A mismatch throws InvalidOperationException naming the value and the
            /// expected type.
            /// </summary>
            private static void EnsureType(Type type, object value, bool input)
            {
                if (type != null && value != null && !type.IsInstanceOfType(value))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Invalid {0} value '{1}' expecting type \"{2}\"", input ? "input" : "result", value, type.Name));
                }
            }

            #endregion
        }

        /// <summary>
        /// List order is chain order: index 0 runs first on Convert and last on ConvertBack.
        /// </summary>
        private readonly List<ConversionStep> _InternalCollection;


        /// <summary>
        /// Null when the chain is empty. It can also be null when the first step was added without
        /// types.
        /// </summary>
        internal Type SourceType
        {
            get { return _InternalCollection.Count == 0 ? null : _InternalCollection[0].SourceType; }
        }

        /// <summary>
        /// Null when the chain is empty or the last step has no target type.
        /// </summary>
        internal Type TargetType
        {
            get
            {
                return _InternalCollection.Count == 0
                    ? null
                    : _InternalCollection[_InternalCollection.Count - 1].TargetType;
            }
        }

        /// <summary>
        /// Gets an <see cref="IValueConverter"/> instance.
        /// </summary>
        /// <param name="index">The index of the converter instance to retrieve.</param>
        /// <returns>The converter instance at the specified <paramref name="index"/>.</returns>
        public IValueConverter this[int index]
        {
            get { return _InternalCollection[index].Converter; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChainedValueConverter"/> class.
        /// </summary>
        public ChainedValueConverter()
        {
            _InternalCollection = new List<ConversionStep>();
        }


        #region IEnumerable<IValueConverter> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<IValueConverter> GetEnumerator()
        {
            // Yields converters only, without parameters or types. Changing the chain while
            // enumerating makes the list enumerator throw.
            return _InternalCollection.Select(x => x.Converter).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        [DebuggerStepThrough]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<IValueConverter> Members

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">The converter to add to the collection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="item" /> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The conversion chain is not valid.</exception>
        public void Add(IValueConverter item)
        {
            Add(item, (object)null, null, null);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
        public void Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="item" /> is found in the collection; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(IValueConverter item)
        {
            // Matching uses the stored converter's Equals, so the result depends on that
            // converter's equality.
            return _InternalCollection.Any(x => x.Converter.Equals(item));
        }

        /// <summary>
        /// Copies the elements of the collection to an <see cref="T:System.Array">Array</see>, starting at a particular
        /// <see cref="T:System.Array">Array</see> index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional <see cref="T:System.Array">Array</see> that is the destination of the elements copied from
        /// the collection. The <see cref="T:System.Array">Array</see> must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array">array</paramref> at which copying begins.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array">array</paramref> is <c>null</c>.</exception>
        public void CopyTo(IValueConverter[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // There is no capacity check beyond array indexing. An array too short for Count items
            // from arrayIndex throws during the copy, after earlier items were already written.
            for (int i = 0; i < _InternalCollection.Count; i++)
            {
                array[arrayIndex + i] = _InternalCollection[i].Converter;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="item">item</paramref> was successfully removed from the collection; otherwise,
        /// <c>false</c>. This method also returns <c>false</c> if <paramref name="item">item</paramref> is not found in
        /// the original collection.
        /// </returns>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
        public bool Remove(IValueConverter item)
        {
            bool result = false;

            // there should be at most one entry
            ConversionStep value;

            // Only the first step holding this converter is removed. A converter added twice stays
            // once.
            if (_InternalCollection.TryGetFirst(x => x.Converter.Equals(item), out value))
            {
                result = true;
                _InternalCollection.Remove(value);
            }

            return result;
        }


        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // The targetType and parameter arguments are ignored, and each step uses its own. With
            // steps A then B the result is B(A(value)). An empty chain returns the value
            // unchanged.
            return _InternalCollection.Aggregate(value, (current, x) => x.Convert(current, culture));
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            object result = value;

            // Runs in reverse, so with steps A then B the result is
            // A.ConvertBack(B.ConvertBack(value)).
            for (int i = _InternalCollection.Count - 1; i >= 0; i--)
            {
                result = _InternalCollection[i].ConvertBack(result, culture);
            }

            return result;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="converter">The converter to add.</param>
        /// <param name="parameter">The converter parameter to associate with <paramref name="converter"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="converter"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The conversion chain is not valid.</exception>
        public void Add(IValueConverter converter, object parameter)
        {
            Add(converter, parameter, null, null);
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="converter">The converter to add.</param>
        /// <param name="sourceType">The source type.</param>
        /// <param name="targetType">The target type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="converter"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The conversion chain is not valid.</exception>
        public void Add(IValueConverter converter, Type sourceType, Type targetType)
        {
            Add(converter, null, sourceType, targetType);
        }

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="converter">The converter to add.</param>
        /// <param name="parameter">The converter parameter to associate with <paramref name="converter"/>.</param>
        /// <param name="sourceType">The source type.</param>
        /// <param name="targetType">The target type.</param>
        /// <exception cref="ArgumentNullException"><paramref name="converter"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The conversion chain is not valid.</exception>
        public void Add(IValueConverter converter, object parameter, Type sourceType, Type targetType)
        {
            // Steps are appended to the end of the chain. Types are not compared between
            // neighbouring steps here. They are checked only when values flow through Convert or
            // ConvertBack.
            _InternalCollection.Add(new ConversionStep(converter, parameter, sourceType, targetType));
        }

        #endregion
    }
}
