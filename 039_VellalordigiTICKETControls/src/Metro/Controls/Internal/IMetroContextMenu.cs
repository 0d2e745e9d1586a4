/*
 * Adds a read-only SourceControl to the Metro menu contract, hidden from the designer and
 * generated code.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroContextMenu : IMetroMenu
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        Control SourceControl { get; }
    }
}
