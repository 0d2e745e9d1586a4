/*
 * Lays out controls in a table, taking each control's preferred size from the flow layout's shared
 * sizing helper with its flag set to true.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout {
    public class ControlTableLayoutProvider : TableLayoutProvider<Control> {
        protected override Size GetPreferredSize([NotNull] Control item) {
            return ControlFlowLayoutProvider.GetControlPreferredSize(item, true);
        }
    }
}
