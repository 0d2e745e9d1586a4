/*
 * Extension methods attach, query and detach a select-all behavior on a TextBox, keeping it per
 * control through ExtensibleProxyManager. Each method rejects a null text box. The internal
 * generic class supplies only the step that selects the whole text, and the base
 * SelectAllOnFocusBehaviorBase decides when that step runs.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors {
    public static class TextBoxSelectAllOnFocusBehavior {
        public static void AddSelectAllOnFocusBehavior(this TextBox source) {
            if (source == null)
                throw new ArgumentNullException("source");

            ExtensibleProxyManager.Add(source, new TextBoxSelectAllOnFocusBehavior<TextBox>());
        }

        public static bool ContainsSelectAllOnFocusBehavior(this TextBox source) {
            if (source == null)
                throw new ArgumentNullException("source");

            // Lookup is by the closed type TextBoxSelectAllOnFocusBehavior<TextBox>, which matches
            // what AddSelectAllOnFocusBehavior registers.
            return ExtensibleProxyManager.Contains<TextBoxSelectAllOnFocusBehavior<TextBox>>(source);
        }

        public static bool RemoveSelectAllOnFocusBehavior(this TextBox source) {
            if (source == null)
                throw new ArgumentNullException("source");

            return ExtensibleProxyManager.Remove<TextBoxSelectAllOnFocusBehavior<TextBox>>(source);
        }
    }

    internal class TextBoxSelectAllOnFocusBehavior<TTextBox> : SelectAllOnFocusBehaviorBase<TTextBox> where TTextBox : TextBox {
        protected override void SelectAll(TTextBox control) {
            if (control == null)
                throw new ArgumentNullException("control");

            control.SelectAll();
        }
    }
}
