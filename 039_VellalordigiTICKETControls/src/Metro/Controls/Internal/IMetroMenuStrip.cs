/*
 * Extends the tool strip contract with the menu item that holds the MDI window list, which is null
 * by default.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroMenuStrip : IMetroToolStrip
    {
        [DefaultValue(null)]
        [MergableProperty(false)]
        ToolStripMenuItem MdiWindowListItem { get; set; }
    }
}
