/*
 * Represents a path step that indexes into an array produced by the previous step. TryParse
 * accepts only a source whose target type is an array. It builds one Int32 index type per
 * dimension and passes the index text to the shared TryParseIndexes. Reads and writes then go
 * through Array.GetValue and SetValue with the stored int indexes, and bounds come from each
 * dimension's lower and upper bound.
 */
namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
    using System;
    using System.Collections;
    using System.Linq;

    internal class ArrayItemDataPathStep : IndexedDataPathStep
    {
        #region Constructors (1)

        private ArrayItemDataPathStep(IDataPathStep sourceStep, Type[] indexTypes, Object[] indexes)
            : base(sourceStep, indexTypes, indexes)
        {
            // Each parsed index is unboxed to Int32 here; this holds because TryParse, the only
            // caller of this private constructor, supplies Int32 index types only.
            this._Indexes = indexes.Cast<int>().ToArray();
        }

        #endregion

        #region Methods (7)

        // Internal Methods (1) 

        internal static bool TryParse(IDataPathStep sourceStep, String indexesGroup, out IDataPathStep result)
        {
            result = null;

            if (sourceStep != null && !String.IsNullOrEmpty(indexesGroup) && sourceStep.TargetType != null &&
                sourceStep.TargetType.IsArray)
            {
                // For an int[,] source the rank is 2, so the index group must parse into two Int32
                // values.
                var arrayRank = sourceStep.TargetType.GetArrayRank();
                var indexTypes = new Type[arrayRank];
                for (int i = 0; i < indexTypes.Length; i++)
                    indexTypes[i] = typeof(Int32);
                Object[] indexes;
                if (TryParseIndexes(indexesGroup, indexTypes, out indexes))
                    result = new ArrayItemDataPathStep(sourceStep, indexTypes, indexes);
            }

            return result != null;
        }
        // Protected Methods (3)

        protected override bool TryGetIndexBounds(object source, out IndexBoundsCollection result)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            var array = (Array)source;
            var bounds = new IndexBounds[Indexes.Length];
            for (int i = 0; i < Indexes.Length; i++)
                bounds[i] = new IndexBounds(array.GetLowerBound(i), array.GetUpperBound(i));

            result = new IndexBoundsCollection(Comparer.Default, bounds);
            return true;
        }

        protected override bool TryGetIndexedValue(object source, out object result)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            var array = (Array)source;
            result = array.GetValue(this._Indexes);
            return true;
        }

        protected override bool TrySetIndexedValue(object source, object value)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            var array = (Array)source;
            array.SetValue(value, this._Indexes);
            return true;
        }

        #endregion

        #region Fields (1)

        private Int32[] _Indexes;

        #endregion

        #region Properties (1)

        public override Type TargetType
        {
            get
            {
                if (this.SourceType == null)
                    throw new InvalidOperationException();

                // The element type comes from the source step's array type, so an int[,] source
                // gives Int32.
                return this.SourceStep.TargetType.GetElementType();
            }
        }

        #endregion

        #region Methods (1)

        // Protected Internal Methods (1) 

        protected override void OnSourceTypeChanged(Type type)
        {
            base.OnSourceTypeChanged(type);

            // After the base records the new type, any non-null type that is not an array is
            // rejected.
            if (type != null && !this.SourceType.IsArray)
                throw new InvalidOperationException();
        }

        #endregion
    }

}
