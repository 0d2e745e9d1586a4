/*
 * Holds the filters returned by graphBuilder.EnumFilters() at construction and releases each
 * filter's COM reference when the collection is cleared or disposed.
 */
using System.Native.DirectShow.Interfaces;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    class FilterCollection : DirectShowCollectionBase<IBaseFilter>
    {
        public FilterCollection( IGraphBuilder graphBuilder )
            : base( graphBuilder.EnumFilters() )
        {
        }

        protected override void Release( IBaseFilter value )
        {
            Marshal.ReleaseComObject( value );
        }
    }
}
