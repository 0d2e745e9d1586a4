/*
 * Defines a list view sub-item contract as selectable text that knows its column index, its owning
 * MetroListView and the item that holds it, and that has a localizable name.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListViewSubItem : IMetroSelectableText
    {
        int ColumnIndex { get; }
        [Browsable(false)]
        MetroListView ListView { get; }
        IMetroListViewItem ListViewItem { get; }
        [Localizable(true)]
        string Name { get; set; }
    }
}
