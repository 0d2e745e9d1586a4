/*
 * Orders summary items by creation time passed through RoundToSecond, with ItemIndex added as
 * milliseconds to order items within one second; nulls sort after all items.
 */
namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    #region Imports

    using System.Collections.Generic;

    using Vellalor.digiTICKET.Utilities;

    #endregion

    internal class SummaryItemComparer : IComparer<ISummaryItem>
    {
        public int Compare(ISummaryItem x, ISummaryItem y)
        {
            int result;
            if(x == null)
            {
                result = y == null ? 0 : 1;
            }
            else if(y == null)
            {
                result = -1;
            }
            else
            {
                // Index 3 adds 3 ms, while an index of 1000 or more reaches into the following
                // second's range.
                var xCreateTime = x.CreateDate.RoundToSecond().AddMilliseconds(x.ItemIndex);
                result = xCreateTime.CompareTo(y.CreateDate.RoundToSecond().AddMilliseconds(y.ItemIndex));
            }
            return result;
        }
    }
}
