/*
 * Creates bindings whose path is already typed to T, so a binding can be set up before any source
 * object exists. Every overload builds a new DataBindingPath from the string, sets its SourceType
 * to typeof(T), and assigns it to a fresh TBinding. The converter and its parameter are added when
 * given. The non-generic overloads use DataBinding as TBinding.
 */
using System;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    
    public class DataBindingHelper<T> : IDataBindingHelper
    {
        /// <summary>
        /// Static per closed generic type, so each T gets its own value.
        /// </summary>
        protected static readonly Type SourceType = typeof(T);

        public IDataBinding GetDataBinding(string path)
        {
            // Only this overload checks path for null. The others pass it straight to the
            // DataBindingPath constructor.
            if (path == null) {
                throw new ArgumentNullException("path");
            }

            return GetDataBinding<DataBinding>(path);
        }

        public IDataBinding GetDataBinding(string path, IValueConverter converter)
        {
            return GetDataBinding<DataBinding>(path, converter);
        }

        public IDataBinding GetDataBinding(string path, IValueConverter converter, object converterParameter)
        {
            return GetDataBinding<DataBinding>(path, converter, converterParameter);
        }

        public virtual TBinding GetDataBinding<TBinding>(string path) where TBinding : IDataBinding, new()
        {
            var binding = new TBinding();

            var dataBindingPath = new DataBindingPath(path);
            dataBindingPath.SourceType = SourceType;
            // SourceType is set on the path before assignment, so the binding receives a path that
            // already knows its source type.
            binding.Path = dataBindingPath;

            return binding;
        }

        public virtual TBinding GetDataBinding<TBinding>(string path, IValueConverter converter) where TBinding : IDataBinding, new()
        {
            var binding = new TBinding();

            var dataBindingPath = new DataBindingPath(path);
            dataBindingPath.SourceType = SourceType;
            binding.Path = dataBindingPath;

            binding.Converter = converter;

            return binding;
        }

        public virtual TBinding GetDataBinding<TBinding>(string path, IValueConverter converter, object converterParameter) where TBinding : IDataBinding, new()
        {
            var binding = new TBinding();

            var dataBindingPath = new DataBindingPath(path);
            dataBindingPath.SourceType = SourceType;
            binding.Path = dataBindingPath;

            binding.Converter = converter;
            binding.ConverterParameter = converterParameter;

            return binding;
        }
    }
}
