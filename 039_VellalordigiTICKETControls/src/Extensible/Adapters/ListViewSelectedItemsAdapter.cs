/*
 * Links a ListView's selection to the index-based selection adapter. Indices are read from
 * SelectedIndices and written by setting each item's Selected flag. SelectedIndexChanged provides
 * change notification, and items and positions are matched through the Items collection.
 */
#region Using Directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

#endregion

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /////////////////////////////////////////////////////////////////////////////

    [DebuggerStepThrough]
    internal class ListViewSelectedItemsAdapter<TComponent>
        : SelectedItemsFromIndicesAdapterBase<TComponent>
        where TComponent : ListView
    {
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ListViewItemsAdapter<TComponent>();
        }

        protected override object GetElementAt(TComponent component, int index)
        {
            // An index outside 0 to Items.Count - 1 throws from the Items indexer.
            return component.Items[index];
        }

        protected override int GetIndexOf(TComponent component, object value)
        {
            // A value that is not a ListViewItem throws InvalidCastException; an item not in the
            // list gives -1.
            return component.Items.IndexOf((ListViewItem)value);
        }

        protected override void SelectedChangedEventHandlerAdd(
            TComponent component, EventHandler eventHandler)
        {
            component.SelectedIndexChanged += eventHandler;
        }

        protected override void SelectedChangedEventHandlerRemove(
            TComponent component, EventHandler eventHandler)
        {
            component.SelectedIndexChanged -= eventHandler;
        }

        protected override IList SelectedIndicesGet(TComponent component)
        {
            return component.SelectedIndices;
        }

        protected override void SelectedIndicesSet(TComponent component, IList indices)
        {
            // Null clears the selection: the empty array leaves every item unselected. For 4 items
            // and indices {0, 2}, items 0 and 2 are selected and items 1 and 3 are not. Each
            // Contains call is a linear scan, so the cost grows with items times indices.
            int[] indicesArray = indices == null ? new int[0] : indices.GetCast<int>().ToArray();

            for (int i = 0; i < component.Items.Count; i++)
                component.Items[i].Selected = indicesArray.Contains(i);
        }
    }
}
