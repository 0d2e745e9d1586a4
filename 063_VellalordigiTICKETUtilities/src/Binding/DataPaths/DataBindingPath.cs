using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
	/// <summary>
	/// A path is held either as unparsed text plus source type, or as parsed steps, never both once
	/// parsed; readers go through the Current* properties so either state answers.
	/// </summary>
	public class DataBindingPath
		: IDataBindingPath
	{
		internal const char DEFAULT_STEP_SEPARATOR = '.';

		internal const char PATH_STEP_SEPARATOR_UNSET = '\0';

		internal const char STEP_INDEX_END = ']';

		internal const char STEP_INDEX_ITEM_SEPARATOR = ',';

		internal const char STEP_INDEX_START = '[';

		private IReadOnlyList<IDataPathStep> _InternalCollection;

		private string _Path;

		private Type _SourceType;

		private string CurrentPath
		{
			get
			{
				// With parsed steps, the text is rebuilt from each step's StepPath joined by the
				// separator, so it may differ from the string first supplied.
				return _InternalCollection != null
					? String.Join(StepSeperator.ToString(), _InternalCollection.Select(x => x.StepPath).ToArray())
					: _Path;
			}
		}

		private Type CurrentSourceType
		{
			get
			{
				// The outermost source type is the first step's source type; the constructors
				// forbid an empty step list, so index 0 exists.
				return _InternalCollection != null
					? _InternalCollection[0].SourceType
					: _SourceType;
			}
		}

		private IReadOnlyList<IDataPathStep> InternalCollection
		{
			get
			{
				// Parsing happens lazily on first access to the steps, count, indexer, enumerator
				// or TargetType.
				this.EnsureInternalCollection();
				return _InternalCollection;
			}
		}

		/// <summary>
		/// Initializes a new <see cref="DataBindingPath"/>.
		/// </summary>
		protected DataBindingPath(char separator)
		{
			this.StepSeperator = separator;
		}

		/// <summary>
		/// Initializes a new <see cref="DataBindingPath"/>.
		/// </summary>
		public DataBindingPath()
			: this(DEFAULT_STEP_SEPARATOR)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="DataBindingPath"/>.
		/// Initialization is deferred until required.
		/// </summary>
		/// <param name="path">The unparsed path.</param>
		internal DataBindingPath(string path, char separatorChar)
			: this(separatorChar)
		{
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			_Path = path;
		}

		/// <summary>
		/// Initializes a new <see cref="DataBindingPath"/>.
		/// </summary>
		/// <param name="elements">The parsed path elements.</param>
		internal DataBindingPath(char separator, IEnumerable<IDataPathStep> elements)
			: this(separator)
		{
			if(elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			IReadOnlyList<IDataPathStep> collection = elements.AsReadOnlyList();
			if(collection.Count == 0)
			{
				throw new ArgumentEmptyException("elements");
			}
			_InternalCollection = collection;
		}

		/// <summary>
		/// Initializes a new <see cref="DataBindingPath"/>.
		/// Initialization is deferred until required.
		/// </summary>
		/// <param name="path">The unparsed path.</param>
		public DataBindingPath(string path)
			: this(path, DEFAULT_STEP_SEPARATOR)
		{
		}

		/// <summary>
		/// Gets or sets the unparsed path.
		/// </summary>
		public string Path
		{
			get
			{
				return this.CurrentPath;
			}
			set
			{
				// Setting the same text as the current path does nothing, so parsed steps are
				// kept.
				if(this.CurrentPath != value)
				{
					_Path = value;
					this.OnPathChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the outermost source <see cref="Type"/>.
		/// </summary>
		public virtual Type SourceType
		{
			get
			{
				return this.CurrentSourceType;
			}
			set
			{
				// Setting the same type as the current source type does nothing, so parsed steps
				// are kept.
				if(this.CurrentSourceType != value)
				{
					_SourceType = value;
					this.OnSourceTypeChanged(value);
				}
			}
		}

		public char StepSeperator { get; private set; }

		/// <summary>
		/// Gets the final target <see cref="Type"/>.
		/// </summary>
		public Type TargetType
		{
			get
			{
				// The last step's target type; Count is at least one after parsing.
				return this.InternalCollection[this.Count - 1].TargetType;
			}
		}

		IEnumerator IEnumerable.
			GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets an <see cref="IEnumerator{T}">enumerator</see> that supports
		/// iteration over the <see cref="IDataPathStep">parsed path elements</see>.
		/// </summary>
		public IEnumerator<IDataPathStep> GetEnumerator()
		{
			return ((IEnumerable<IDataPathStep>)this.InternalCollection).GetEnumerator();
		}

		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return this.InternalCollection.Count;
			}
		}

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		public IDataPathStep this[int index]
		{
			get
			{
				return this.InternalCollection[index];
			}
		}

		private void EnsureInternalCollection()
		{
			// Needs both path and source type; either missing or an unparsable path throws here on
			// first access, not at construction.
			if(_InternalCollection == null)
			{
				if(_Path == null)
				{
					throw new InvalidOperationException("Cannot parse data path, path not set");
				}
				if(_SourceType == null)
				{
					throw new InvalidOperationException("Cannot parse data path, source type not set");
				}
				IEnumerable<IDataPathStep> steps;
				if(!TryParseElements(_SourceType, _Path, this.StepSeperator, out steps))
				{
					throw new FormatException(String.Format(CultureInfo.InvariantCulture,
						"Cannot parse data path, '{0}' using source type '{1}'",
							_Path, _SourceType.Name));
				}

				List<IDataPathStep> list = new List<IDataPathStep>(steps);
				// An empty step list is rejected because CurrentSourceType and TargetType index
				// into the list.
				if(list.Count == 0)
				{
					throw new FormatException(String.Format(CultureInfo.InvariantCulture,
						"Cannot parse data path, '{0}' using source type '{1}'",
							_Path, _SourceType.Name));
				}
				_InternalCollection = list.AsReadOnlyList();

				// The raw fields are cleared once parsed so CurrentPath and CurrentSourceType read
				// from the steps; the change handlers restore them before discarding the steps.
				_SourceType = null;
				_Path = null;
			}
		}

		private void OnPathChanged(string value)
		{
			// Before dropping the parsed steps, the other half (source type) is copied back from
			// them so the next parse still has both inputs. A null value leaves the steps in
			// place, so the getter keeps returning the parsed path.
			if(value != null && _InternalCollection != null)
			{
				if(_SourceType == null)
				{
					_SourceType = this.CurrentSourceType;
				}
				_InternalCollection = null;
			}
		}

		private void OnSourceTypeChanged(Type type)
		{
			// Mirrors OnPathChanged: the current path text is saved before the steps are dropped;
			// a null type leaves the steps untouched.
			if(type != null && _InternalCollection != null)
			{
				if(_Path == null)
				{
					_Path = this.CurrentPath;
				}
				_InternalCollection = null;
			}
		}

		private static String[] GetStepPaths(string path, char stepSeparator)
		{
			String[] stepPaths = null;
			// Empty segments are dropped, so "a..b" gives two steps and ".a." gives one.
			if(!String.IsNullOrEmpty(path))
			{
				stepPaths = path.Split(new[] { stepSeparator },
					StringSplitOptions.RemoveEmptyEntries);
			}
			// A null, empty or separator-only path yields one null segment, which the first-step
			// rule can match as the source itself.
			if(stepPaths == null || stepPaths.Length == 0)
			{
				stepPaths = new String[1];
			}
			return stepPaths;
		}

		/// <summary>
		/// Gets the <see cref="Object">value</see> at the specified data-binding path.
		/// </summary>
		/// <param name="source">The <see cref="Object">source</see> containing the value to retrieve.</param>
		/// <param name="path">The path to the value.</param>
		/// <returns>The <see cref="Object">value</see> at the specified path.</returns>
		public static object GetValue(object source, string path)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			IDataBindingPath dataPath;
			// The path is parsed against the runtime type of source, not a declared type.
			if(!TryParse(source.GetType(), path, out dataPath))
			{
				throw new InvalidOperationException(String.Format("Unable to parse data path '{0}'", path));
			}
			object value;
			if(!dataPath.TryGetValue(source, out value))
			{
				throw new InvalidOperationException(String.Format("Unable to get value at data path '{0}'", path));
			}
			return value;
		}

		/// <summary>
		/// Parses a <see cref="String">path string</see> into a final  <see cref="Type">target type</see> <see cref="IDataBindingPath"/> instance.
		/// </summary>
		/// <param name="sourceType">The <see cref="Type">outermost source type</see>.</param>
		/// <param name="path">The path string to parse.</param>
		/// <exception cref="FormatException">Raised if the path cannot be parsed.</exception>
		public static IDataBindingPath Parse(Type sourceType, string path)
		{
			return Parse(sourceType, path, DEFAULT_STEP_SEPARATOR);
		}

		public static IDataBindingPath Parse(Type sourceType, string path, char stepSeparator)
		{
			IDataBindingPath dataPath;
			if(!TryParse(sourceType, path, stepSeparator, out dataPath))
			{
				throw new FormatException(
					String.Format(CultureInfo.InvariantCulture,
						"Unable to parse data path '{0}' using type '{1}'", path, sourceType.Name));
			}
			return dataPath;
		}

		/// <summary>
		/// Sets the specified <see cref="Object">value</see> at the specified data-binding path.
		/// </summary>
		/// <param name="source">The <see cref="Object">source</see> containing the value to set.</param>
		/// <param name="path">The path to the value.</param>
		/// <param name="value">The <see cref="Object">value</see> to set at the specified path.</param>
		public static void SetValue(object source, string path, object value)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			IDataBindingPath dataPath;
			if(!TryParse(source.GetType(), path, out dataPath))
			{
				throw new InvalidOperationException(String.Format("Unable to parse data path '{0}'", path));
			}
			if(!dataPath.TrySetValue(source, value))
			{
				throw new InvalidOperationException(String.Format("Unable to set value at data path '{0}'", path));
			}
		}

		/// <summary>
		/// Tries to get the <see cref="Object">value</see> at the specified data-binding path.
		/// </summary>
		/// <param name="source">The <see cref="Object">source</see> containing the value to retrieve.</param>
		/// <param name="path">The path to the value.</param>
		/// <param name="result">The <see cref="Object">value</see> at the specified path if found; otherwise <c>null</c>.</param>
		/// <returns><c>true</c> if the value was found; otherwise <c>false</c>.</returns>
		public static bool TryGetValue(object source, string path, out object result)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			result = null;
			IDataBindingPath dataPath;
			// Unlike GetValue, parse and read failures both return false; null arguments still
			// throw.
			return TryParse(source.GetType(), path, out dataPath)
				&& dataPath.TryGetValue(source, out result);
		}

		/// <summary>
		/// Tries to parse a <see cref="String">path string</see> into a final  <see cref="Type">target type</see> <see cref="IDataBindingPath"/> instance.
		/// </summary>
		/// <param name="sourceType">The <see cref="Type">outermost source type</see>.</param>
		/// <param name="path">The path string to parse.</param>
		/// <param name="result">A <see cref="IDataBindingPath"/> if parsing the path
		/// was successful; otherwise <c>null</c>.</param>
		/// <returns><c>true</c> if the path was parsed; otherwise <c>false</c>.</returns>
		public static bool TryParse(Type sourceType, string path, out IDataBindingPath result)
		{
			result = null;
			// A null source type returns false here instead of throwing, unlike Parse, which would
			// throw while formatting its message.
			return sourceType != null
				&& TryParse(sourceType, path, DEFAULT_STEP_SEPARATOR, out result);
		}

		private static bool TryParse(Type sourceType, string path, char stepSeparator, out IDataBindingPath result)
		{
			result = null;
			if(sourceType != null)
			{
				IEnumerable<IDataPathStep> steps;
				result = TryParseElements(sourceType, path, stepSeparator, out steps)
					? new DataBindingPath(stepSeparator, steps)
					: null;
			}
			return result != null;
		}

		private static bool TryParseElements(Type sourceType, string path, char stepSeparator,
			out IEnumerable<IDataPathStep> result)
		{
			result = null;
			if(sourceType != null)
			{
				var stepPaths = GetStepPaths(path, stepSeparator);
				var steps = new List<IDataPathStep>();
				Type currentType = sourceType;
				result = steps;
				// Each step is parsed against the previous step's target type, so a segment such
				// as "Name" in "Order.Customer.Name" resolves on the type of Customer.
				for(int i = 0; i < stepPaths.Length; i++)
				{
					string stepPath = stepPaths[i];
					IDataPathStep step;
					// First path segment is allowed to be the current match of 'SourceType', i.e. ".". 
					// That is, a direct reference to the current matched elements and not a property
					if((i == 0 && SourceDataPathStep.TryParse(currentType, stepPath, out step))
					// All other path segments parsed as property path
						|| PropertyDataPathStep.TryParse(currentType, stepPath, out step))
					{
						steps.Add(step);
						currentType = step.TargetType;
					}
					else
					{
						// Any unparsable segment discards all steps parsed so far.
						result = null;
						break;
					}
				}
			}
			return result != null;
		}

		/// <summary>
		/// Tries to set the specified <see cref="Object">value</see> at the specified data-binding path.
		/// </summary>
		/// <param name="source">The <see cref="Object">source</see> containing the value to set.</param>
		/// <param name="path">The path to the value.</param>
		/// <param name="value">The <see cref="Object">value</see> to set at the specified path.</param>
		public static bool TrySetValue(object source, string path, object value)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(path == null)
			{
				throw new ArgumentNullException("path");
			}
			IDataBindingPath dataPath;
			return TryParse(source.GetType(), path, out dataPath)
				&& dataPath.TrySetValue(source, value);
		}
	}
}
