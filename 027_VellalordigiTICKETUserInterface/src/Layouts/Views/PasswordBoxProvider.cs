/*
 * Supplies password text boxes under the name PasswordBox. Each box is created with a bullet as
 * its password character. It then gets a select-all-on-focus extension when the layout's
 * properties are applied.
 */
using System.Dynamic;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;
using Vellalor.digiTICKET.UserInterface.ValidationRules;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class PasswordBoxProvider : ControlProvider<ExtensibleTextBox>
    {
        /// <summary>
        /// Bullet glyph for masking entered characters; applied to the created control.
        /// </summary>
        private const char PASSWORD_CHAR = '●';
        
        private const string PROVIDER_NAME = "PasswordBox";

        protected override string Name
        {
            get { return PROVIDER_NAME; }
        }

        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleTextBox control)
        {
            control.Extensions.Add(SelectAllOnFocus.Create<ExtensibleTextBox>());
        }

        protected override ExtensibleTextBox CreateControl()
        {
            // PasswordChar changes only what is displayed, and the Text property still holds the
            // typed characters.
            return new ExtensibleTextBox { PasswordChar = PASSWORD_CHAR };
        }
    }
}
