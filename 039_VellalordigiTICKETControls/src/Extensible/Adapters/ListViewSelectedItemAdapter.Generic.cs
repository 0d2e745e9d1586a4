/*
 * Adapts a WinForms ListView to the index-based selected-item base class. It reads and writes
 * selection through the ListView's SelectedIndices and per-item Selected flags, listens to
 * SelectedIndexChanged, and supplies a ListViewItemsAdapter for its items.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal class ListViewSelectedItemAdapter<TComponent> : SelectedItemFromIndexAdapterBase<TComponent>
		where TComponent : ListView
	{
		protected override IItemsAdapter CreateItemsAdapter(TComponent component)
		{
			return new ListViewItemsAdapter<TComponent>();
		}

		protected override object GetElementAt(TComponent component, int index)
		{
			return component.Items[index];
		}

		protected override int GetIndexOf(TComponent component, object value)
		{
			// The value must be a ListViewItem; any other type fails the cast with an
			// InvalidCastException.
			return component.Items.IndexOf((ListViewItem)value);
		}

		protected override void OnItemsAdapterCollectionChanged(TComponent component, NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsAdapterCollectionChanged(component, e);
		}

		protected override void SelectedChangedEventHandlerAdd(TComponent component, EventHandler eventHandler)
		{
			component.SelectedIndexChanged += eventHandler;
		}

		protected override void SelectedChangedEventHandlerRemove(TComponent component, EventHandler eventHandler)
		{
			component.SelectedIndexChanged -= eventHandler;
		}

		/// <summary>
		/// Allows at most one selected index: none gives -1, one gives that index, and more than
		/// one throws.
		/// </summary>
		protected override int SelectedGet(TComponent component)
		{
			if (component.SelectedIndices.Count > 1)
			{
				throw new InvalidOperationException("Multiple indices selected");
			}
			if (component.SelectedIndices.Count > 0)
			{
				return component.SelectedIndices[0];
			}
			return -1;
		}

		/// <summary>
		/// Changes selection by clearing the current item's flag and setting the new one; for
		/// example, moving from 2 to 5 sets Items[2].Selected to false and Items[5].Selected to
		/// true, and an index of -1 only clears. Because SelectedGet runs first, this also throws
		/// when several items are selected.
		/// </summary>
		protected override void SelectedSet(TComponent component, int index)
		{
			int selectedIndex = SelectedGet(component);
			if (selectedIndex != index)
			{
				if (selectedIndex > -1)
				{
					component.Items[selectedIndex].Selected = false;
				}
				if (index > -1)
				{
					component.Items[index].Selected = true;
				}
			}
		}
	}
}
