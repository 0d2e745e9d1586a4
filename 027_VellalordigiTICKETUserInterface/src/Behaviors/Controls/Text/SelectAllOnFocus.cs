/*
 * Builds a behavior that selects all the text in a text box or combo box when it gains focus,
 * picking the class from the control type asked for. Each nested behavior subscribes to GotFocus
 * and MouseUp on the control it is attached to, and unsubscribes from the previous control. Focus
 * from the keyboard selects everything at once. When focus comes from a click, the selection is
 * left to MouseUp, which selects everything only if the click left nothing selected.
 */
using System;
using System.ServiceModel;

using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text
{
    public static class SelectAllOnFocus
    {

        /// <summary>
        /// Only ExtensibleTextBox and ExtensibleComboBox are matched, and they must match exactly.
        /// Any other type, including a subclass of either, throws NotSupportedException.
        /// </summary>
        public static Behavior<TControl> Create<TControl>()
            where TControl : Control, IExtensibleObject<TControl>
        {
            if (typeof(TControl) == typeof(ExtensibleTextBox))
            {
                return new TextBoxSelecteAllOnFocus() as Behavior<TControl>;
            }
            else if (typeof(TControl) == typeof(ExtensibleComboBox))
            {
                return new ComboBoxSelecteAllOnFocus() as Behavior<TControl>;
            }
            throw new NotSupportedException();
        }

        private class TextBoxSelecteAllOnFocus : Behavior<ExtensibleTextBox>
        {

            #region OnAssociatedObjectChanged

            protected override void OnAssociatedObjectChanged(ExtensibleTextBox oldValue, ExtensibleTextBox newValue)
            {
                // Detaching from the old control first stops a control that has been swapped out
                // from still selecting text through this behavior.
                if (oldValue != null)
                {
                    oldValue.GotFocus -= OnTextBoxGotFocus;
                    oldValue.MouseUp -= OnTextBoxMouseUp;
                }

                if (newValue != null)
                {
                    newValue.GotFocus += OnTextBoxGotFocus;
                    newValue.MouseUp += OnTextBoxMouseUp;
                }

                base.OnAssociatedObjectChanged(oldValue, newValue);
            }

            #endregion

            #region Event Handlers

            private static void OnTextBoxMouseUp(object sender, MouseEventArgs e)
            {
                TextBoxBase s = (TextBoxBase)sender;

                // A plain click only places the caret, so SelectionLength is 0 and everything is
                // selected. A drag that selected part of the text keeps that selection.
                if (s.SelectionLength == 0)
                {
                    s.SelectAll();
                }
            }

            private static void OnTextBoxGotFocus(object sender, EventArgs e)
            {
                // While a mouse button is down, the click that is still in progress would move the
                // caret after this handler runs, so that case is left to the MouseUp handler.
                if (MouseButtons.None == Control.MouseButtons)
                {
                    TextBoxBase s = (TextBoxBase)sender;

                    s.SelectAll();
                }
            }

            #endregion        
        }

        /// <summary>
        /// Uses the same pair of handlers as the text box behavior, but for ComboBox, whose
        /// SelectionLength and SelectAll act on its editable text.
        /// </summary>
        private class ComboBoxSelecteAllOnFocus : Behavior<ExtensibleComboBox>
        {

            #region OnAssociatedObjectChanged

            protected override void OnAssociatedObjectChanged(ExtensibleComboBox oldValue, ExtensibleComboBox newValue)
            {
                if (oldValue != null)
                {
                    oldValue.GotFocus -= OnComboBoxGotFocus;
                    oldValue.MouseUp -= OnComboBoxMouseUp;
                }

                if (newValue != null)
                {
                    newValue.GotFocus += OnComboBoxGotFocus;
                    newValue.MouseUp += OnComboBoxMouseUp;
                }

                base.OnAssociatedObjectChanged(oldValue, newValue);
            }

            #endregion

            #region Event Handlers

            private static void OnComboBoxMouseUp(object sender, MouseEventArgs e)
            {
                ComboBox s = (ComboBox)sender;

                if (s.SelectionLength == 0)
                {
                    s.SelectAll();
                }
            }

            private static void OnComboBoxGotFocus(object sender, EventArgs e)
            {
                if (MouseButtons.None == Control.MouseButtons)
                {
                    var s = (ComboBox)sender;

                    s.SelectAll();
                }
            }

            #endregion        
        }
    }
}
