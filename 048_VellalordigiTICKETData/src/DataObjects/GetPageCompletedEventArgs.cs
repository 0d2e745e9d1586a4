/*
 * Event arguments for a finished page request that carry the page's items or an error, together
 * with the page index and the total count. The generic subclass returns the same items typed as
 * IEnumerable<T>.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Data.DataObjects
{
    public class GetPageCompletedEventArgs : ResultEventArgs<System.Collections.IEnumerable>
    {
        public GetPageCompletedEventArgs(int totalCount, int pageIndex, [CanBeNull] System.Collections.IEnumerable items, [CanBeNull] Exception error)
            : base(items, error)
        {
            PageIndex = pageIndex;
            TotalCount = totalCount;
        }

        public int PageIndex { get; private set; }
        public int TotalCount { get; private set; }
    }

    public class GetPageCompletedEventArgs<T> : GetPageCompletedEventArgs
    {
        /// <summary>
        /// Casts back the items given to the constructor. Because the constructor only accepts
        /// IEnumerable&lt;T&gt;, the cast matches what was passed, and null items give null.
        /// </summary>
        public new IEnumerable<T> Result { get { return (IEnumerable<T>)base.Result; } }
        
        public GetPageCompletedEventArgs(int totalCount, int pageIndex, [CanBeNull] IEnumerable<T> items, [CanBeNull] Exception error)
            : base(totalCount, pageIndex, items, error)
        {
        }
    }
}
