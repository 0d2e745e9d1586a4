/*
 * Lays out Windows Forms controls with the stretched layout base, measuring each control's
 * preferred size by the flow layout provider's rule for the current orientation.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
    public class ControlStretchedLayoutProvider : StretchedLayoutProviderBase<Control>
    {
        protected override Size GetPreferredSize([NotNullAttribute] Control item)
        {
            return ControlFlowLayoutProvider.GetControlPreferredSize(item, IsHorizontal);
        }
    }
}
