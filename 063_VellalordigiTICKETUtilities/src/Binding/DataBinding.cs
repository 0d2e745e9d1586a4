/*
 * Reads and writes a value at a separator-delimited member path on a source object, optionally
 * passing it through an IValueConverter. Constructors only store the path text, separator and
 * optional source type. The IDataBindingPath is built from these the first time Path is read, and
 * the stored arguments are then dropped. Setting Source records its runtime type and pushes it
 * onto the path. GetValue and SetValue need both a path and a source, and choose normal or safe
 * access from the binding type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public class DataBinding : IDataBinding
	{
		#region Fields
		private const DataBindingType DEFAULT_DATA_BINDING_TYPE = DataBindingType.Normal;

		private DataBindingType _BindingType;
		/// <summary>
		/// Pending constructor arguments. This is non-null only until the Path getter turns it into
		/// _Path, and it is cleared when Path is assigned directly.
		/// </summary>
		private CreateDataBindingPathParams _CreateDataBindingPathParams;
		private IDataBindingPath _Path;
		private object _Source;
		private Type _SourceType;
		#endregion Fields

		/// <summary>
		/// Final element of the path, for example the element for C in path A.B.C. Throws
		/// InvalidOperationException if there is no path.
		/// </summary>
		protected IDataBindingElement LastElement
		{
			get
			{
				EnsurePathSet();
				return Path[Path.Count - 1];
			}
		}

		#region Construction

		/// <summary>
		/// Without path text, Path stays null. GetValue, SetValue and TargetType then throw "Path
		/// not set" until Path is assigned; the same holds for the next constructor.
		/// </summary>
		public DataBinding() {}

		public DataBinding(DataBindingType bindingType)
		{
			_BindingType = bindingType;
		}

		public DataBinding([NotNull] string path)
			: this(path, '.', DataBindingType.Normal)
		{ }

		public DataBinding([NotNull] string path, DataBindingType type)
			: this(path, '.', type)
		{ }

		/// <summary>
		/// In this and the next three constructors, the source type is checked after the chained
		/// constructor has stored the path. It is only applied to the path when that path is first
		/// built.
		/// </summary>
		public DataBinding([NotNull] Type sourceType, [NotNull] string path)
			: this(path, '.', DataBindingType.Normal)
		{
			if (sourceType == null)
			{
				throw new ArgumentNullException("sourceType");
			}
			_CreateDataBindingPathParams.SourceType = sourceType;
		}

		public DataBinding([NotNull] Type sourceType, [NotNull] string path, DataBindingType bindingType)
			: this(path, '.', bindingType)
		{
			if (sourceType == null)
			{
				throw new ArgumentNullException("sourceType");
			}
			_CreateDataBindingPathParams.SourceType = sourceType;
		}

		public DataBinding([NotNull] Type sourceType, [NotNull] string path, char separator)
			: this(path, separator, DataBindingType.Normal)
		{
			if (sourceType == null)
			{
				throw new ArgumentNullException("sourceType");
			}
			_CreateDataBindingPathParams.SourceType = sourceType;
		}

		public DataBinding([NotNull] Type sourceType, [NotNull] string path, char separator, DataBindingType bindingType)
			: this(path, separator, bindingType)
		{
			if (sourceType == null)
			{
				throw new ArgumentNullException("sourceType");
			}
			_CreateDataBindingPathParams.SourceType = sourceType;
		}

		protected DataBinding([NotNull] string path, char separator)
			: this(path, separator, DataBindingType.Normal)
		{ }

		/// <summary>
		/// Every path-taking constructor ends here, and a null path throws before anything is
		/// stored.
		/// </summary>
		protected DataBinding([NotNull] string path, char separator, DataBindingType bindingType)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			_CreateDataBindingPathParams = new CreateDataBindingPathParams { Path = path, Separator = separator };
			_BindingType = bindingType;
		}

		#endregion Construction

		#region Default

		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public CultureInfo Culture { get; set; }

		public IDataBindingPath Path
		{
			get
			{
				EnsurePath();
				return _Path;
			}
			set
			{
				// Discarding the pending arguments stops a later get from replacing this path with
				// a parsed one.
				_Path = value;
				_CreateDataBindingPathParams = null;
			}
		}

		public object Source
		{
			get
			{
				return _Source;
			}
			set
			{
				// This compares references, so reassigning the same instance raises nothing.
				// Setting null keeps the previous SourceType.
				if (_Source != value)
				{
					_Source = value;
					OnSourceChanged(value);
				}
			}
		}

		public Type SourceType
		{
			get
			{
				return _SourceType;
			}
			private set
			{
				if (_SourceType != value)
				{
					_SourceType = value;
					OnSourceTypeChanged(value);
				}
			}
		}

		/// <summary>
		/// SetValue passes this as the ConvertBack target type.
		/// </summary>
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
			get
			{
				return GetValue();
			}
			set
			{
				SetValue(value);
			}
		}

		private void EnsurePath()
		{
			// This runs once. It builds the path from the stored text and separator and applies
			// any constructor source type. It then drops the arguments so later reads return the
			// same instance.
			if (_CreateDataBindingPathParams != null)
			{
				_Path = new DataBindingPath(_CreateDataBindingPathParams.Path, _CreateDataBindingPathParams.Separator);
				if (_CreateDataBindingPathParams.SourceType != null)
				{
					_Path.SourceType = _CreateDataBindingPathParams.SourceType;
				}
				_CreateDataBindingPathParams = null;
			}
		}

		private void EnsurePathSet()
		{
			// Reading Path also triggers the lazy build, which is why GetValue and SetValue can
			// use the _Path field directly afterwards.
			if (Path == null)
			{
				throw new InvalidOperationException(
					"Path not set");
			}
		}

		private void EnsureSourceSet()
		{
			if (_Source == null)
			{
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
			object tempResult;

			// Normal uses TryGetValue and Safe uses TryGetValueSafe, and a false result from
			// either throws InvalidOperationException. Any other binding type also throws.
			switch (_BindingType)
			{
				case DataBindingType.Normal:
					if (!_Path.TryGetValue(_Source, out tempResult))
					{
						throw new InvalidOperationException(
							string.Format("Unable to get value at data path '{0}'", _Path.Path));
					}
					break;
				case DataBindingType.Safe:
					if (!_Path.TryGetValueSafe(_Source, out tempResult))
					{
						throw new InvalidOperationException(
							string.Format("Unable to safely get value at data path '{0}'", _Path.Path));
					}
					break;
				default :
					throw new InvalidOperationException();
			}

			// The converter runs only after a successful read, with typeof(object) as its target
			// type.
			return (Converter != null) ? Converter.Convert(tempResult, typeof(object), ConverterParameter, Culture) : tempResult;
		}

		private void OnSourceChanged(object value)
		{
			if (value != null)
			{
				// Only a non-null source updates SourceType, and its setter forwards the new type
				// to the path.
				SourceType = value.GetType();
			}
		}

		private void OnSourceTypeChanged(Type value)
		{
			// Reading Path may build it from pending arguments, so the new source type lands on
			// the freshly built path.
			var path = Path;
			if (path != null)
			{
				path.SourceType = value;
			}
		}

		public void SetValue(object value)
		{
			EnsurePathSet();
			EnsureSourceSet();
			// Conversion happens before the write, so a converter exception stops the call before
			// the source is written.
			object resultValue = (Converter != null) ? Converter.ConvertBack(value, TargetType, ConverterParameter, Culture) : value;

			switch (_BindingType)
			{
				case DataBindingType.Normal:
					_Path.SetValue(_Source, resultValue);
					break;
				case DataBindingType.Safe:
					_Path.SetValueSafe(_Source, resultValue);
					break;
				default :
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Walks from Source through elements 0 to elementIndex-1, yielding the object that element
		/// elementIndex reads from. For path A.B.C, index 0 gives Source and index 2 gives
		/// Source.A.B. Returns false at the first element whose TryGetValue fails.
		/// </summary>
		protected bool TryGetSourceAt(int elementIndex, out object result)
		{
			if (elementIndex < 0 || elementIndex >= Path.Count)
			{
				throw new ArgumentOutOfRangeException("elementIndex");
			}

			bool success = true;
			result = _Source;
			for (int i = 0; i < elementIndex; i++)
			{
				if (!Path[i].TryGetValue(result, out result))
				{
					success = false;
					break;
				}
			}
			return success;
		}

		public static object GetValueAtDataPath(object source, string path)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			// Builds a one-off path for the source's runtime type on each call, with no converter
			// and no safe mode.
			return DataBindingPath.Parse(source.GetType(), path).GetValue(source);
		}

		public static void SetValueAtDataPath(object source, string path, object value)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			DataBindingPath.Parse(source.GetType(), path).SetValue(source, value);
		}
		#endregion Default

		private class CreateDataBindingPathParams
		{
			public string Path { get; set; }
			public char Separator { get; set; }
			public Type SourceType { get; set; }
		}
	}
}
