/*
 * Two kinds of path step. "." passes the source through unchanged and cannot be written. An
 * indexed step wraps the step before its brackets, reads that step's value and indexes into it: a
 * numeric index on an IList uses the list position, and any other index goes through the first
 * public property with exactly one index parameter, its text converted to that parameter's type by
 * the type's TypeConverter in the invariant culture. For "Items[2]" on a List the inner step
 * yields the list and item 2 is returned; for "Map[red]" on a string-keyed dictionary the indexer
 * is called with "red".
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
	/// <summary>
	/// The step "." at the start of a path: the source object itself.
	/// </summary>
	class SourceDataPathStep : DataPathStep
	{
		private SourceDataPathStep(Type sourceType) : base(sourceType)
		{
		}

		public override string StepPath { get { return "."; } }

		/// <summary>
		/// Passing the source through means the target type is the source type.
		/// </summary>
		public override Type TargetType { get { return SourceType; } }

		public static bool TryParse(Type sourceType, string stepPath, out IDataPathStep result)
		{
			result = stepPath == "." ? new SourceDataPathStep(sourceType) : null;
			return result != null;
		}

		protected override void OnSourceTypeChanged(Type type)
		{
		}

		protected override bool TryGetValue(object source, out object result)
		{
			result = source;
			return true;
		}

		protected override bool TrySetValue(object source, object value)
		{
			return false;
		}
	}

	/// <summary>
	/// An index applied to the value of the step before it: "[2]" on an array or list, or
	/// "[key]" on a type with a one-argument indexer.
	/// </summary>
	class IndexedDataPathStep : DataPathStep
	{
		private readonly IDataPathStep _Inner;
		private readonly string _Index;

		/// <summary>
		/// The indexed step reads from the same source as its inner step, so it takes over the
		/// inner step's source type.
		/// </summary>
		private IndexedDataPathStep(IDataPathStep inner, string index) : base(inner.SourceType)
		{
			_Inner = inner;
			_Index = index;
		}

		public override string StepPath { get { return _Inner.StepPath + "[" + _Index + "]"; } }

		public override Type TargetType
		{
			get
			{
				var type = _Inner.TargetType;
				// Arrays are typed by their element; other types by their indexer's type, or
				// object when they have none.
				if (type.IsArray)
					return type.GetElementType();
				var indexer = GetIndexer(type);
				return indexer != null ? indexer.PropertyType : typeof(object);
			}
		}

		public static bool TryParse(IDataPathStep inner, string indexGroup, out IDataPathStep result)
		{
			result = null;
			if (inner == null || string.IsNullOrEmpty(indexGroup))
				return false;
			// Surrounding space and every leading "[" and trailing "]" are removed: " [3] "
			// becomes "3", while "[]" leaves nothing and is refused.
			var index = indexGroup.Trim().TrimStart('[').TrimEnd(']');
			if (index.Length == 0)
				return false;
			result = new IndexedDataPathStep(inner, index);
			return true;
		}

		protected override void OnSourceTypeChanged(Type type)
		{
			// The inner step is the one that reads the source, so it must learn the new type.
			_Inner.SourceType = type;
		}

		protected override bool TryGetValue(object source, out object result)
		{
			result = null;
			object collection;
			if (!_Inner.TryGetValue(source, out collection) || collection == null)
				return false;
			var list = collection as IList;
			int position;
			if (list != null && int.TryParse(_Index, NumberStyles.Integer, CultureInfo.InvariantCulture, out position))
			{
				// Out-of-range positions, such as -1 or Count, give false instead of an exception.
				if (position < 0 || position >= list.Count)
					return false;
				result = list[position];
				return true;
			}
			// A non-numeric index on a list, or any index on a non-list, falls through to
			// reflection; if the text can't be converted, the converter's exception propagates,
			// which the Safe path methods catch.
			var indexer = GetIndexer(collection.GetType());
			if (indexer == null)
				return false;
			result = indexer.GetValue(collection, new[] { ToIndex(indexer) });
			return true;
		}

		protected override bool TrySetValue(object source, object value)
		{
			object collection;
			if (!_Inner.TryGetValue(source, out collection) || collection == null)
				return false;
			var list = collection as IList;
			int position;
			if (list != null && int.TryParse(_Index, NumberStyles.Integer, CultureInfo.InvariantCulture, out position))
			{
				list[position] = value;
				return true;
			}
			var indexer = GetIndexer(collection.GetType());
			// A read-only indexer refuses the write.
			if (indexer == null || !indexer.CanWrite)
				return false;
			indexer.SetValue(collection, value, new[] { ToIndex(indexer) });
			return true;
		}

		private object ToIndex(PropertyInfo indexer)
		{
			return TypeDescriptor.GetConverter(indexer.GetIndexParameters()[0].ParameterType).ConvertFromInvariantString(_Index);
		}

		private static PropertyInfo GetIndexer(Type type)
		{
			// Indexers with two or more parameters are never chosen.
			return type.GetProperties().FirstOrDefault(x => x.GetIndexParameters().Length == 1);
		}
	}
}
