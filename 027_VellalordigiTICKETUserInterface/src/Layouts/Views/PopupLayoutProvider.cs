/*
 * Builds and fills the form for a popup layout. CreateControl makes a form with no maximize box,
 * minimize box or icon, kept off the taskbar and centered on its parent.
 * ApplyLayoutSpecificProperties copies the popup's header and minimum size onto it.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class PopupLayoutProvider : ControlProvider<ExtensibleForm>
    {
        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleForm control)
        {
            // This is a direct cast, so a component whose Layout is not a PopupLayout throws
            // InvalidCastException.
            var layout = (PopupLayout)value.Layout;
            control.Text = layout.Header;
            // Size.Empty, zero by zero, means no minimum was set, so the form keeps its own
            // minimum.
            if (layout.MinimumSize != Size.Empty)
            {
                control.MinimumSize = layout.MinimumSize;
            }
        }

        protected override ExtensibleForm CreateControl()
        {
            var result = new ExtensibleForm();
            result.MaximizeBox = false;
            result.MinimizeBox = false;
            result.ShowIcon = false;
            result.ShowInTaskbar = false;
            result.SizeGripStyle = SizeGripStyle.Show;
            result.StartPosition = FormStartPosition.CenterParent;
            return result;
        }
    }
}
