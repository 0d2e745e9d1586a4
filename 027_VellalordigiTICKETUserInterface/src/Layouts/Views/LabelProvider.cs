/*
 * Turns label layouts into ExtensibleLabel controls. ControlProvider creates the control and
 * applies the shared properties, then this class copies the label text, ellipsis setting and
 * alignment.
 */
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class LabelProvider : ControlProvider<ExtensibleLabel>
    {
        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleLabel control)
        {
            // The base class reaches this code only when LayoutType matches "Label", and the cast
            // throws if that layout is not a LabelLayout.
            var layout = (LabelLayout)value.Layout;

            // Null or empty text leaves the control's existing text as it is.
            if (!string.IsNullOrEmpty(layout.Text))
            {
                control.Text = layout.Text;
            }
            control.AutoEllipsis = layout.AutoEllipsis;
            control.TextAlign = layout.TextAlign;
        }

        protected override ExtensibleLabel CreateControl()
        {
            return new ExtensibleLabel();
        }
    }
}
