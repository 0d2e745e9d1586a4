/*
 * Supplies plain extensible text boxes and adds a select-all-on-focus extension to each one when
 * layout properties are applied. Unlike the password provider, it sets no password character and
 * no name of its own.
 */
using System.Dynamic;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text;
using Vellalor.digiTICKET.UserInterface.Components;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class TextBoxProvider : ControlProvider<ExtensibleTextBox>
    {
        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleTextBox control)
        {
            control.Extensions.Add(SelectAllOnFocus.Create<ExtensibleTextBox>());
        }

        protected override ExtensibleTextBox CreateControl()
        {
            return new ExtensibleTextBox();
        }
    }
}
