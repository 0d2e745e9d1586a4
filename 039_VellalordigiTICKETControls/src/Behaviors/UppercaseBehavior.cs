/*
 * Makes a control's typed text uppercase while the behavior is attached, and undoes that on
 * detach. A TextBox uses its own CharacterCasing, and any other control gets a KeyPress handler
 * that rewrites each character.
 */
using System;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Behaviors
{
   using System;

   public class UppercaseBehavior : ComponentBehavior<Control>
   {
      protected override void OnAttached(Control associatedObject)
      {
         if (associatedObject == null)
            throw new ArgumentNullException("associatedObject");

         TextBox textBox = associatedObject as TextBox;
         if (textBox != null)
            textBox.CharacterCasing = CharacterCasing.Upper;
         else
            associatedObject.KeyPress += OnControlForceUppercaseKeyPress;
      }

      protected override void OnDetached(Control associatedObject)
      {
         if (associatedObject == null)
            throw new ArgumentNullException("associatedObject");

         TextBox textBox = associatedObject as TextBox;
         if (textBox != null)
            textBox.CharacterCasing = CharacterCasing.Normal;
         else
            associatedObject.KeyPress -= OnControlForceUppercaseKeyPress;
      }

      private static void OnControlForceUppercaseKeyPress(object sender, KeyPressEventArgs e)
      {
         // Keys already handled by another handler, and control characters such as backspace, pass
         // through unchanged.
         if (!e.Handled && !Char.IsControl(e.KeyChar))
            e.KeyChar = Char.ToUpperInvariant(e.KeyChar);
      }
   }
}
