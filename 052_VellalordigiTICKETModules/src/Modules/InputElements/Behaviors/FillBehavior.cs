/*
 * Watches key presses on an attached TextBox and runs Action once the typed characters match
 * fillText in order. OnComponentChanged moves the KeyPress handler from the old box to the new
 * one, and _FillIndex records how far the match has progressed.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Behaviors
{
    public class FillBehavior : ProxyBehavior<TextBox>
    {
        private readonly string _FillText;
        /// <summary>
        /// The value -1 means nothing has matched yet, and each key press pre-increments it before
        /// comparing.
        /// </summary>
        private int _FillIndex = -1;

        public System.Action Action { get; set; }
        
        public FillBehavior(string fillText)
        {
            _FillText = fillText;
        }

        protected override void OnComponentChanged(TextBox oldValue, TextBox newValue)
        {
            if (oldValue != null)
            {
                oldValue.KeyPress -= OnKeyPress;
            }

            if (newValue != null)
            {
                newValue.KeyPress += OnKeyPress;
            }

            base.OnComponentChanged(oldValue, newValue);
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // A mismatch resets the match without retrying the current key as a new start. With
            // fillText "ab", typing a then b runs Action, but typing a, a, b does not.
            if (_FillText[++_FillIndex] == e.KeyChar)
            {
                if (_FillIndex == _FillText.Length - 1)
                {
                    Action();
                    _FillIndex = -1;
                    // Only the final matching key is marked handled, so the earlier matched
                    // characters still reach the text box.
                    e.Handled = true;
                }
            }
            else
            {
                _FillIndex = -1;
            }
        }
    }
}
