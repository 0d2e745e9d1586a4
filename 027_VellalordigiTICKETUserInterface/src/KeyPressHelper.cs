/*
 * Helpers that force typed input to uppercase on text boxes, masked text boxes and combo boxes,
 * plus an audible cue for a rejected key.
 */
using System.Media;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface
{
    public static class KeyPressHelper
    {


        public static void NotifyInvalidKeyPress()
        {
            new SoundPlayer().Play();
        }

        public static void AddForceUppercaseHandler(TextBox textBox)
        {
            // A plain TextBox has built-in casing, so no event handler is attached here, and
            // removal just restores Normal.
            textBox.CharacterCasing = CharacterCasing.Upper;
        }

        public static void RemoveForceUppercaseHandler(TextBox textBox)
        {
            textBox.CharacterCasing = CharacterCasing.Normal;
        }

        public static void AddForceUppercaseHandler(MaskedTextBox maskedTextBox)
        {
            // The handler is a static method, so the matching Remove call unhooks the same
            // delegate. Adding twice subscribes twice.
            maskedTextBox.KeyPress += OnMaskedTextBoxKeyPress;
        }

        public static void RemoveForceUppercaseHandler(MaskedTextBox maskedTextBox)
        {
            maskedTextBox.KeyPress -= OnMaskedTextBoxKeyPress;
        }

        private static void OnMaskedTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys that are already handled and control characters such as Backspace are left
            // alone; every other key becomes uppercase before the control sees it.
            if (!e.Handled && !char.IsControl(e.KeyChar))
            {
                e.KeyChar = char.ToUpper(e.KeyChar);
            }
        }

        public static void AddForceUppercaseHandler(ComboBox comboBox)
        {
            comboBox.KeyPress += OnComboBoxKeyPress;
        }

        public static void RemoveForceUppercaseHandler(ComboBox comboBox)
        {
            comboBox.KeyPress -= OnComboBoxKeyPress;
        }

        private static void OnComboBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!e.Handled && !char.IsControl(e.KeyChar))
            {
                e.KeyChar = char.ToUpper(e.KeyChar);
            }
        }
    }
}
