/*
 * Binds one source to a list of child bindings and exposes their values together as an array.
 * Setting Source passes it to every child in the list at that moment. Reading Value gathers each
 * child's Value in list order and hands the array to the multi-value converter if one is set.
 * Writing Value reverses this: the converter's ConvertBack, or the value itself when it is already
 * an object array, supplies one entry per child. Path and TargetType come from the first child.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using Vellalor.Activity.belsaTro.System.Windows.Data;
using Vellalor.Activity.belsaTro.Utilities.Binding.DataPaths;

namespace Vellalor.Activity.belsaTro.Utilities.Binding
{
   
    public class MultiValueDataBinding : List<IDataBinding>, IMultiValueDataBinding
    {
        private object _Source;
        private Type _SourceType;

        #region Ctors

        public MultiValueDataBinding()
        {
            Culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Each path becomes a DataBinding with the '.' separator and normal binding type. A null
        /// sequence leaves the list empty.
        /// </summary>
        public MultiValueDataBinding(IEnumerable<string> paths)
            : this()
        {
            if (paths != null) {
                foreach (var path in paths) {
                    Add(path);
                }
            }
        }

        public MultiValueDataBinding(IEnumerable<IDataBinding> dataBindings)
            : this()
        {
            if (dataBindings != null) {
                foreach (var dataBinding in dataBindings) {
                    Add(dataBinding);
                }
            }
        }

        #endregion
        /// <summary>
        /// The single-value converter is not supported here. The IMultiValueConverter Converter
        /// below takes its place.
        /// </summary>
        IValueConverter IDataBinding.Converter
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public object ConverterParameter { get; set; }
        public CultureInfo Culture { get; set; }

        public IDataBindingPath Path
        {
            // Reads the first child, so an empty list throws ArgumentOutOfRangeException.
            get { return this[0].Path; }
            set { throw new NotSupportedException(); }
        }

        public object Source
        {
            get { return _Source; }
            set
            {
                if (_Source == value) {
                    return;
                }

                _Source = value;
                OnSourceChanged(value);
            }
        }

        public Type SourceType
        {
            get { return _SourceType; }
            private set
            {
                if (_SourceType == value) {
                    return;
                }

                _SourceType = value;
                OnSourceTypeChanged(value);
            }
        }

        public Type TargetType
        {
            get { return this[0].TargetType; }
        }

        public object Value
        {
            get
            {
                // Requires this binding's Source to be set before any child is read.
                EnsureSourceSet();
                return GetValue();
            }
            set
            {
                EnsureSourceSet();
                SetValue(value);
            }
        }

        #region IMultiValueDataBinding Members

        public IMultiValueConverter Converter { get; set; }

        public void Add(string path)
        {
            // The new child is not given the current Source. It receives one only when Source next
            // changes to a different instance.
            Add(new DataBinding(path));
        }

        #endregion

        private void EnsureSourceSet()
        {
            if (_Source == null) {
                throw new InvalidOperationException("Source not set");
            }
        }

        private object GetValue()
        {
            var values = new object[Count];

            // Each child's Value getter does its own path and source checks. A failing child
            // throws, so no partial array is returned.
            for (int i = 0, ci = Count; i < ci; ++i) {
                values[i] = this[i].Value;
            }

            var val = Converter != null
                ? Converter.Convert(values, typeof(object), ConverterParameter, Culture)
                : (object)values;
            return val;
        }

        private void OnSourceChanged(object value)
        {
            // Also runs for null, clearing every child's source, while SourceType keeps its last
            // non-null type.
            ForEach(x => x.Source = value);

            if (value != null) {
                SourceType = value.GetType();
            }
        }

        private void OnSourceTypeChanged(Type value)
        {
        }

        private void SetValue(object value)
        {
            object[] values;

            if (Converter != null) {
                // Target types are collected in list order, matching the order of the values the
                // converter returns.
                var targetTypes = (from x in this
                                   select x.TargetType).ToArray();
                values = Converter.ConvertBack(value, targetTypes, ConverterParameter, Culture);
            } else {
                values = value as object[];
            }

            // Rejects a null converter result, and a value that is not an object array when there
            // is no converter.
            if (values == null) {
                throw new InvalidOperationException();
            }

            // Extra values or extra children are ignored. Three children with a two-element array
            // set only the first two.
            var len = Math.Min(values.Length, Count);

            for (int i = 0; i < len; ++i) {
                this[i].Value = values[i];
            }
        }
    }
}
