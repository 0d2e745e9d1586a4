/*
 * Declares the list box contract that the Metro controls program against. It adds layout,
 * scrolling, tab stop, sorting and selection members to the searchable list control contract, and
 * it reuses the collection types nested in ListBox for items, selected indices, selected objects
 * and custom tab offsets.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using ListBox = System.Windows.Forms.ListBox;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListBox : IMetroSearchableListControl
    {
        int ColumnWidth { get; set; }
        /// <summary>
        /// This property has no setter, so callers change tab offsets by editing the collection it
        /// returns rather than by assigning a new one.
        /// </summary>
        ListBox.IntegerCollection CustomTabOffsets { get; }
        int HorizontalExtent { get; set; }
        bool HorizontalScrollbar { get; set; }
        bool IntegralHeight { get; set; }
        int ItemHeight { get; set; }
        ListBox.ObjectCollection Items { get; }
        bool MultiColumn { get; set; }
        bool ScrollAlwaysVisible { get; set; }
        ListBox.SelectedIndexCollection SelectedIndices { get; }
        ListBox.SelectedObjectCollection SelectedItems { get; }
        SelectionMode SelectionMode { get; set; }
        bool Sorted { get; set; }
        int TopIndex { get; set; }
        bool UseCustomTabOffsets { get; set; }
        bool UseTabStops { get; set; }
        Rectangle GetItemRectangle(int index);
    }
}
