/*
 * Searchable Metro list box with check boxes, exposing the standard checked index and item
 * collections, click-to-check and a query for whether the item at an index is checked.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroCheckedListBox : IMetroListBox,
                                              IMetroSearchableListControl
    {
        CheckedListBox.CheckedIndexCollection CheckedIndices { get; }
        CheckedListBox.CheckedItemCollection CheckedItems { get; }
        bool CheckOnClick { get; set; }

        bool GetItemChecked(int index);
    }
}
