/*
 * Flags enum whose members take their values directly from TreeNodeStates, so a cast between the
 * two enums keeps every bit.
 */
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes {
    [Flags]
    public enum TreeViewNodeStates {
        Selected = (int)TreeNodeStates.Selected,
        Grayed = (int)TreeNodeStates.Grayed,
        Checked = (int)TreeNodeStates.Checked,
        Focused = (int)TreeNodeStates.Focused,
        Default = (int)TreeNodeStates.Default,
        Hot = (int)TreeNodeStates.Hot,
        Marked = (int)TreeNodeStates.Marked,
        Indeterminate = (int)TreeNodeStates.Indeterminate,
        ShowKeyboardCues = (int)TreeNodeStates.ShowKeyboardCues
    }
}
