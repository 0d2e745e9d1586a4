namespace Vellalor.digiTICKET.Utilities.Binding
{
    using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Represents multiple data bindings which share a single data binding source.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.List{Vellalor.digiTICKET.Utilities.Binding.IDataBinding}" />
    /// <seealso cref="Vellalor.digiTICKET.Utilities.Binding.IMultiValueDataBinding" />
    public class MultiValueDataBinding : List<IDataBinding>, IMultiValueDataBinding
    {
        #region Fields

        // The source of the data binding.
        private object _Source;

        // The type of the source of the data binding.
        private Type _SourceType;

        // Provides an optional parameter to pass to the converter as data is moved between the source and the target of the binding.
        private object _ConverterParameter;

        // Culture information to apply to the converter as data is moved between the source and the target of the binding.
        private CultureInfo _Culture;

        // Provides an optional converter to apply to the data values as they move between the source and the target of the binding.
        private IMultiValueConverter _Converter;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiValueDataBinding"/> class.
        /// </summary>
        public MultiValueDataBinding()
        {
            // Converters get the current culture unless a caller replaces it, so the default is
            // never null.
            Culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiValueDataBinding"/> class.
        /// </summary>
        /// <param name="paths">The data binding paths.</param>
        public MultiValueDataBinding(IEnumerable<string> paths)
            : this()
        {
            // A null sequence yields an empty binding rather than an exception.
            if (paths != null)
            {
                foreach (var path in paths)
                {
                    Add(path);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiValueDataBinding"/> class.
        /// </summary>
        /// <param name="dataBindings">The data bindings.</param>
        public MultiValueDataBinding(IEnumerable<IDataBinding> dataBindings)
            : this()
        {
            if (dataBindings != null)
            {
                foreach (var dataBinding in dataBindings)
                {
                    Add(dataBinding);
                }
            }
        }

        #endregion Constructors

        #region IDataBinding

        /// <inheritdoc />
        IValueConverter IDataBinding.Converter
        {
            // The single-value converter cannot apply across several bindings; use the
            // IMultiValueConverter Converter property instead.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public object ConverterParameter
        {
            get { return _ConverterParameter; }
            set { _ConverterParameter = value; }
        }

        /// <inheritdoc />
        public CultureInfo Culture
        {
            get { return _Culture; }
            set { _Culture = value; }
        }

        /// <inheritdoc />
        public IDataBindingPath Path
        {
            // Reports the first child's path; this throws when no bindings have been added.
            get { return this[0].Path; }
            set { throw new NotSupportedException(); }
        }

        /// <inheritdoc />
        public object Source
        {
            get { return _Source; }
            set
            {
                // Reference comparison, so assigning the same object again does not push it to the
                // children a second time.
                if (_Source != value)
                {
                    _Source = value;
                    // Every child gets the new source, including null; SourceType keeps its last
                    // value when the source is cleared.
                    OnSourceChanged(value);
                }
            }
        }

        /// <inheritdoc />
        public Type SourceType
        {
            get { return _SourceType; }
            private set
            {
                if (_SourceType != value)
                {
                    _SourceType = value;
                    OnSourceTypeChanged(value);
                }
            }
        }

        /// <inheritdoc />
        public Type TargetType
        {
            get { return this[0].TargetType; }
        }

        /// <inheritdoc />
        public object Value
        {
            get
            {
                // Reading or writing the value before a source is assigned throws
                // InvalidOperationException.
                this.EnsureSourceSet();
                return this.GetValue();
            }
            set
            {
                this.EnsureSourceSet();
                this.SetValue(value);
            }
        }

        #endregion IDataBinding

        #region IMultiValueDataBinding

        /// <inheritdoc />
        public IMultiValueConverter Converter
        {
            get { return _Converter; }
            set { _Converter = value; }
        }

        #endregion IMultiValueDataBinding

        #region Methods

        /// <summary>
        /// Adds the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Add(string path)
        {
            Add(new DataBinding(path));
        }

        private void EnsureSourceSet()
        {
            if (_Source == null)
            {
                throw new InvalidOperationException("Source not set");
            }
        }

        private object GetValue()
        {
            // One slot per child binding, in list order, so the converter sees values in the order
            // the bindings were added.
            object[] values = new object[Count];
            for (int i = 0; i < Count; i++)
            {
                values[i] = this[i].Value;
            }

            object value;
            if (Converter != null)
            {
                value = Converter.Convert(values, typeof(object), ConverterParameter, Culture);
            }
            else
            {
                // Without a converter the raw array is the value, e.g. two bindings give an
                // object[2].
                value = values;
            }
            return value;
        }

        private void OnSourceChanged(object value)
        {
            ForEach(x => x.Source = value);
            if (value != null)
            {
                SourceType = value.GetType();
            }
        }

        private void OnSourceTypeChanged(Type value)
        {
            // NOTE: nothing to do here.
        }

        private void SetValue(object value)
        {
            object[] values;
            if (Converter != null)
            {
                // Each child's target type is passed so ConvertBack can produce one value per
                // binding, in list order.
                var targetTypes = (from x in this
                                   select x.TargetType)
                                   .ToArray();
                values = Converter.ConvertBack(value, targetTypes, ConverterParameter, Culture);
            }
            else
            {
                // Without a converter the value must already be an object[]; any other type leaves
                // values null and throws below.
                values = value as object[];
            }

            if (values == null)
            {
                throw new InvalidOperationException();
            }

            // Extra values are ignored and missing ones leave the remaining bindings untouched,
            // e.g. 3 values for 2 bindings set only 2.
            int count = Math.Min(values.Length, Count);
            for (int i = 0; i < count; i++)
            {
                this[i].Value = values[i];
            }
        }

        #endregion Methods
    }
}
