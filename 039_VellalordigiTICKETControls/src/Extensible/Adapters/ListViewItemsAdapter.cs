/*
 * Supplies a ListView's own Items collection as the item list for the base items adapter; a null
 * ListView throws.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal class ListViewItemsAdapter<TListView> :
		ItemsAdapterBase<TListView>
		where TListView : ListView
	{
		protected override IList GetItems(TListView component)
		{
			if (component == null) { throw new ArgumentNullException("component"); }

			return component.Items;
		}
	}
}
