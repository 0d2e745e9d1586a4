/*
 * Adds a read-only SourceControl, matching WinForms ContextMenuStrip, to the Metro tool strip
 * drop-down menu contract.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroContextMenuStrip : IMetroToolStripDropDownMenu
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        Control SourceControl { get; }
    }
}
