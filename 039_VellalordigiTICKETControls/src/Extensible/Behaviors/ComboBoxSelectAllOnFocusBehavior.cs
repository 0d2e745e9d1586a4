/*
 * Adds, detects and removes a behavior that selects all of a combo box's text when it gets focus.
 * The extension methods work on the box's Extensions collection. The behavior class gives
 * SelectAllOnFocusBehaviorBase the selection step, which calls ComboBox.SelectAll on the control
 * it is given.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
    public static class ComboBoxSelectAllOnFocusBehavior
    {
        public static void AddSelectAllOnFocusBehavior(this ExtensibleComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Creates a new instance on each call, so calling twice attaches two behaviors.
            source.Extensions.Add(new ComboBoxSelectAllOnFocusBehavior<ExtensibleComboBox>());
        }

        public static bool ContainsSelectAllOnFocusBehavior(this ExtensibleComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Extensions.Contains<ExtensibleComboBox, ComboBoxSelectAllOnFocusBehavior<ExtensibleComboBox>>();
        }

        public static bool RemoveSelectAllOnFocusBehavior(this ExtensibleComboBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Removes every instance of the behavior and returns true if at least one was
            // attached.
            return source.Extensions.RemoveAll(x => x is ComboBoxSelectAllOnFocusBehavior<ExtensibleComboBox>) > 0;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
    internal class ComboBoxSelectAllOnFocusBehavior<TComponent> : SelectAllOnFocusBehaviorBase<TComponent> where TComponent : ComboBox, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Called by the base class; throws when the control is null rather than selecting nothing.
        /// </summary>
        protected override void SelectAll(TComponent control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            control.SelectAll();
        }
    }
}
