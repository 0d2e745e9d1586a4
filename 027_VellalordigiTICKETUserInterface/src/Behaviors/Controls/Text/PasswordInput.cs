/*
 * Masks the text of the attached control. When the behavior moves to another control, the previous
 * TextBox or MaskedTextBox has its password character cleared and the new one gets a black circle.
 * Any other control type raises NotSupportedException.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text
{
    public class PasswordInput<TControl> : Behavior<TControl>
        where TControl : Control, IExtensibleObject<TControl>
    {
        protected override void OnAssociatedObjectChanged(TControl oldValue, TControl newValue)
        {
            // A null character as PasswordChar turns masking off, so a detached control shows its
            // text again.
            const char NO_PASSWORD_CHAR = '\0';
            const char PASSWORD_CHAR = '\u25CF'; // black circle

            TextBox textBox;
            MaskedTextBox maskedTextBox;

            if (oldValue != null)
            {
                if ((textBox = oldValue as TextBox) != null)
                    textBox.PasswordChar = NO_PASSWORD_CHAR;
                else if ((maskedTextBox = oldValue as MaskedTextBox) != null)
                    maskedTextBox.PasswordChar = NO_PASSWORD_CHAR;
                else
                    throw new NotSupportedException();
            }
                
            if (newValue != null)
            {
                if ((textBox = newValue as TextBox) != null)
                    textBox.PasswordChar = PASSWORD_CHAR;
                else if ((maskedTextBox = newValue as MaskedTextBox) != null)
                    maskedTextBox.PasswordChar = PASSWORD_CHAR;
                else
                    throw new NotSupportedException();
            }
            
            // Reached only when neither control was rejected, because a NotSupportedException
            // above skips this base call.
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

    }
}
