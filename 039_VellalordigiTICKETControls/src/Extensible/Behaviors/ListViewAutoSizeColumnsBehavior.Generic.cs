/*
 * Keeps the columns of a ListView sized to their content while its items are synchronised through
 * a ListViewItemsAdapter. When synchronising starts, every item is measured and all columns are
 * auto-sized; the per-item text widths are kept in _Measurements, with _MeasurementColumnCount
 * recording the column count they were taken for. On each collection change the cache is patched
 * for the removed and added items, and only columns whose widest measurement changed are resized.
 * The last column is then stretched to fill any spare client width. Stopping clears the cache, so
 * StartSynchronizing must run before any change notification is handled.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// ListView auto-size columns behavior.
    /// </summary>
    /// <typeparam name="TComponent">Type of the associated component.</typeparam>
    /// <requires description="Component must not be null.">component != null</requires>
    internal class ListViewAutoSizeColumnsBehavior<TComponent> : ItemsAdapterProviderBehaviorBase<TComponent>
        where TComponent : ListView
    {
        /// <summary>
        /// Indicates that the column width should be adjusted to the width of the largest sub-item.
        /// <para>
        /// https://msdn.microsoft.com/en-us/library/system.windows.forms.listview.columnheaderautoresizestyle.aspx
        /// </para>
        /// </summary>
        private const Int32 AUTO_RESIZE_COLUMN_CONTENT_WIDTH = -1;

        /// <summary>
        /// Indicates that the column width should be adjusted to the larger of the column header text
        /// and the largest sub-item text.
        /// <para>
        /// https://msdn.microsoft.com/en-us/library/system.windows.forms.listview.columnheaderautoresizestyle.aspx
        /// </para>
        /// </summary>
        private const Int32 AUTO_RESIZE_COLUMN_HEADER_OR_CONTENT_WIDTH = -2;

        /// <summary>
        /// Resizes a column to its largest item.
        /// </summary>
        /// <remarks>
        /// This value is not officially documented.
        /// </remarks>
        private const ColumnHeaderAutoResizeStyle COLUMN_HEADER_AUTO_RESIZE_COLUMN_OR_HEADER = (ColumnHeaderAutoResizeStyle) 3;
        /// <summary>
        /// Column count the cached measurements were taken with; a different current count forces a
        /// full re-measure instead of an incremental update.
        /// </summary>
        private Int32 _MeasurementColumnCount;
        /// <summary>
        /// One array per item, in the same order as the ListView items, holding the measured text
        /// width of each column; null outside synchronisation.
        /// </summary>
        private IList<Int32[]> _Measurements;

        /// <summary>
        /// Sizes all columns width.
        /// </summary>
        /// <param name="component">Target ListView component.</param>
        /// <requires description="Component must not be null.">component != null</requires>
        /// <requires description="Component must have sub items or columns.">component.Items.Count > 0 || component.Columns.Count > 0</requires>
        /// <ensures description="Columns must be sized.">
        ///     for each ColumnHeader column in component.Columns
        ///         column.Width != 0            
        /// </ensures>
        private void AutoSizeAllColumns([NotNull] TComponent component)
        {
            // Replaces both cached fields with a fresh measurement of every item.
            AutoSizeAllColumns(component, out _MeasurementColumnCount, out _Measurements);
        }

        /// <summary>
        /// Checks the auto size columns.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        /// <requires description="Component must not be null.">component != null</requires>
        private void CheckAutoSizeColumns([NotNull] TComponent component, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // Passes the fields by reference so the static routine can rebuild them when it falls
            // back to a full re-measure.
            CheckAutoSizeColumns(component, ref _MeasurementColumnCount, ref _Measurements, e);
        }

        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ListViewItemsAdapter<TComponent>();
        }

        protected override void OnItemsAdapterCollectionChanged(TComponent component, NotifyCollectionChangedEventArgs e)
        {
            // The cache is updated before the base handler runs.
            CheckAutoSizeColumns(component, e);
            base.OnItemsAdapterCollectionChanged(component, e);
        }

        protected override IItemsAdapter StartSynchronizing(TComponent component)
        {
            IItemsAdapter itemsAdapter = base.StartSynchronizing(component);
            // The base call runs first, so the adapter exists before the initial sizing is done
            // through InvokeSync.
            InvokeSync(new Action<TComponent>(AutoSizeAllColumns), component);
            return itemsAdapter;
        }

        protected override void StopSynchronizing(TComponent component, IItemsAdapter itemsAdapter)
        {
            base.StopSynchronizing(component, itemsAdapter);
            // Resets the cache so a later start re-measures from scratch.
            _MeasurementColumnCount = default(Int32);
            _Measurements = null;
        }

        private static void AutoResize(ColumnHeader source, ColumnHeaderAutoResizeStyle headerAutoResizeStyle)
        {
            // HeaderSize is tested first, so a style carrying both flags, such as the value 3 used
            // here, gets -2 (header or content, whichever is wider).
            if ((headerAutoResizeStyle & ColumnHeaderAutoResizeStyle.HeaderSize) == ColumnHeaderAutoResizeStyle.HeaderSize)
            {
                source.Width = AUTO_RESIZE_COLUMN_HEADER_OR_CONTENT_WIDTH;
            }
            else if ((headerAutoResizeStyle & ColumnHeaderAutoResizeStyle.ColumnContent) == ColumnHeaderAutoResizeStyle.ColumnContent)
            {
                source.Width = AUTO_RESIZE_COLUMN_CONTENT_WIDTH;
            }
        }

        private static void AutoSizeAllColumns([NotNull] TComponent component, out Int32 columnCount, out IList<Int32[]> measurements)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            // Also returned through the out parameter so the caller's cache records the column
            // count these measurements belong to.
            columnCount = component.Columns.Count;
            measurements = new List<Int32[]>();
            if (columnCount > 0)
            {
                // With no items there is nothing to measure, so the last column only fills the
                // remaining width and the measurement list stays empty.
                if (component.Items.Count == 0)
                {
                    StretchLastColumnToFit(component);
                }
                else
                {
                    foreach (ListViewItem item in component.Items.Cast<ListViewItem>())
                        measurements.Add(MeasureColumnWidths(columnCount, item));

                    // Columns are auto-sized here but not stretched afterwards; only the
                    // empty-list branch and the incremental path stretch the last column.
                    for (Int32 x = 0; x < columnCount; x++)
                        AutoResize(component.Columns[x], COLUMN_HEADER_AUTO_RESIZE_COLUMN_OR_HEADER);
                }
            }
        }

        private static void CheckAutoSizeColumns([NotNull] TComponent component, ref Int32 measurementsColumnCount, [NotNull] ref IList<Int32[]> measurements, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            // The cache must already exist, which AutoSizeAllColumns guarantees when synchronising
            // starts.
            if (measurements == null)
                throw new ArgumentNullException("measurements");
            if (e == null)
                throw new ArgumentNullException("e");

            Int32 columnCount = component.Columns.Count;
            if (columnCount > 0)
            {
                // An emptied list or a changed column count invalidates the cached rows, so
                // everything is re-measured.
                if (component.Items.Count == 0 || columnCount != measurementsColumnCount)
                {
                    AutoSizeAllColumns(component, out measurementsColumnCount, out measurements);
                }
                else
                {
                    // Column maxima before the change are compared with the maxima after it to
                    // find which columns need resizing.
                    Int32[] maxMeasurementsBefore = GetMaxColumnWidths(columnCount, measurements);

                    if (e.OldItems != null)
                    {
                        // items have been removed
                        Int32 startIndex = e.OldStartingIndex;
                        // Example: OldStartingIndex 2 with 3 old items gives lastIndex 4, removing
                        // rows 4, 3 and 2.
                        Int32 lastIndex = (startIndex + e.OldItems.Count) - 1;
                        // Removal runs from the highest index down, so the earlier indices stay
                        // valid while rows are deleted.
                        for (Int32 x = lastIndex; x >= startIndex; x--)
                            measurements.RemoveAt(x);
                    }
                    if (e.NewItems != null)
                    {
                        // items have been added
                        Int32 startIndex = e.NewStartingIndex;
                        Int32 length = e.NewItems.Count;
                        for (Int32 x = 0; x < length; x++)
                        {
                            // The ListView already holds the new items at these positions, so they
                            // are read from the component rather than from e.NewItems.
                            ListViewItem item = component.Items[startIndex + x];
                            measurements.Insert(startIndex + x, MeasureColumnWidths(columnCount, item));
                        }
                    }

                    Int32[] maxMeasurementsAfter = GetMaxColumnWidths(columnCount, measurements);
                    for (Int32 x = 0; x < columnCount; x++)
                    {
                        // Example: if the widest text in column 0 was 80 and that item is removed
                        // leaving 60 as the widest, the maxima differ and only column 0 is
                        // resized.
                        if (maxMeasurementsBefore[x] != maxMeasurementsAfter[x])
                        {
                            AutoResize(component.Columns[x], COLUMN_HEADER_AUTO_RESIZE_COLUMN_OR_HEADER);
                        }
                    }

                    // Auto-sizing can leave unused space, so the last column is widened
                    // afterwards; this runs even when no column was resized.
                    StretchLastColumnToFit(component);
                }
            }
        }

        private static Int32[] GetMaxColumnWidths(Int32 columnCount, IEnumerable<int[]> columnWidths)
        {
            // Starts at zero, so an empty measurement list yields all zeros.
            Int32[] maxColumnWidths = new Int32[columnCount];
            foreach (Int32[] measurements in columnWidths)
            {
                // Each row is assumed to have at least columnCount entries, which
                // MeasureColumnWidths provides.
                for (Int32 x = 0; x < columnCount; x++)
                {
                    Int32 measurement = measurements[x];
                    if (maxColumnWidths[x] < measurement)
                        maxColumnWidths[x] = measurement;
                }
            }

            return maxColumnWidths;
        }

        private static Int32 GetTotalWidth(ListView.ColumnHeaderCollection columns)
        {
            if (columns == null)
                throw new ArgumentNullException("columns");

            // Sums the current widths of all columns.
            Int32 totalColumnWidth = 0;
            for (Int32 x = 0; x < columns.Count; x++)
                totalColumnWidth += columns[x].Width;

            return totalColumnWidth;
        }

        private static Int32[] MeasureColumnWidths(Int32 columnCount, ListViewItem item)
        {
            ListViewItem.ListViewSubItemCollection subItems = item.SubItems;
            Int32 subItemCount = subItems.Count;
            Int32[] measurements = new Int32[columnCount];
            // Items with fewer sub-items than columns leave the remaining entries at zero; extra
            // sub-items beyond the column count are ignored.
            for (Int32 x = 0, length = Math.Min(subItemCount, columnCount); x < length; x++)
            {
                ListViewItem.ListViewSubItem subItem = subItems[x];
                // Null or empty text keeps a width of zero instead of being measured.
                if (!String.IsNullOrEmpty(subItem.Text))
                {
                    // Measured with the sub-item's own font through TextRenderer, so the width is
                    // in pixels.
                    Int32 width = TextRenderer.MeasureText(subItem.Text, subItem.Font).Width;
                    measurements[x] = width;
                }
            }

            return measurements;
        }

        /// <summary>
        /// Resizes the last column to fit.
        /// </summary>
        /// <param name="component">The ListView component.</param>
        /// <requires description="Component must not be null.">component != null</requires>
        /// <requires description="Component must have columns.">component.Columns.Count > 0</requires>
        /// <ensures description="Width of the last column must be greater than 0.">component.Columns[component.Columns.Count - 1].Width > 0</ensures>
        private static void StretchLastColumnToFit([NotNull] TComponent component)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            ListView.ColumnHeaderCollection columns = component.Columns;
            Int32 columnCount = columns.Count;
            if (columns.Count > 0)
            {
                Int32 headerTotalWidth = 0;
                for (Int32 x = 0; x < columnCount; x++)
                    headerTotalWidth += columns[x].Width;

                Int32 componentWidth = component.ClientSize.Width;
                // Only grows the last column; if the columns already fill or exceed the client
                // width, nothing changes. Example: client width 500 and columns totalling 420
                // widen the last column by 80.
                if (headerTotalWidth < componentWidth)
                {
                    ColumnHeader lastColumn = columns[columnCount - 1];
                    lastColumn.Width += componentWidth - headerTotalWidth;
                }
            }
        }
    }
}
