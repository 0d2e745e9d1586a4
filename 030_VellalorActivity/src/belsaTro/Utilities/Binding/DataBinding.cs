/*
 * Binds a data path to a source object and reads or writes the value at the end of that path,
 * optionally through a value converter. Constructors taking a string only store the path,
 * separator and optional source type. The DataBindingPath is built lazily the first time the Path
 * getter runs, and assigning Path directly discards that pending request. Setting Source records
 * its runtime type, which is pushed to the path as its SourceType. GetValue and SetValue require
 * both a path and a source, then use the path's normal or safe accessors according to the binding
 * type, applying Convert after reading and ConvertBack before writing.
 */
using System;
using System.Globalization;
using Vellalor.Activity.belsaTro.System.Windows.Data;
using Vellalor.Activity.belsaTro.Utilities.Annotations;
using Vellalor.Activity.belsaTro.Utilities.Binding.DataPaths;

namespace Vellalor.Activity.belsaTro.Utilities.Binding
{
    
    public class DataBinding : IDataBinding
    {
        /// <summary>
        /// Holds constructor arguments until EnsurePath turns them into a DataBindingPath. It is
        /// null once the path exists or Path has been assigned.
        /// </summary>
        private class CreateDataBindingPathParams
        {
            public string Path { get; set; }
            public char Separator { get; set; }
            public Type SourceType { get; set; }
        }

        private const DataBindingType DEFAULT_DATA_BINDING_TYPE = DataBindingType.Normal;

        private DataBindingType _BindingType;
        private CreateDataBindingPathParams _CreateDataBindingPathParams;
        private IDataBindingPath _Path;
        private object _Source;
        private Type _SourceType;

        /// <summary>
        /// Returns the final path element, e.g. the C element for path A.B.C. Throws
        /// InvalidOperationException when there is no path.
        /// </summary>
        protected IDataBindingElement LastElement
        {
            get
            {
                EnsurePathSet();

                return Path[Path.Count - 1];
            }
        }

        #region Ctors

        /// <summary>
        /// Leaves Path, Source and binding type unset. Path must be assigned before GetValue or
        /// SetValue.
        /// </summary>
        public DataBinding() { }

        public DataBinding(DataBindingType bindingType)
        {
            _BindingType = bindingType;
        }

        public DataBinding([NotNull]string path)
            : this(path, '.', DataBindingType.Normal)
        { }

        public DataBinding([NotNull]string path, DataBindingType type)
            : this(path, '.', type)
        { }

        /// <summary>
        /// The null check on sourceType runs only after the chained constructor has validated path.
        /// The type is recorded here and applied later, when the path is built.
        /// </summary>
        public DataBinding([NotNull]Type sourceType, [NotNull]string path)
            : this(path, '.', DataBindingType.Normal)
        {
            if (sourceType == null) {
                throw new ArgumentNullException("sourceType");
            }

            _CreateDataBindingPathParams.SourceType = sourceType;
        }

        public DataBinding([NotNull]Type sourceType, [NotNull]string path, DataBindingType bindingType)
            : this(path, '.', bindingType)
        {
            if (sourceType == null) {
                throw new ArgumentNullException("sourceType");
            }

            _CreateDataBindingPathParams.SourceType = sourceType;
        }

        public DataBinding([NotNull]Type sourceType, [NotNull]string path, char separator)
            : this(path, separator, DataBindingType.Normal)
        {
            if (sourceType == null) {
                throw new ArgumentNullException("sourceType");
            }

            _CreateDataBindingPathParams.SourceType = sourceType;
        }

        public DataBinding([NotNull]Type sourceType, [NotNull]string path, char separator, DataBindingType bindingType)
            : this(path, separator, bindingType)
        {
            if (sourceType == null) {
                throw new ArgumentNullException("sourceType");
            }

            _CreateDataBindingPathParams.SourceType = sourceType;
        }

        protected DataBinding([NotNull]string path, char separator)
            : this(path, separator, DataBindingType.Normal)
        { }

        /// <summary>
        /// Only validates and stores the arguments. No DataBindingPath is created until Path is
        /// first read.
        /// </summary>
        protected DataBinding([NotNull]string path, char separator, DataBindingType bindingType)
        {
            if (path == null) {
                throw new ArgumentNullException("path");
            }

            _CreateDataBindingPathParams = new CreateDataBindingPathParams
            {
                Path = path,
                Separator = separator
            };
            _BindingType = bindingType;
        }

        #endregion

        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        /// <summary>
        /// No default is set here, so converters receive a null culture unless one is assigned.
        /// </summary>
        public CultureInfo Culture { get; set; }

        public IDataBindingPath Path
        {
            get
            {
                // Materializes any pending path, so every method that reads Path, EnsurePathSet
                // included, leaves _Path populated.
                EnsurePath();

                return _Path;
            }
            set
            {
                _Path = value;
                // Cancels the pending constructor path so EnsurePath won't overwrite the assigned
                // one. The current SourceType is not pushed to the new path.
                _CreateDataBindingPathParams = null;
            }
        }

        public object Source
        {
            get { return _Source; }
            set
            {
                // Compared by reference, so assigning the same instance again does not rerun
                // OnSourceChanged.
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
                // Only set from OnSourceChanged. An equal type skips the push to the path.
                if (_SourceType == value) {
                    return;
                }

                _SourceType = value;
                OnSourceTypeChanged(value);
            }
        }

        public Type TargetType
        {
            get
            {
                EnsurePathSet();
                return Path.TargetType;
            }
        }

        public object Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        private void EnsurePath()
        {
            if (_CreateDataBindingPathParams != null) {
                _Path = new DataBindingPath(_CreateDataBindingPathParams.Path,
                                            _CreateDataBindingPathParams.Separator);
                // The stored SourceType is applied only when one was given. Otherwise the path
                // gets its type later through Source.
                if (_CreateDataBindingPathParams.SourceType != null)
                {
                    _Path.SourceType = _CreateDataBindingPathParams.SourceType;
                }
                _CreateDataBindingPathParams = null;
            }
        }

        private void EnsurePathSet()
        {
            // Goes through the Path getter, so this also builds a pending path.
            if (Path == null) {
                throw new InvalidOperationException("Path not set");
            }
        }
        private void EnsureSourceSet()
        {
            if (_Source == null) {
                throw new InvalidOperationException("Source not set");
            }
        }
        
        protected object GetElementSource(int elementIndex)
        {
            EnsurePathSet();
            EnsureSourceSet();

            return Path.GetElementSource(_Source, elementIndex);
        }
        
        public object GetValue()
        {
            EnsurePathSet();
            EnsureSourceSet();

            object value;

            // _Path is read directly here because EnsurePathSet above has already built it through
            // the Path getter.
            switch (_BindingType) {
                case DataBindingType.Normal:
                    if (!_Path.TryGetValue(_Source, out value)) {
                        throw new InvalidOperationException("Unable to get value at data path '" + _Path.Path + "'");
                    }
                    break;

                case DataBindingType.Safe:
                    if (!_Path.TryGetValueSafe(_Source, out value)) {
                        throw new InvalidOperationException("Unable to safely get value at data path '" + _Path.Path + "'");
                    }
                    break;

                default:
                    throw new InvalidOperationException();
            }

            // Convert always receives typeof(object) as the target type, not TargetType.
            return Converter != null ? Converter.Convert(value, typeof(object), ConverterParameter, Culture) : value;
        }

        private void OnSourceChanged(object value)
        {
            // A null source leaves SourceType at its previous value.
            if (value != null) {
                SourceType = value.GetType();
            }
        }

        private void OnSourceTypeChanged(Type value)
        {
            // Reading Path here builds any pending path, so setting Source alone is enough to
            // create the path and give it a type.
            var path = Path;
            if (path != null) {
                path.SourceType = value;
            }
        }

        public void SetValue(object value)
        {
            EnsurePathSet();
            EnsureSourceSet();

            // ConvertBack is given the path's TargetType, so the converter can produce the type
            // the last element stores.
            var val = Converter != null ? Converter.ConvertBack(value, TargetType, ConverterParameter, Culture) : value;

            switch (_BindingType) {
                case DataBindingType.Normal:
                    _Path.SetValue(_Source, val);
                    break;

                case DataBindingType.Safe:
                    _Path.SetValueSafe(_Source, val);
                    break;

                default:
                    throw new InvalidOperationException();
            }
        }
        
        protected bool TryGetSourceAt(int elementIndex, out object result)
        {
            if (elementIndex < 0 || elementIndex >= Path.Count) {
                throw new ArgumentOutOfRangeException("elementIndex");
            }

            bool success = true;

            // Walks the first elementIndex elements from the source, so the result is the object
            // that element elementIndex reads from. For path A.B.C and elementIndex 2 it yields
            // source.A.B. For index 0 it returns the source itself and true without touching any
            // element.
            result = _Source;

            for (int i = 0; i < elementIndex; ++i) {
                // Stops at the first element that can't be read. The result then holds whatever
                // that failed read assigned.
                if (!Path[i].TryGetValue(result, out result)) {
                    success = false;
                    break;
                }
            }

            return success;
        }

        public static object GetValueAtDataPath(object source, string path)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (path == null) {
                throw new ArgumentNullException("path");
            }

            // The path is parsed against the runtime type of source on every call, with no caching
            // in this class.
            return DataBindingPath.Parse(source.GetType(), path).GetValue(source);
        }

        public static void SetValueAtDataPath(object source, string path, object value)
        {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            if (path == null) {
                throw new ArgumentNullException("path");
            }

            DataBindingPath.Parse(source.GetType(), path).SetValue(source, value);
        }
    }
}
