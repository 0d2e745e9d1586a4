/*
 * Resolves one element of an array inside a data path, such as a[1,2], by reading or writing it
 * with Array.GetValue and Array.SetValue. TryParse builds a step only when the previous step's
 * target type is an array. It supplies one Int32 index type per dimension, so the index count
 * always matches the rank. The bounds and get/set overrides then work on the source object, cast
 * to Array.
 */
using System;
using System.Collections;
using System.Linq;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths {
	internal class ArrayItemDataPathStep : IndexedDataPathStep {
		/// <summary>
		/// Typed copy of the base class's parsed indexes, so GetValue and SetValue can take them as
		/// an Int32[] without boxing each time.
		/// </summary>
		private Int32[] _Indexes; 

		public override Type TargetType {
			get {
				if (SourceType == null)
					throw new InvalidOperationException();
				return SourceStep.TargetType.GetElementType();
			}
		}

		private ArrayItemDataPathStep(IDataPathStep sourceStep, Type[] indexTypes, Object[] indexes)
			: base(sourceStep, indexTypes, indexes) {
			// Cast<Int32> unboxes each element and throws InvalidCastException if any parsed index
			// is not a boxed Int32.
			_Indexes = indexes.Cast<Int32>().ToArray(); 
		}

		protected override void OnSourceTypeChanged(Type type) {
			base.OnSourceTypeChanged(type);
			// A null type clears the source and is allowed; any other non-array type is rejected.
			if (type != null && !SourceType.IsArray)
				throw new InvalidOperationException();
		}

		protected override Boolean TryGetIndexBounds(Object source, out IndexedDataPathStep.IndexBoundsCollection result) {
			if (source == null)
				throw new ArgumentNullException("source");
			var array = (Array)source;
			// Builds one bounds entry per dimension; for an int[2,3] this gives (0,1) and (0,2).
			var indexBounds = new IndexedDataPathStep.IndexBounds[Indexes.Length];
			for (var i = 0; i < Indexes.Length; i++)
				indexBounds[i] = new IndexedDataPathStep.IndexBounds(array.GetLowerBound(i), array.GetUpperBound(i));
			result = new IndexedDataPathStep.IndexBoundsCollection(Comparer.Default, indexBounds);
			return true;
		}

		protected override Boolean TryGetIndexedValue(Object source, out Object result) {
			if (source == null)
				throw new ArgumentNullException("source");
			var array = (Array)source;
			// GetValue needs the index count to equal the array's rank, which TryParse ensures by
			// sizing indexTypes from GetArrayRank.
			result = array.GetValue(_Indexes);
			return true;
		}

		protected override Boolean TrySetIndexedValue(Object source, Object value) {
			if (source == null)
				throw new ArgumentNullException("source");
			var array = (Array)source;
			array.SetValue(value, _Indexes);
			return true;
		}

		internal static Boolean TryParse(IDataPathStep sourceStep, String indexesGroup, out IDataPathStep result) {
			result = null;
			if (sourceStep != null
				&& !String.IsNullOrEmpty(indexesGroup)
				&& sourceStep.TargetType != null
				&& sourceStep.TargetType.IsArray) {
				// The rank sets how many comma-separated indexes the group must hold, e.g. two for
				// int[,].
				var rank = sourceStep.TargetType.GetArrayRank();
				var indexTypes = new Type[rank];
				for (var i = 0; i < indexTypes.Length; i++)
					indexTypes[i] = typeof(Int32);
				Object[] indexes;
				if (TryParseIndexes(indexesGroup, indexTypes, out indexes))
					result = new ArrayItemDataPathStep(sourceStep, indexTypes, indexes);
			}
			return result != null;
		}
	}
}
