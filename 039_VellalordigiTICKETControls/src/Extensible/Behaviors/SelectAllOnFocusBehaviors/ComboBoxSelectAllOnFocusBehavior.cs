/*
 * Adds select-all-on-focus to a plain ComboBox. The extension method registers a generic behavior
 * with the proxy manager, and that behavior's SelectAll hook selects the combo box's text.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SelectAllOnFocusBehaviors {
    /// <summary>
    /// Attaches select-all-on-focus handling to a plain ComboBox through the proxy manager.
    /// </summary>
    public static class ComboBoxSelectAllOnFocusBehavior {
        public static void AddSelectAllOnFocusBehavior(this ComboBox source) {
            // A null combo box is rejected here, before any behavior is created.
            if (source == null)
                throw new ArgumentNullException("source");

            // The base class hooks GotFocus and MouseUp only once the proxy sets this behavior's
            // Component.
            ExtensibleProxyManager.Add(source, new ComboBoxSelectAllOnFocusBehavior<ComboBox>());
        }
    }

    internal class ComboBoxSelectAllOnFocusBehavior<TComboBox> : SelectAllOnFocusBehaviorBase<TComboBox> where TComboBox : ComboBox {
        protected override void SelectAll(TComboBox control) {
            if (control == null)
                throw new ArgumentNullException("control");

            // ComboBox.SelectAll selects all of the text in the editable part of the combo box.
            control.SelectAll();
        }
    }
}
