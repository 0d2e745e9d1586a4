/*
 * Composes several WPF value converters into one that runs them as a pipeline, and exposes the
 * chain as a collection of converters. Each stage is stored with its own converter parameter and
 * optional source and target types. Convert walks the stages in insertion order and ConvertBack
 * walks them in reverse, checking each stage's declared types on the way in and out. The
 * targetType and parameter given to the chain itself are not passed to the stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
    public class ChainedValueConverter : ICollection<IValueConverter>, IValueConverter
    {
        #region Fields

        /// <summary>
        /// Order matters: index 0 is the first stage applied on Convert and the last applied on
        /// ConvertBack.
        /// </summary>
        private List<ConversionDetail> _InternalCollection;

        #endregion Fields

        #region Properties

        public IValueConverter this[int index] {
            get { return _InternalCollection[index].Converter; }
        }

        internal Type TargetType {
            // Taken from the last stage, so it describes the chain's final output. It is null when
            // the chain is empty or that stage declared no type.
            get { return (_InternalCollection.Count == 0) ? null : _InternalCollection[_InternalCollection.Count - 1].TargetType; }
        }

        internal Type SourceType {
            // Taken from the first stage, so it describes what the chain expects as input. It is
            // null when the chain is empty or that stage declared no type.
            get { return (_InternalCollection.Count == 0) ? null : _InternalCollection[0].SourceType; }
        }

        #endregion Properties

        #region Constructors

        public ChainedValueConverter()
    {
        _InternalCollection = new List<ConversionDetail>();
    }

        #endregion Constructors

        #region Methods

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Clear() {
            _InternalCollection.Clear();
        }

        public int Count {
            get { return _InternalCollection.Count; ;
    }
}

        public bool IsReadOnly {
            get { return false; }
        }

        public IEnumerator<IValueConverter> GetEnumerator() {
            return _InternalCollection.Select(x => x.Converter).GetEnumerator();
        }

        public bool Contains(IValueConverter item) {
            // Membership and removal compare stages by the converter's Equals, ignoring the stored
            // parameter and types.
            return _InternalCollection.Any(x => x.Converter.Equals(item));
        }

        public void CopyTo(IValueConverter[] array, int arrayIndex) {
            for (int i = 0; i < _InternalCollection.Count; ++i) {
                array[arrayIndex + i] = _InternalCollection[i].Converter;
            }
        }

        public bool Remove(IValueConverter item) {
            bool result = false;

            ConversionDetail detail;
            // Only the first matching stage is removed, so a converter added twice needs two
            // calls.
            if (_InternalCollection.TryGetFirst(x => x.Converter.Equals(item), out detail)) {
                result = true;
                _InternalCollection.Remove(detail);
            }
            return result;
        }

        public void Add(IValueConverter item)
        {
            Add(item, null, null, null);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            object result = value;
            // With no stages the value is returned unchanged. For stages A then B, Convert(v)
            // computes B(A(v)), and ConvertBack(w) computes A.ConvertBack(B.ConvertBack(w)).
            for (int i = 0; i < _InternalCollection.Count; i++) {
                result = _InternalCollection[i].Convert(result, culture);
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            object result = value;
            for (int i = _InternalCollection.Count - 1; i >= 0; --i) {
                result = _InternalCollection[i].ConvertBack(result, culture);
            }
            return result;
        }

        public void Add(IValueConverter converter, object parameter) {
            Add(converter, parameter, null, null);
        }

        public void Add(IValueConverter converter, Type sourceType, Type targetType) {
            Add(converter, null, sourceType, targetType);
        }

        public void Add(IValueConverter converter, object parameter, Type sourceType, Type targetType) {
            // A null converter is rejected by the ConversionDetail constructor with an
            // ArgumentNullException, before anything is added to the list.
            _InternalCollection.Add(new ConversionDetail(converter, parameter, sourceType, targetType));
        }


        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Holds one stage. Its types swap roles in ConvertBack, where the stored TargetType checks
        /// the input and the stored SourceType is passed as the requested type and then checks the
        /// result.
        /// </summary>
        private class ConversionDetail
        {
            #region Properties

            public IValueConverter Converter { get; private set; }
            private object ConverterParameter { get; set; }
            public Type SourceType { get; private set; }
            public Type TargetType { get; private set; }

            #endregion Properties

            #region Constructors

            public ConversionDetail(IValueConverter converter, object converterParameter, Type sourceType, Type targetType)
            {
                if (converter == null) {
                    throw new ArgumentNullException("converter");
                }
                Converter = converter;
                ConverterParameter = converterParameter;
                SourceType = sourceType;
                TargetType = targetType;
            }

            #endregion Constructors

            #region Methods

            internal object Convert(object value, CultureInfo culture) {
                EnsureType(SourceType, value, true);
                object result = Converter.Convert(value, TargetType, ConverterParameter, culture);
                EnsureType(TargetType, result, false);
                return result;
            }

            internal object ConvertBack(object value, CultureInfo culture) {
                EnsureType(TargetType, value, true);
                object result = Converter.ConvertBack(value, SourceType, ConverterParameter, culture);
                EnsureType(SourceType, result, false);
                return result;
            }

            private static void EnsureType(Type type, object value, bool input) {
                // A null type or a null value skips the check, so untyped stages and null values
                // always pass. Subtypes also pass, because IsAssignableFrom is used.
                if ((type != null) && (value != null) && (!type.IsAssignableFrom(value.GetType()))) {
                    throw new InvalidOperationException(String.Format("Invalid {0} value \"{1}\" expecting type \"{2}\"",
                                                                      input ? "input" : "result", value, type.Name));
                }
            }

            #endregion Methods
        }

        #endregion Nested Types
  }
}
