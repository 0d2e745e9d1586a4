/*
 * Generic ListView items-source adapter whose only specialisation is creating a
 * ListViewItemsAdapter to manage the control's items.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ListViewItemsSourceAdapter<TListView> : ControlItemsSourceAdapterBase<TListView>
        where TListView : ListView
    {
        protected override IItemsAdapter CreateItemsAdapter(TListView component)
        {
            return new ListViewItemsAdapter<TListView>();
        }
    }
}
