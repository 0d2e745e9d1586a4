/*
 * Orders list-view items by the list's sorted columns, tried in the order GetSorting returns them,
 * so later columns only break ties left by earlier ones. The typed comparer does the work; the
 * non-generic entry casts and forwards to it, so any object that is not a MetroListViewItem is
 * handled as null. A single column is compared by number, date or text, and its sign is flipped
 * for descending order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal sealed class DefaultMetroListViewItemSorter : IComparer<MetroListViewItem>,
                                                            IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            return this.Compare(x as MetroListViewItem, y as MetroListViewItem);
        }

        /// <summary>
        /// Reads the sort columns through whichever argument is not null, so both items are
        /// expected to belong to the same list.
        /// </summary>
        public int Compare(MetroListViewItem x, MetroListViewItem y)
        {
            int result = 0;
            if (ReferenceEquals(x, y))
            {
                result = 0;
            }
            else if (ReferenceEquals(x, null))
            {
                // A null item is placed by the first sort column alone: ascending returns 1, so
                // nulls go last; descending returns -1, so nulls go first. With no sort columns
                // the result stays 0.
                foreach (var pair in y.ListView.SortedColumns.GetSorting())
                {
                    result = pair.Value == SortOrder.Ascending ? 1 : -1;
                    break;
                }
            }
            else if (ReferenceEquals(y, null))
            {
                result = 0;
                foreach (var pair in x.ListView.SortedColumns.GetSorting())
                {
                    result = pair.Value == SortOrder.Ascending ? -1 : 1;
                    break;
                }
            }
            else
            {
                // The first column giving a non-zero result decides the order; if every column
                // ties, the items compare equal.
                foreach (var pair in x.ListView.SortedColumns.GetSorting())
                {
                    result = Compare(pair.Key.Index, pair.Value, x, y);
                    if (result != 0)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries numbers, then dates, then case-insensitive ordinal text; both cells must parse for
        /// a typed comparison, so mixed cells fall back to text. Example: "10" vs "9" compares as
        /// numbers, giving 10 after 9 when ascending.
        /// </summary>
        private static int Compare(int columnIndex, SortOrder sortOrder, MetroListViewItem x, MetroListViewItem y)
        {
            int result;
            // Multiplying by diff reverses the order for descending sorts; for example 3 versus 7
            // gives -1 ascending and 1 descending.
            int diff = sortOrder == SortOrder.Ascending ? 1 : -1;
            string xString = x.SubItems[columnIndex].Text;
            string yString = y.SubItems[columnIndex].Text;
            DateTime xDateTime;
            DateTime yDateTime;
            double xDouble;
            double yDouble;
            // These TryParse overloads use the current culture, so which cells count as numbers or
            // dates depends on the machine's settings.
            if (Double.TryParse(xString, out xDouble)
                && Double.TryParse(yString, out yDouble))
            {
                result = xDouble.CompareTo(yDouble) * diff;
            }
            else if (DateTime.TryParse(xString, out xDateTime)
                && DateTime.TryParse(yString, out yDateTime))
            {
                result = xDateTime.CompareTo(yDateTime) * diff;
            }
            else
            {
                result = StringComparer.OrdinalIgnoreCase.Compare(xString, yString) * diff;
            }
            return result;
        }
    }
}
